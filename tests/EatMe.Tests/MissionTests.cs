using System.Linq;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Mission;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>Quests and daily tasks: the server's tasks reach the mission service and the quest button; claims go out and come back.</summary>
	[Collection(GameFixture.COLLECTION)]
	public class MissionTests
	{
		readonly GameFixture game;

		public MissionTests(GameFixture game)
		{
			this.game = game;
		}

		static SM_DAILY_TASK_INFO Task(int id, DailyTaskPeriod period, int progress)
		{
			return new SM_DAILY_TASK_INFO {
				taskId = id, fishId = -1, period = period, type = DailyTaskType.EAT_FISHES, progress = progress, maxProgress = 5,
				reward = new FishBowlTemplate { templateId = 1, rarity = FishBowlRarity.COMMON, rewards = new FishBowlReward[0] }
			};
		}

		CM_CLAIM_DAILY_TASK_REWARD Claim(int taskId, DailyTaskPeriod period)
		{
			int claims = game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length;
			Singleton<MissionService>.Instance.ClaimDailyTaskReward(taskId, period);
			Assert.True(game.RunUntil(() => game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length > claims), "no claim sent");
			return game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Last();
		}

		[Fact]
		public void AQuestAndADailyTaskAreReceivedClaimedAndAnnounced()
		{
			MissionService missions = Singleton<MissionService>.Instance;
			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 2));
			game.Server.Send(Task(7002, DailyTaskPeriod.DAILY, 5));
			game.Server.Send(Task(7003, DailyTaskPeriod.WEEKLY, 1));
			Assert.True(game.RunUntil(() => missions.GetQuestsCount() > 0 && missions.MissionPeriod.ContainsKey(DailyTaskPeriod.WEEKLY)), "no tasks");
			Assert.True(missions.HasNewQuests());
			Assert.False(missions.HasQuestsToClaim());

			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 5));
			Assert.True(game.RunUntil(() => missions.HasQuestsToClaim()), "quest not completed");
			missions.ShowQuestPopup();
			Assert.True(PopupController<QuestPopupController>.Instance.isPopupShown);
			Assert.False(missions.HasNewQuests());

			CM_CLAIM_DAILY_TASK_REWARD claim = Claim(7001, DailyTaskPeriod.NONE);
			Assert.Equal(7001, claim.taskId);
			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7001, period = DailyTaskPeriod.NONE, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => !missions.HasQuestsToClaim()), "claim not applied");
			Assert.True(missions.GetQuestMisions().First(m => m.TaskId == 7001).HasClaimed);
			Assert.True(PopupController<QuestCompletePopupController>.Instance.isPopupShown);
			PopupController<QuestCompletePopupController>.Instance.Hide();

			claim = Claim(7002, DailyTaskPeriod.DAILY);
			Assert.Equal(DailyTaskPeriod.DAILY, claim.period);
			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7002, period = DailyTaskPeriod.DAILY, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => missions.MissionPeriod[DailyTaskPeriod.DAILY].HasClaimed), "daily task not claimed");
			PopupController<QuestCompletePopupController>.Instance.Hide();
			PopupController<QuestPopupController>.Instance.Hide();
		}
	}
}

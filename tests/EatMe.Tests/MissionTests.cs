using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Mission;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>Quests and daily tasks: the server's tasks reach the mission service, a completed quest is claimed.</summary>
	[Collection(GameFixture.COLLECTION)]
	public class MissionTests
	{
		readonly GameFixture game;

		public MissionTests(GameFixture game)
		{
			this.game = game;
		}

		static SM_DAILY_TASK_INFO Task(int id, DailyTaskPeriod period, int progress, int maxProgress)
		{
			return new SM_DAILY_TASK_INFO {
				taskId = id, fishId = -1, period = period, type = DailyTaskType.EAT_FISHES, progress = progress, maxProgress = maxProgress,
				reward = new FishBowlTemplate { templateId = 1, rarity = FishBowlRarity.COMMON, rewards = new FishBowlReward[0] }
			};
		}

		[Fact]
		public void ACompletedQuestIsAnnouncedAndClaimedFromTheQuestPopup()
		{
			MissionService missions = Singleton<MissionService>.Instance;
			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 2, 5));
			game.Server.Send(Task(7002, DailyTaskPeriod.DAILY, 0, 3));
			game.Server.Send(Task(7003, DailyTaskPeriod.WEEKLY, 1, 9));
			Assert.True(game.RunUntil(() => missions.GetQuestsCount() > 0 && missions.MissionPeriod.ContainsKey(DailyTaskPeriod.WEEKLY)), "no tasks");
			Assert.True(missions.HasNewQuests());
			Assert.False(missions.HasQuestsToClaim());

			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 5, 5));
			Assert.True(game.RunUntil(() => missions.HasQuestsToClaim()), "quest not completed");
			Assert.True(PopupController<QuestCompletePopupController>.Instance.isPopupShown);

			missions.ShowQuestPopup();
			Assert.False(missions.HasNewQuests());
			int claims = game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length;
			missions.ClaimDailyTaskReward(7001, DailyTaskPeriod.NONE);
			Assert.True(game.RunUntil(() => game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length > claims), "no claim sent");

			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7001, period = DailyTaskPeriod.NONE, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => !missions.HasQuestsToClaim()), "claim not applied");
			Assert.True(System.Array.Find(missions.GetQuestMisions(), m => m.TaskId == 7001).HasClaimed);
			PopupController<QuestPopupController>.Instance.Hide();
			PopupController<QuestCompletePopupController>.Instance.Hide();
		}
	}
}

/*
 * Drives the game through the shared GameFixture: its server sends daily-task, chip, game-over and
 * achievement packets, the game loop runs until a condition holds, and the tests check
 * MissionService state, the quest popups and the claim packets the server received. Task builds
 * task packets whose maxProgress is 5, so a task sent with progress 5 is ready to claim, and Claim
 * sends a claim and waits for the packet to arrive. The achievement test swaps Social.Active for a
 * signed-in platform that records what is reported, and its finally block restores the platform
 * and leaves the match. Singletons and PlayerPrefs outlive each test, so counts are read before
 * acting and checked as differences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Auth.SocialAPI;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Achievement;
using EatMe.Mission;
using EatMe.Scripts.GameData;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static EatMe.Tests.GameFixture;
using Prefs = EatMe.Achievement.AchievementService.AchievementPrefs;
using Vector2 = Calleza.Packets.Vector2;

namespace EatMe.Tests
{
	/// <summary>Quests and daily tasks: the server's tasks reach the mission service and the quest button; claims go out and come back.
	/// Achievements: playing counts toward them, and completed ones are reported to the signed-in social platform.</summary>
	[Collection(GameFixture.COLLECTION)]
	public class MissionTests
	{
		/// <summary>
		/// Fixture shared across the collection; it owns the server and the RunUntil loop.
		/// </summary>
		readonly GameFixture game;

		public MissionTests(GameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Every task eats fishes of any kind (fishId -1) toward a fixed maxProgress of 5 and
		/// rewards a common bowl with no items; Task(7001, NONE, 2) is 2 of 5, and the same id
		/// resent with 5 becomes claimable.
		/// </summary>
		static SM_DAILY_TASK_INFO Task(int id, DailyTaskPeriod period, int progress)
		{
			return new SM_DAILY_TASK_INFO {
				taskId = id, fishId = -1, period = period, type = DailyTaskType.EAT_FISHES, progress = progress, maxProgress = 5,
				reward = new FishBowlTemplate { templateId = 1, rarity = FishBowlRarity.COMMON, rewards = new FishBowlReward[0] }
			};
		}

		CM_CLAIM_DAILY_TASK_REWARD Claim(int taskId, DailyTaskPeriod period)
		{
			// Counting first means a claim left by an earlier test can't end the wait: with 3
			// already received, the wait ends at 4 and the newest packet is returned.
			int claims = game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length;
			Singleton<MissionService>.Instance.ClaimDailyTaskReward(taskId, period);
			Assert.True(game.RunUntil(() => game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Length > claims), "no claim sent");
			return game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Last();
		}

		[Fact]
		public void AQuestAndADailyTaskAreReceivedClaimedAndAnnounced()
		{
			MissionService missions = Singleton<MissionService>.Instance;
			// Period NONE is a quest, counted by GetQuestsCount; daily and weekly tasks are kept
			// in MissionPeriod by their period.
			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 2));
			game.Server.Send(Task(7002, DailyTaskPeriod.DAILY, 5));
			game.Server.Send(Task(7003, DailyTaskPeriod.WEEKLY, 1));
			// Waiting for the weekly entry, the last task sent, as well as the quest count.
			Assert.True(game.RunUntil(() => missions.GetQuestsCount() > 0 && missions.MissionPeriod.ContainsKey(DailyTaskPeriod.WEEKLY)), "no tasks");
			Assert.True(missions.HasNewQuests());
			Assert.False(missions.HasQuestsToClaim());

			// Same id again, now at 5 of 5, so the quest turns claimable.
			game.Server.Send(Task(7001, DailyTaskPeriod.NONE, 5));
			Assert.True(game.RunUntil(() => missions.HasQuestsToClaim()), "quest not completed");
			missions.ShowQuestPopup();
			Assert.True(PopupController<QuestPopupController>.Instance.isPopupShown);
			// Opening the quest popup clears the new-quests flag.
			Assert.False(missions.HasNewQuests());

			CM_CLAIM_DAILY_TASK_REWARD claim = Claim(7001, DailyTaskPeriod.NONE);
			Assert.Equal(7001, claim.taskId);
			// Claim only sends the request; the server's SUCCESS reply is what marks the quest
			// claimed and brings up the complete popup.
			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7001, period = DailyTaskPeriod.NONE, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => !missions.HasQuestsToClaim()), "claim not applied");
			Assert.True(missions.GetQuestMisions().First(m => m.TaskId == 7001).HasClaimed);
			Assert.True(PopupController<QuestCompletePopupController>.Instance.isPopupShown);
			// Hidden so the next claim and later tests start with no complete popup open.
			PopupController<QuestCompletePopupController>.Instance.Hide();

			claim = Claim(7002, DailyTaskPeriod.DAILY);
			Assert.Equal(DailyTaskPeriod.DAILY, claim.period);
			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7002, period = DailyTaskPeriod.DAILY, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => missions.MissionPeriod[DailyTaskPeriod.DAILY].HasClaimed), "daily task not claimed");
			// Both popups are hidden so the shared game is left as it was found.
			PopupController<QuestCompletePopupController>.Instance.Hide();
			PopupController<QuestPopupController>.Instance.Hide();
		}

		[Fact]
		public void AClaimedQuestsRowGoesAndCloseClosesThePopup()
		{
			MissionService missions = Singleton<MissionService>.Instance;
			game.Server.Send(Task(7101, DailyTaskPeriod.NONE, 5));
			game.Server.Send(Task(7102, DailyTaskPeriod.DAILY, 1));
			game.Server.Send(Task(7103, DailyTaskPeriod.WEEKLY, 1));
			// 7101 arrives already at 5 of 5, so it can be claimed at once.
			Assert.True(game.RunUntil(() => missions.HasQuestsToClaim() && missions.MissionPeriod.ContainsKey(DailyTaskPeriod.WEEKLY)), "no tasks");
			missions.ShowQuestPopup();
			QuestPopupView popup = PopupController<QuestPopupController>.Instance.GetComponent<QuestPopupView>();
			// Only active rows are searched, and Single throws unless exactly one shows 7101.
			QuestItemView row = popup.grid.GetComponentsInChildren<QuestItemView>(false).Single(item => item.TaskId == 7101);

			Click(row.claimButton);

			// The row hides before any server reply, and the claim packet is checked after.
			Assert.True(game.RunUntil(() => !row.gameObject.activeSelf), "the claimed row stays");
			Assert.True(game.RunUntil(() => game.Server.ReceivedPackets<CM_CLAIM_DAILY_TASK_REWARD>().Any(p => p.taskId == 7101)), "no claim sent");
			Click(popup.closeButton);
			Assert.False(PopupController<QuestPopupController>.Instance.isPopupShown);
			// The reply lands after the popup is closed and must still apply.
			game.Server.Send(new SM_DAILY_TASK_REWARD { taskId = 7101, period = DailyTaskPeriod.NONE, result = DailyTaskClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => !missions.HasQuestsToClaim()), "claim not applied");
			PopupController<QuestCompletePopupController>.Instance.Hide();
		}

		/// <summary>
		/// A device signed in to its social platform (the stand-ins never are): the account's achievements, of which
		/// the platform has the 1000-egg one half done and the 500-size one hidden, and what the game reports to it.
		/// </summary>
		class SignedInPlatform : Local, ISocialPlatform, ILocalUser
		{
			/// <summary>
			/// Each report is kept as "id progress", e.g. "EatFish1 100".
			/// </summary>
			public readonly List<string> Reported = new List<string>();
			public string id { get { return "player"; } }
			public string userName { get { return "Player"; } }
			public Texture2D image { get { return null; } }
			public bool authenticated { get { return true; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			/// <summary>
			/// Sign-in succeeds at once; loading friends reports failure.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback(true); }
			public void LoadFriends(Action<bool> callback) { callback(false); }
			ILocalUser ISocialPlatform.localUser { get { return this; } }

			void ISocialPlatform.ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				Reported.Add(achievementID + " " + progress);
				callback(true);
			}

			void ISocialPlatform.LoadAchievements(Action<IAchievement[]> callback)
			{
				// LayEgg1000 is 50% done and FishSize500 is hidden at 0%; completed is always
				// false for both.
				callback(new IAchievement[] { new PlatformAchievement { id = "LayEgg1000", percentCompleted = 50 }, new PlatformAchievement { id = "FishSize500", hidden = true } });
			}
		}

		class PlatformAchievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return false; } }
			public bool hidden { get; set; }
		}

		static int Count(Prefs pref)
		{
			// The pref key is the enum name; an unset count reads as 0.
			return PlayerPrefs.GetInt(pref.ToString(), 0);
		}

		[Fact]
		public void PlayingCountsTowardAchievementsAndReportsCompletedOnes()
		{
			AchievementService achievements = Scripts.Util.MonoSingleton<AchievementService>.Instance;
			MatchScene scene = new MatchScene(game);
			SignedInPlatform platform = new SignedInPlatform();
			// Social.Active is global, so the previous platform is kept and put back in finally.
			ISocialPlatform before = UnityEngine.Social.Active;
			UnityEngine.Social.Active = platform;
			try
			{
				// Signed in, the social service loads the account's achievements: the categories come from the shipped
				// table, the platform's progress raises the local count, and the hidden one is revealed.
				int eggs = Count(Prefs.LAY_EGG_COUNT);
				new GPGService().GetAchievementData();
				Assert.True(game.RunUntil(() => achievements.achievementCategoryList.Count == 10), "no categories");
				// 50% of 1000 eggs is 500, and the local count is only raised: 320 becomes 500,
				// 700 stays 700.
				Assert.Equal(Math.Max(eggs, 500), Count(Prefs.LAY_EGG_COUNT));
				// Revealing the hidden achievement is reported as progress 0.
				Assert.Contains("FishSize500 0", platform.Reported);

				scene.EnterMatch();
				int fish = Count(Prefs.EAT_FISH_COUNT);
				eggs = Count(Prefs.LAY_EGG_COUNT);
				int games = Count(Prefs.GAME_PLAY_CUNT);

				// My fish eats a fish and lays an egg: each is counted, and the one-fish and one-egg achievements are done,
				// each in its own category.
				List<string> completed = Logged(() => scene.SendFrame(f => f.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.MY_EATER, eatenId = MatchScene.OTHER_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } }), LogType.Log);
				Assert.Contains("[Achievement] EatFish1 completed (EatFish)", completed);
				// The egg spawn is tied to the next frame number and that frame is then sent, so
				// the spawn is handled within that frame.
				int frame = scene.NextFrame;
				game.Server.Send(new SM_SPAWN_FISH_EGG { FrameNumber = frame, spawnedFishEggs = new[] { new FishEggData { EaterId = MatchScene.MY_EATER, FishEggId = 41, StartPosition = new Vector2(), EndPosition = new Vector2(), Velocity = new Vector2(), radius = 0.5f } } });
				scene.SendFrame(frame, f => { });
				Assert.Equal(fish + 1, Count(Prefs.EAT_FISH_COUNT));
				Assert.Equal(eggs + 1, Count(Prefs.LAY_EGG_COUNT));
				Assert.Contains("EatFish1 100", platform.Reported);
				Assert.Contains("LayEgg1 100", platform.Reported);

				// Coins collected: the rise of the player's coins.
				game.Server.Send(new SM_CHIPS_UPDATED { chips = 1000 });
				Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.coin == 1000), "no coins");
				int coins = Count(Prefs.COLLECT_COIN_COUNT);
				game.Server.Send(new SM_CHIPS_UPDATED { chips = 1150 });
				// The first update sets the coin baseline; going from 1000 to 1150 adds 150 to the
				// collected count.
				Assert.True(game.RunUntil(() => Count(Prefs.COLLECT_COIN_COUNT) == coins + 150), "coins not counted");

				// The game over summary gives the games played; the server's achievement rewards are counted for the game.
				game.Server.Send(new SM_GAME_OVER { gamesPlayed = games + 3 });
				// The game-over count and the reward are waited on separately, as each packet
				// updates its own value.
				game.Server.Send(new SM_ACHIEVEMENT_REWARD { rewards = new[] { new AchievementReward { id = AchievementID.EatFish1, chipsReward = 50 } } });
				Assert.True(game.RunUntil(() => Count(Prefs.GAME_PLAY_CUNT) == games + 3), "games not counted");
				// One reward of 50 chips gives 50 coins earned and one achievement completed in
				// this game.
				Assert.True(game.RunUntil(() => achievements.coinsEarnedFromAchievements == 50 && achievements.achievementsCompletedInGame == 1), "reward not counted");
			}
			finally
			{
				// Restored first, so leaving the match reports nothing to the test platform.
				UnityEngine.Social.Active = before;
				scene.LeaveMatch();
			}
		}
	}
}

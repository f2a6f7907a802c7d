using System;
using System.Linq;
using System.Reflection;
using BranoVex.Audio;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Character;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameOver;
using EatMe.GameState;
using EatMe.Leaderboard;
using EatMe.PingPong;
using EatMe.Skills;
using EatMe.UI.Game;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using CharacterController = EatMe.Character.CharacterController;
using Vector2 = Calleza.Packets.Vector2;

namespace EatMe.Tests
{
	/// <summary>
	/// The match, through the game's own classes as the launcher and the game scene join them, against the
	/// game server stand-in on loopback, which sends the world's packets as a game server would.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class MatchTests : IDisposable
	{
		readonly MatchScene scene;
		readonly GameServerStandIn server;

		public MatchTests(GameFixture game)
		{
			scene = new MatchScene(game);
			server = game.Server;
		}

		/// <summary>
		/// The other tests start from the lobby.
		/// </summary>
		public void Dispose()
		{
			scene.LeaveMatch();
		}

		[Fact]
		public void EnterAMatch()
		{
			scene.EnterMatch();

			CharacterManager characters = CharacterManager.Instance;
			Assert.NotNull(server.ReceivedPackets<CM_PLAY>().LastOrDefault());
			Assert.Equal(Server.INSTANCE.AuthServer.AccountId, server.ReceivedPackets<CM_TABLE_AUTH>().Last().playerId);
			Assert.Equal(MatchScene.MY_EATER, characters.MyCharacterController.EaterId);
			Assert.True(characters.MyCharacterController.IsMyPlayer);
			Assert.False(characters.GetCharacterController(MatchScene.OTHER_EATER).IsMyPlayer);
			Assert.Equal(1f, scene.Hud.canvasGroup.alpha);
			Assert.False(LobbyController.Instance.IsLobbyShowing);
		}

		[Fact]
		public void JoystickInputSendsMovesAndFrameUpdatesMoveTheFish()
		{
			scene.EnterMatch();
			UltimateJoystick joystick = GameObject.FindGameObjectWithTag("Joystick").transform.GetChild(0).GetComponent<UltimateJoystick>();
			int moves = server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Length;

			// Stick pushed to the right: the fish is sent toward a point right of the camera's centre.
			joystick.touchBasedPositioning = false;
			joystick.OnPointerDown(new PointerEventData(null) { position = new UnityEngine.Vector2(100, 0) });
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Length > moves));
			CM_MOVE_TOWARD_POINT move = server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Last();
			Assert.True(move.x > Camera.main.transform.position.x && Mathf.Abs(move.y - Camera.main.transform.position.y) < 0.01f, "move to " + move.x + "," + move.y + " camera " + Camera.main.transform.position);

			// Released with the always-move setting off: after half a second without input a stop goes out.
			ConfigService.Instance.SetPlayerPref(ConfigNames.DEFAULT_ALWAYS_MOVE, false);
			int stops = server.ReceivedPackets<CM_UPDATE_DIRECTION>().Length;
			joystick.OnPointerUp(new PointerEventData(null));
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_UPDATE_DIRECTION>().Length > stops), "no stop");
			Assert.Equal(0f, server.ReceivedPackets<CM_UPDATE_DIRECTION>().Last().Direction.X);
			ConfigService.Instance.SetPlayerPref(ConfigNames.DEFAULT_ALWAYS_MOVE, true);

			// The server's frame update moves my fish to where it says.
			CharacterController me = CharacterManager.Instance.MyCharacterController;
			scene.SendFrame(frame => frame.EaterMovementUpdateData = new[] { MatchScene.Movement(MatchScene.MY_EATER, 0, 0, 3, 4, 5) });
			Assert.True(scene.RunUntil(() => (me.transform.position - new Vector3(3, 4)).magnitude < 0.01f), "fish at " + me.transform.position);
			// The camera follows it.
			Assert.True(scene.RunUntil(() => Mathf.Abs(Camera.main.transform.position.x - 3) < 0.01f && Mathf.Abs(Camera.main.transform.position.y - 4) < 0.01f), "camera at " + Camera.main.transform.position);

			// Moved halfway into the top tenth of the world (600 high), it hears the waves, at a fraction of the sound volume.
			scene.SendFrame(frame => frame.EaterMovementUpdateData = new[] { MatchScene.Movement(MatchScene.MY_EATER, 3, 4, 3, 285, 5) });
			Assert.True(scene.RunUntil(() => me.transform.position.y > 284), "fish at " + me.transform.position);
			AudioController wave = AudioService.Instance.GetAudioBySoundClip(Sound.AmbientWave);
			Assert.True(wave != null && wave.isAudioPlaying, "no waves");
			Assert.True(GameFixture.Field<AudioSource>(wave, "audioSource").volume < 0.5f * ConfigService.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME), "waves at full volume");
		}

		[Fact]
		public void EatingFoodAndFishGrowsAndEvolvesTheFishWithItsBarAndBanners()
		{
			scene.EnterMatch();
			CharacterController me = CharacterManager.Instance.MyCharacterController;
			float scale = me.TargetScale;

			// Food appears and my fish eats it: its food count from the server makes a bigger fish.
			server.Send(new SM_SPAWN_FOOD { SpawnedFood = new[] { new FoodData { FoodId = 7, Position = new Vector2 { X = 1, Y = 1 } } } });
			scene.SendFrame(frame =>
			{
				frame.foodsEaten = new[] { new EaterEatFoods { eaterId = MatchScene.MY_EATER, foodIds = new short[] { 7 } } };
				frame.EaterFoodUpdateData = new[] { new EaterFoodUpdateData { EaterId = MatchScene.MY_EATER, FoodCount = 10 } };
				frame.score = 10;
			});
			Assert.True(scene.RunUntil(() => me.FoodEatenCount == 10), "food count");
			Assert.True(me.TargetScale > scale);
			// Half way to the first evolution (20 food).
			Assert.Equal(0.5f, scene.Hud.evolutionBarView.GetComponent<EatMe.UI.EvolutionProgressBarView>().LeftHalfBar.fillImage.fillAmount, 2);

			// My fish eats the other fish: it is gone and the kill banner shows.
			KillAnnouncmentController kills = scene.Hud.GetComponentInChildren<KillAnnouncmentController>(true);
			scene.SendFrame(frame => frame.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.MY_EATER, eatenId = MatchScene.OTHER_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
			Assert.True(scene.RunUntil(() => CharacterManager.Instance.GetCharacterController(MatchScene.OTHER_EATER) == null), "other fish not eaten");
			Assert.True(scene.RunUntil(() => kills.isShowing), "no kill banner");

			// A coin appears and my fish eats it: the coin is gone and the coin banner shows.
			CoinAnnouncmentController coins = scene.Hud.GetComponentInChildren<CoinAnnouncmentController>(true);
			int frame = scene.NextFrame;
			server.Send(new SM_SPAWN_SPECIAL_OBJECT { FrameNumber = frame, spawnedSpecialObjects = new[] { new SpecialObjectData { uniqueId = 3, type = SpecialObjectType.COIN, subType = 1, position = new Vector2 { X = 2, Y = 2 }, radius = 1 } } });
			scene.SendFrame(frame, f => { });
			Assert.NotNull(CoinsSpawner.GetInstance().GetCoin(3));
			scene.SendFrame(frame => frame.SpecialObjectEaten = new[] { new EaterEatSpecialObject { eaterId = MatchScene.MY_EATER, specialObjectId = 3 } });
			Assert.True(scene.RunUntil(() => CoinsSpawner.GetInstance().GetCoin(3) == null), "coin not eaten");
			Assert.True(scene.RunUntil(() => coins.isShowing), "no coin banner");

			// Climbing the leaderboard to first place shows the leaderboard banner.
			LeaderboardAnnouncmentController ranks = scene.Hud.GetComponentInChildren<LeaderboardAnnouncmentController>(true);
			server.Send(Leaderboard(3));
			server.Send(Leaderboard(1));
			Assert.True(scene.RunUntil(() => ranks.isShowing), "no leaderboard banner");

			// The server evolves my fish.
			frame = scene.NextFrame;
			server.Send(new SM_EATER_EVOLVED { frameId = frame, ownerId = scene.MyOwnerId, evolution = 1 });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => me.EvolutionId == 1), "not evolved");
		}

		[Fact]
		public void SplitAndEggRequestsGoOutOnlyWithinTheLimits()
		{
			scene.EnterMatch();
			CharacterController me = CharacterManager.Instance.MyCharacterController;
			int splits = server.ReceivedPackets<CM_REQUEST_EATER_SPLIT>().Length;
			int eggs = server.ReceivedPackets<CM_POP_FISH_EGG>().Length;

			// Too little food to split (10 needed): the split button stays off and a click sends nothing.
			scene.RunFor(0.6f);
			Assert.False(scene.Hud.ButtonSplit.interactable);
			scene.Click(scene.Hud.ButtonSplit);

			// With enough food it turns on, and a click asks the server to split.
			scene.SendFrame(frame => frame.EaterFoodUpdateData = new[] { new EaterFoodUpdateData { EaterId = MatchScene.MY_EATER, FoodCount = 40 } });
			Assert.True(scene.RunUntil(() => scene.Hud.ButtonSplit.interactable), "split button off");
			scene.Click(scene.Hud.ButtonSplit);
			Assert.Equal(splits + 1, server.ReceivedPackets<CM_REQUEST_EATER_SPLIT>().Length);
			Assert.Equal(WorldService.Instance.CurrentRenderFrame, server.ReceivedPackets<CM_REQUEST_EATER_SPLIT>().Last().Frame);

			// A second request inside the split cooldown (500 ms) is refused.
			WorldService.Instance.RequestSplit();
			Assert.Equal(splits + 1, server.ReceivedPackets<CM_REQUEST_EATER_SPLIT>().Length);

			// The skill button lays an egg once its cooldown (1 s) has passed.
			Assert.True(scene.RunUntil(() => scene.Hud.ButtonPoop.interactable), "egg button off");
			scene.Click(scene.Hud.ButtonPoop);
			Assert.Equal(eggs + 1, server.ReceivedPackets<CM_POP_FISH_EGG>().Length);

			// The server's split answer adds a second piece of my fish.
			int frame = scene.NextFrame;
			server.Send(new SM_EATER_SPLIT { FrameNumber = frame, updatedEaters = new[] { MatchScene.Eater(MatchScene.MY_EATER, scene.MyOwnerId, 0, 0, 20) }, newEaters = new[] { MatchScene.Eater(5, scene.MyOwnerId, 2, 0, 20) } });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => CharacterManager.Instance.GetNumberOfSplits(scene.MyOwnerId) == 2), "no split piece");
		}

		[Fact]
		public void SkillCastAndAbnormalStatesTurnSkillEffectsOnAndOff()
		{
			scene.EnterMatch();
			CharacterController me = CharacterManager.Instance.MyCharacterController;
			CharacterController other = CharacterManager.Instance.GetCharacterController(MatchScene.OTHER_EATER);

			// My fish's cast plays its skill (laying eggs) and starts the skill button's cooldown.
			int frame = scene.NextFrame;
			server.Send(new SM_SKILL_CAST { frameId = frame, casterId = MatchScene.MY_EATER, type = Calleza.Enums.SkillType.POO });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => me.GetComponent<EatMe.Skills.SkillPoo>() != null), "no skill on the caster");
			Assert.True(scene.RunUntil(() => scene.Hud.IsCoolingDown), "no skill cooldown");

			// The server turns invisibility on for the other fish, then off.
			frame = scene.NextFrame;
			server.Send(new SM_ABNORMAL_STATE_UPDATES { frameId = frame, updates = new[] { new SM_ABNORMAL_STATE_UPDATE { EaterId = MatchScene.OTHER_EATER, newStates = new[] { AbnormalStateType.INVISIBLE }, removedStates = new AbnormalStateType[0] } } });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => other.GetComponent<EatMe.Skills.SkillInvisible>() != null && other.GetComponent<EatMe.Skills.SkillInvisible>().IsSkillActive), "not invisible");
			frame = scene.NextFrame;
			server.Send(new SM_ABNORMAL_STATE_UPDATES { frameId = frame, updates = new[] { new SM_ABNORMAL_STATE_UPDATE { EaterId = MatchScene.OTHER_EATER, newStates = new AbnormalStateType[0], removedStates = new[] { AbnormalStateType.INVISIBLE } } } });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => !other.GetComponent<EatMe.Skills.SkillInvisible>().IsSkillActive), "still invisible");
		}

		[Fact]
		public void DeathLeadsToTheContinueScreenAndItsButtonsSendTheirRequests()
		{
			scene.EnterMatch();
			server.Send(new SM_CHIPS_UPDATED { chips = 500 });
			GameContinueView continueView = scene.View<GameContinueView>();

			// The other fish eats mine: after the death effect the continue screen offers a paid respawn.
			scene.SendFrame(frame => frame.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.OTHER_EATER, eatenId = MatchScene.MY_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
			Assert.Null(CharacterManager.Instance.GetCharacterController(MatchScene.MY_EATER));
			Assert.True(scene.RunUntil(() => continueView.IsShowing), "no continue screen");
			Assert.True(continueView.RespawnButton.interactable);

			int resumes = server.ReceivedPackets<CM_RESUME>().Length;
			scene.Click(continueView.RespawnButton);
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_RESUME_WITH_COINS>().Length == 1), "no paid respawn");
			scene.Click(continueView.PlayAgainButton);
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_RESUME>().Length > resumes), "no respawn");

			// Back: the server is told and the lobby returns.
			scene.Click(continueView.BackButton);
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_BACK_TO_LOBBY>().Length > 0), "no back to lobby");
			Assert.True(LobbyController.Instance.IsLobbyShowing);
			Assert.False(continueView.IsShowing);
			scene.LeaveTable();
		}

		[Fact]
		public void BackDuringTheRespawnCountdownAsksForNoLaterRespawn()
		{
			scene.EnterMatch();
			GameContinueView continueView = scene.View<GameContinueView>();
			scene.SendFrame(frame => frame.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.OTHER_EATER, eatenId = MatchScene.MY_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
			Assert.True(scene.RunUntil(() => continueView.IsShowing), "no continue screen");

			int resumes = server.ReceivedPackets<CM_RESUME>().Length, backs = server.ReceivedPackets<CM_BACK_TO_LOBBY>().Length;
			scene.Click(continueView.BackButton);
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_BACK_TO_LOBBY>().Length > backs), "no back to lobby");
			// The five second countdown would have ended in this time.
			scene.RunFor(6);
			Assert.Equal(resumes, server.ReceivedPackets<CM_RESUME>().Length);
			scene.LeaveTable();
		}

		[Fact]
		public void TheMatchEndShowsTheResultsAndBackReturnsToTheLobby()
		{
			// The server ends the match, my fish first of the two.
			void EndTheMatch(short coinReward, int trophies)
			{
				int frame = scene.NextFrame;
				server.Send(new SM_DEATH_MATCH_END
				{
					frameId = frame,
					result = new[] { Result(scene.MyOwnerId, 12), Result(MatchScene.OTHER_OWNER, 3) },
					rewardedFishBlowSlot = -1,
					coinReward = coinReward,
					trophies = trophies,
					content = new FishbowlContent[0]
				});
				scene.SendFrame(frame, f => { });
			}

			scene.EnterMatch();
			EndTheMatch(25, 0);
			Assert.True(scene.RunUntil(() => GameOverController.Instance.IsShowing), "no game over");
			Assert.NotEmpty(server.ReceivedPackets<CM_LAST_GAME_RESULT_RECEIVED>());

			// The results: my fish first, the coins won on the reward popup.
			GameOverView view = scene.View<GameOverView>();
			Assert.True(scene.RunUntil(() => !view.IsPlayingIntroSequence, 20), "results not shown");
			Assert.Contains(view.GetComponentsInChildren<ResultContentView>(true), result => result.pName.text == "Me" && result.rank.text == "1");
			Assert.Contains(view.GetComponentsInChildren<ResultContentView>(true), result => result.pName.text == "Other" && result.rank.text == "2");
			Assert.Contains("25", view.RewardPopupView.CoinRewardAmount.text);

			// Continue shows the reward; claiming it goes back to the lobby.
			scene.Click(view.ContinueButton);
			scene.Click(view.RewardPopupView.CliamBtn);
			Assert.False(GameOverController.Instance.IsShowing);
			Assert.True(LobbyController.Instance.IsLobbyShowing);
			scene.LeaveTable();

			// A tournament match (the two trophy counts differ): the results start once the tournament board that
			// gives the player's rank has come, after the match end was handled.
			server.Send(new SM_TOURNAMENT_INFO { registered = true, tournamentSeasonEndTimestamp = DateUtil.CurrentEpocTimeMillis() + 3600 * 1000L });
			scene.EnterMatch();
			typeof(LeaderboardService).GetField("tournamentLeaderboard", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LeaderboardService.Instance, null);
			int requests = server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Length;
			EndTheMatch(0, 30);
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Length > requests), "no rank asked");
			Assert.Equal(1f, view.scrollRect.horizontalNormalizedPosition);
			server.Send(new SM_LEADERBOARD { groupId = 1, resetTime = DateUtil.CurrentEpocTimeMillis() + 3600 * 1000L,
				topPlayers = new[] { new LeaderboardEntry { playerId = 1000, displayName = "Ace", facebookId = "", points = 900 } } });
			// Started, the results scroll in from the left of the first place.
			Assert.True(scene.RunUntil(() => view.scrollRect.horizontalNormalizedPosition == -1f), "tournament results not started");
			Assert.True(scene.RunUntil(() => !view.IsPlayingIntroSequence, 20), "tournament results not shown");
			scene.Click(view.ContinueButton);
			scene.Click(view.RewardPopupView.CliamBtn);
			scene.LeaveTable();
		}

		[Fact]
		public void DirectionUpdatesShareOneThrottleThatAResumeOfMyFishSkips()
		{
			scene.EnterMatch();
			int moves = server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Length;

			// Two points within 10 ms: only the first goes out (the idle stick's stops share the throttle).
			System.Threading.Thread.Sleep(20);
			WorldService.Instance.UpdateMoveTowardPoint(new UnityEngine.Vector2(1, 0));
			WorldService.Instance.UpdateMoveTowardPoint(new UnityEngine.Vector2(2, 0));
			scene.RunFor(0.3f);
			Assert.Equal(moves + 1, server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Length);

			// After the server resumes my fish (freed from seaweed), the next point goes out even inside the throttle;
			// the one after it is throttled again.
			int frame = scene.NextFrame;
			server.Send(new SM_RESUME_MOVEMENT { FrameNumber = frame, EaterId = MatchScene.MY_EATER });
			scene.SendFrame(frame, f => { });
			WorldService.Instance.UpdateMoveTowardPoint(new UnityEngine.Vector2(3, 0));
			WorldService.Instance.UpdateMoveTowardPoint(new UnityEngine.Vector2(4, 0));
			scene.RunFor(0.3f);
			Assert.Equal(new[] { 1f, 3f }, server.ReceivedPackets<CM_MOVE_TOWARD_POINT>().Skip(moves).Select(move => move.x).ToArray());
		}

		[Fact]
		public void EatingOneOfMyOwnPiecesIsAMergeAndNotAKill()
		{
			scene.EnterMatch();
			KillAnnouncmentController kills = scene.Hud.GetComponentInChildren<KillAnnouncmentController>(true);
			int frame = scene.NextFrame;
			server.Send(new SM_EATER_SPLIT { FrameNumber = frame, updatedEaters = new[] { MatchScene.Eater(MatchScene.MY_EATER, scene.MyOwnerId, 0, 0, 20) }, newEaters = new[] { MatchScene.Eater(5, scene.MyOwnerId, 2, 0, 20) } });
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => CharacterManager.Instance.GetCharacterController(5) != null), "no split piece");

			scene.SendFrame(f => f.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.MY_EATER, eatenId = 5, type = EaterEatType.EAT, newPrimaryEaterId = MatchScene.MY_EATER } });
			Assert.Null(CharacterManager.Instance.GetCharacterController(5));
			Assert.Equal(MatchScene.MY_EATER, CharacterManager.Instance.MyCharacterController.EaterId);
			scene.RunFor(1);
			Assert.False(kills.isShowing);
		}

		[Fact]
		public void TheContinueScreenFollowsTheTimeLeftAndTheCoins()
		{
			// Ten seconds or less left in a death match: the screen shows, but without the respawn offer.
			scene.EnterMatch(120 + 9 * 20);
			GameContinueView continueView = scene.View<GameContinueView>();
			scene.SendFrame(f => f.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.OTHER_EATER, eatenId = MatchScene.MY_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
			Assert.True(scene.RunUntil(() => continueView.IsShowing), "no continue screen");
			Assert.False(continueView.StatisticsView.activeSelf);
			scene.LeaveMatch();

			// Time left but no coins: the paid respawn is off and a click sends nothing; when the server refuses a
			// paid respawn the client asks for a plain one.
			server.Send(new SM_CHIPS_UPDATED { chips = 0 });
			scene.EnterMatch();
			scene.SendFrame(f => f.eatersEaten = new[] { new EaterEatEater { eaterId = MatchScene.OTHER_EATER, eatenId = MatchScene.MY_EATER, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
			Assert.True(scene.RunUntil(() => continueView.IsShowing && continueView.StatisticsView.activeSelf), "no respawn offer");
			Assert.False(continueView.RespawnButton.interactable);
			int paid = server.ReceivedPackets<CM_RESUME_WITH_COINS>().Length;
			scene.Click(continueView.RespawnButton);
			scene.RunFor(0.3f);
			Assert.Equal(paid, server.ReceivedPackets<CM_RESUME_WITH_COINS>().Length);
			int resumes = server.ReceivedPackets<CM_RESUME>().Length;
			server.Send(new SM_RESUME_WITH_COINS_FAILED());
			Assert.True(scene.RunUntil(() => server.ReceivedPackets<CM_RESUME>().Length > resumes), "no plain respawn");
		}

		[Fact]
		public void ACoinUpdateShowsItsNumberInTheHudCoinCount()
		{
			scene.EnterMatch();
			server.Send(new SM_CHIPS_UPDATED { chips = 1234 });
			Assert.True(scene.RunUntil(() => scene.Hud.CoinsCount.text == "1234"), "coin count " + scene.Hud.CoinsCount.text);
		}

		[Fact]
		public void AScoreUpdateShowsItsNumberInTheHudScore()
		{
			scene.EnterMatch();
			scene.SendFrame(frame => frame.score = 57);
			Assert.Equal("Score: 57", scene.Hud.Score.text);
		}

		static SM_WORLD_LEADERBOARD Leaderboard(short myPosition)
		{
			return new SM_WORLD_LEADERBOARD
			{
				currentPlayerPosition = myPosition,
				currentPlayerPoints = 5,
				topPlayers = new[] { new WorldLeaderboardEntry { ownerId = MatchScene.OTHER_OWNER, displayName = "Other", points = 9 } }
			};
		}

		static DeathMatchEndEntry Result(long ownerId, short points)
		{
			return new DeathMatchEndEntry { ownerId = ownerId, points = points, foodCount = points * 10 };
		}
	}

	/// <summary>
	/// The way into a match in the program the fixture started: the lobby data the match needs, CM_PLAY, the
	/// table, and the world's packets as a game server sends them; and the helpers the match tests share.
	/// </summary>
	public class MatchScene
	{
		public const short MY_EATER = 1;
		public const short OTHER_EATER = 2;
		public const long OTHER_OWNER = 9002;
		public const int FRAME_MS = 50;

		public readonly GameServerStandIn GameServer;
		readonly GameFixture game;

		public MatchScene(GameFixture game)
		{
			this.game = game;
			GameServer = game.Server;
		}

		public bool RunUntil(Func<bool> condition, float seconds = 10)
		{
			return game.RunUntil(condition, seconds);
		}

		public void RunFor(float seconds)
		{
			PlayerLoop.Run((int)(seconds / PlayerLoop.DeltaTime));
		}

		/// <summary>
		/// In the lobby, with the game settings and the fish the match needs: fish 0 with three evolutions
		/// (unlocked) laying eggs as its skill, selected. The collection (with the skill table) goes once; if
		/// another test's came first, a full update of fish 0 brings in its evolutions.
		/// </summary>
		public void EnsureInLobby()
		{
			LeaveMatch();
			Assert.True(RunUntil(() => GameStateService.Instance.CurrentState == Calleza.Enums.GameState.LOBBY && Server.INSTANCE.IsMasterConnected()), "not in the lobby");
			FishSet fish = FishCollectionService.Instance.GetSelectedFish();
			if (fish == null || fish.FishId != 0 || fish.TotalEvolutions != 3)
			{
				GameServer.Send(new SM_GAME_SETTINGS { DefaultControlsJoystick = true, DefaultAlwaysMove = true, DefaultMusicVol = 1, DefaultSoundVol = 1, continueCountdownSec = 5 });
				if (!ServiceSkills.Instance.IsSynchronized)
					GameServer.Send(FishCollection());
				else
					GameServer.Send(FishCollection().fishes[0]);
				GameServer.Send(new SM_SELECTED_FISH { fishId = 0 });
				Assert.True(RunUntil(() => FishCollectionService.Instance.GetSelectedFish() != null && FishCollectionService.Instance.GetSelectedFish().TotalEvolutions == 3), "no fish selected");
			}
		}

		/// <summary>
		/// From the lobby (leaving any match a test left running) into a fresh death match: the play request,
		/// the table, the players joining, world info and the started game state.
		/// </summary>
		public void EnterMatch(int endFrame = int.MaxValue / 2)
		{
			EnsureInLobby();
			LobbyController.Instance.RequestPlayGame(false, true, -1, null, 0);
			Assert.True(RunUntil(() => GameStateService.Instance.CurrentState == Calleza.Enums.GameState.TABLE), "no table");
			Assert.True(RunUntil(() => PingPongService.Instance.serverTimeOffsetCompensated != 0), "no table pong");
			GameServer.Send(new SM_PLAYER_JOINED_WORLD { playerId = MyOwnerId, name = "Me", fishId = 0 });
			GameServer.Send(new SM_PLAYER_JOINED_WORLD { playerId = OTHER_OWNER, name = "Other", fishId = 0 });
			GameServer.Send(WorldInfo());
			GameServer.Send(new SM_WORLD_GAME_STATE { gameType = GameType.DEATH_MATCH, state = WorldGameState.STARTED, startFrame = 100, endFrame = endFrame });
			Assert.True(RunUntil(() => CharacterManager.Instance.MyCharacterController != null && !LoadingController.Instance.isLoading), "no fish");
		}

		/// <summary>
		/// One fish (id 0), owned at rank 10 so its three evolutions are unlocked, laying eggs (POO) as its skill.
		/// </summary>
		/// <summary>
		/// The in-match HUD as the game controller loaded it.
		/// </summary>
		public GameView Hud
		{
			get { return View<GameView>(); }
		}

		/// <summary>
		/// A view the program loaded under the default interface parent, shown or hidden.
		/// </summary>
		public T View<T>() where T : Component
		{
			return GameObject.FindGameObjectWithTag("DefaultInterface").GetComponentInChildren<T>(true);
		}

		/// <summary>
		/// A frame a little (200 ms) ahead of the one being rendered, so the packets sent for it all arrive
		/// before the render clock reaches it; its world update then plays it at once.
		/// </summary>
		public int NextFrame
		{
			get { return Math.Max(WorldService.Instance.CurrentRenderFrame, lastFrame) + 4; }
		}

		int lastFrame;

		/// <summary>
		/// Sends the world frame update for NextFrame, filled by the caller, and runs until it has been played.
		/// The server sends one for every frame; the per-frame packets (spawns, casts, evolutions...) are
		/// played with it.
		/// </summary>
		public void SendFrame(Action<SM_WORLD_FRAME_UPDATE> fill)
		{
			SendFrame(NextFrame, fill);
		}

		/// <summary>
		/// The world frame update of that frame, after the per-frame packets the test sent for it.
		/// </summary>
		public void SendFrame(int number, Action<SM_WORLD_FRAME_UPDATE> fill)
		{
			var frame = new SM_WORLD_FRAME_UPDATE
			{
				Frame = number,
				FishEggUpdateData = new FishEggData[0],
				EaterMovementUpdateData = new EaterMovementUpdateData[0],
				EaterFoodUpdateData = new EaterFoodUpdateData[0],
				foodsEaten = new EaterEatFoods[0],
				fishEggsEaten = new EaterEatFishEgg[0],
				eatersEaten = new EaterEatEater[0],
				SpawnedSeaWeed = new SeaWeedData[0],
				SpawnedFood = new FoodData[0],
				deletedSeaWeeds = new short[0],
				deletedFishEggs = new short[0],
				SpecialObjectEaten = new EaterEatSpecialObject[0],
				deletedSpecialObjects = new short[0]
			};
			fill(frame);
			lastFrame = frame.Frame;
			GameServer.Send(frame);
			Assert.True(RunUntil(() => WorldService.Instance.CurrentRenderFrame >= frame.Frame), "frame " + frame.Frame + " not played");
			PlayerLoop.RunFrame();
		}

		public static EaterMovementUpdateData Movement(short eaterId, float fromX, float fromY, float toX, float toY, short food)
		{
			return new EaterMovementUpdateData
			{
				EaterId = eaterId,
				FoodCount = food,
				StartPosition = new Vector2 { X = fromX, Y = fromY },
				EndPosition = new Vector2 { X = toX, Y = toY },
				Velocity = new Vector2()
			};
		}

		/// <summary>
		/// A click on a button, as the event system gives it.
		/// </summary>
		public void Click(UnityEngine.UI.Button button)
		{
			button.OnPointerClick(new PointerEventData(null));
			PlayerLoop.RunFrame();
		}

		/// <summary>
		/// Still in a match: leave it by the continue screen's Back, as a player would (a fish of mine still alive is
		/// eaten first, for the screen to show). A table with no fish of mine is left when the server says so.
		/// </summary>
		public void LeaveMatch()
		{
			PlayerLoop.RunFrame();
			if (GameStateService.Instance.CurrentState == Calleza.Enums.GameState.TABLE)
			{
				GameContinueView continueView = View<GameContinueView>();
				if (CharacterManager.Instance.MyCharacterController != null)
				{
					short mine = (short)CharacterManager.Instance.MyCharacterController.EaterId;
					SendFrame(f => f.eatersEaten = new[] { new EaterEatEater { eaterId = OTHER_EATER, eatenId = mine, type = EaterEatType.EAT, newPrimaryEaterId = -1 } });
					Assert.True(RunUntil(() => continueView.IsShowing), "no continue screen");
				}
				if (continueView.IsShowing)
					Click(continueView.BackButton);
				LeaveTable();
			}
		}

		/// <summary>
		/// After a test that left the match: the server moves the client back to the lobby state.
		/// </summary>
		public void LeaveTable()
		{
			GameServer.Send(new SM_GAME_STATE { gameState = Calleza.Enums.GameState.LOBBY });
			Assert.True(RunUntil(() => GameStateService.Instance.CurrentState == Calleza.Enums.GameState.LOBBY), "not back in the lobby");
		}

		public static SM_FISH_COLLECTION FishCollection()
		{
			Func<SM_SKILL_INFO> skill = () => new SM_SKILL_INFO { skillType = Calleza.Enums.SkillType.POO, cooldownMs = 1000, name = "", description = "" };
			return new SM_FISH_COLLECTION
			{
				lastPart = true,
				fishes = new[]
				{
					new SM_FISH_INFO
					{
						fishId = 0,
						rank = 10,
						evosData = Enumerable.Range(0, 3).Select(evo => new EvolutionDataPacket
						{
							skill = skill(),
							evolutionFoodCost = (short)(evo * 20),
							maxFoodCount = 200
						}).ToArray(),
						maxRankByRarity = new sbyte[] { 15 },
						rankInfos = Enumerable.Range(0, 16).Select(rank => new FishRankTemplatePacket { pointsCost = rank * 10, maxLevel = 10, bonuses = new FishRankBonus[0] }).ToArray(),
						lvlExpTable = Enumerable.Range(1, 20).Select(level => level * 100).ToArray(),
						evoSkills = Enumerable.Range(0, 3).Select(evo => skill()).ToArray()
					}
				}
			};
		}

		public SM_WORLD_INFO WorldInfo()
		{
			return new SM_WORLD_INFO
			{
				CurrentFrame = 100,
				FrameStartTimeMs = NowMs(),
				PlayerId = MyOwnerId,
				WorldData = new WorldData
				{
					WorldWidthAndHeight = 600,
					FramesDelay = 2,
					FrameDuration = FRAME_MS,
					RequiredSizeDifferenceToEatEater = 1.1f,
					DefaultFoodRadius = 0.5f,
					SplitFoodRequired = 10
				},
				SettingsData = new SettingsData
				{
					ScaleConstant1 = 1, ScaleConstant2 = 2, ScaleConstant3 = 0.5f, ScaleConstant4 = 100,
					SplitCooldownInMs = 500,
					maxSplicCount = 4
				},
				Eaters = new[]
				{
					Eater(MY_EATER, MyOwnerId, 0, 0, 5),
					Eater(OTHER_EATER, OTHER_OWNER, 10, 10, 5)
				},
				SeaWeeds = new SeaWeedData[0],
				FishEggs = new FishEggData[0],
				SpecialObjects = new SpecialObjectData[0],
				ResumeCostCoins = 10,
				skillCooldownMultiplier = 1,
				respawnTimeMultiplier = 1,
				evolutionFoodCostMultiplier = 1
			};
		}

		public long MyOwnerId
		{
			get { return Server.INSTANCE.AuthServer.AccountId; }
		}

		public static EaterData Eater(short eaterId, long ownerId, float x, float y, short food)
		{
			return new EaterData
			{
				EaterId = eaterId,
				OwnerId = ownerId,
				FoodCount = food,
				StartPosition = new Vector2 { X = x, Y = y },
				EndPosition = new Vector2 { X = x, Y = y },
				Velocity = new Vector2(),
				state = new AbnormalStateType[0]
			};
		}

		static long NowMs()
		{
			return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}
	}
}

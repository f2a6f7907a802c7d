/*
 * Drives the fish collection, skins, clan hats, fish bowls and the daily and offline rewards
 * through the real lobby screens. Each test pushes packets from the shared server object, taps
 * buttons and lets the game run frames with RunUntil. It then checks both what is on screen and
 * the packets the client sent back. Counts of received packets are taken before an action so that
 * only new ones are checked, because the server's record grows across tests. Tests share one game
 * and one collection, so many end by sending packets that restore the selected fish, skin, items
 * or clan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.DailyReward;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.Clans;
using EatMe.Config;
using EatMe.GameData;
using EatMe.OfflineReward;
using EatMe.UI.Announcements;
using EatMe.UI.Lobby_2_0;
using EatMe.Popup;
using EatMe.Shop;
using EatMe.Social;
using EatMe.Tutorial;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The fish collection, skins and hats, fish bowls, daily and offline rewards through the game's own code as the
	/// lobby joins it, against the game server stand-in on loopback.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class CollectionTests
	{
		/// <summary>
		/// Static so the post-login packets go out once per run: xUnit builds a new instance for
		/// every test, but the game and its collection live on in the shared fixture.
		/// </summary>
		static bool loginDataSent;

		readonly GameFixture game;
		readonly GameServerStandIn server;

		/// <summary>
		/// Runs before every test. The first instance sends the login data. Then any popup still
		/// shown is hidden, and the game must be back in the lobby before the test body starts.
		/// </summary>
		public CollectionTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			if (!loginDataSent)
			{
				SendWhatTheServerSendsAfterLogin();
				loginDataSent = true;
			}
			// A popup a failed test left open would hold the queue.
			foreach (IPopupController popup in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPopupController>().Where(p => p.isPopupShown))
			{
				popup.Hide();
			}
			// RunUntil pumps game frames until the condition holds or time runs out, and returns
			// whether it held; the assert turns a timeout into a failure.
			Assert.True(game.RunUntil(() => game.InLobby), "not in the lobby");
		}

		/// <summary>
		/// The game settings with the bowl prices and free time, and the fish: the login's collection holds fish 0
		/// and 1; full updates give them this test's ranks and add fish 2 (not owned); fish 0 stays selected.
		/// </summary>
		void SendWhatTheServerSendsAfterLogin()
		{
			// OpenFishBowlPerMinuteCost 2 and FreeFishBowlOpenMinutes 5 drive the bowl prices
			// checked later: 60 minutes costs 120 shells, and a timer of 5 whole minutes or less
			// opens for 0.
			server.Send(new SM_GAME_SETTINGS
			{
				DefaultControlsJoystick = true, DefaultMusicVol = 1, DefaultSoundVol = 1,
				OpenFishBowlPerMinuteCost = 2, FreeFishBowlOpenMinutes = 5, SpeedUpFishBowlByVideoMinutes = 30
			});
			server.Send(Fish(0, 0));
			// Twice: the login's fish 1 has no points, so the first update counts as a rank-up.
			server.Send(Fish(1, 20));
			server.Send(Fish(1, 20));
			// Negative points mark fish 2 as not owned (see Fish), which gives the carousel a
			// locked third card.
			server.Send(Fish(2, -1));
			server.Send(new SM_SELECTED_FISH { fishId = 0 });
			// The wait checks the last effects of what was sent: fish 2 exists, fish 0 took
			// RarityMaxRank 4 from maxRankByRarity, a selection is set, and the 5 free minutes
			// reached the config as BOWL_FREE_UNLOCK_TIME_MINS.
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.GetCollectedFish(2) != null
				&& FishCollectionService.Instance.GetCollectedFish(0).RarityMaxRank == 4 && FishCollectionService.Instance.SelectedFishSet != null
				&& ConfigService.Instance.GetConfigInt(ConfigNames.BOWL_FREE_UNLOCK_TIME_MINS) == 5), "no fish or settings");
		}

		#region Fish page

		[Fact]
		public void FishPageShowsTheFishAndTheOneSwipedToAndSelectedIsSentWhenThePageCloses()
		{
			// Fish 0 is selected after login, so the page opens centred on it with its select
			// button shown.
			FishCollectionView page = OpenFishPage();
			Assert.Equal(0, page.FishSetScrollview.CenterItemId);
			FishSetView centre = page.FishSetScrollview.CenterFishSetView;
			Assert.Equal("FishSetName_Piranha", centre.UnlockedFishNameText.text);
			Assert.True(centre.selectBtn.gameObject.activeSelf);
			// Counted before the swipe, because the server's list still holds packets from earlier
			// tests; only ones added after this point belong to this test.
			int selects = server.ReceivedPackets<CM_SELECT_FISH>().Length;

			Swipe(page, 1);
			Assert.Equal("FishSetName_Shark", page.FishSetScrollview.CenterFishSetView.UnlockedFishNameText.text);
			Click(page.FishSetScrollview.CenterFishSetView.selectBtn);

			// Selecting takes the lobby straight back to the battle page and sends CM_SELECT_FISH
			// with the swiped-to fish's id, 1.
			Assert.Equal(PageType.BATTLE, LobbyController.Instance.currentPage);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SELECT_FISH>().Length > selects), "no CM_SELECT_FISH");
			Assert.Equal(1, server.ReceivedPackets<CM_SELECT_FISH>().Last().fishId);
			Assert.Equal(1, FishCollectionService.Instance.SelectedFishSet.FishId);

			// The collection came whole at login: a later one is ignored.
			server.Send(new SM_FISH_COLLECTION { fishes = new[] { Fish(5, 0) }, lastPart = true });
			// A condition that never holds just runs frames for 0.3 seconds, giving the packet
			// time to be handled before the test checks that it changed nothing.
			game.RunUntil(() => false, 0.3f);
			Assert.Null(FishCollectionService.Instance.GetCollectedFish(5));

			// Back to the first fish for the other tests.
			server.Send(new SM_SELECTED_FISH { fishId = 0 });
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.SelectedFishSet.FishId == 0), "fish 0 not selected again");
		}

		[Fact]
		public void LockedFishShowsItsAnnouncementInsteadOfItsDetails()
		{
			FishCollectionView page = OpenFishPage();
			// Two cards on from fish 0 is fish 2, sent with negative points, so its card has no
			// select button.
			Swipe(page, 2);
			FishSetView locked = page.FishSetScrollview.CenterFishSetView;
			Assert.Equal(2, locked.ItemId);
			Assert.False(locked.selectBtn.gameObject.activeSelf);

			Click(locked.fishSetButton);

			// Both halves are checked: no details popup, and an active ViewAnnouncement carrying
			// the not-owned message key.
			Assert.False(PopupController<FishSetDetailsPopupController>.Instance.isPopupShown);
			ViewAnnouncement announcement = UnityEngine.Object.FindObjectOfType<ViewAnnouncement>();
			Assert.True(announcement != null && announcement.gameObject.activeInHierarchy, "no announcement");
			Assert.Equal("FISH_NOT_OWNED", announcement.messageText.text);

			// Leaving the page keeps the owned fish: nothing is sent.
			int selects = server.ReceivedPackets<CM_SELECT_FISH>().Length;
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(selects, server.ReceivedPackets<CM_SELECT_FISH>().Length);
			Assert.Equal(0, FishCollectionService.Instance.SelectedFishSet.FishId);
		}

		[Fact]
		public void FishPageShowsTheFishsEvolutionStars()
		{
			// Logged collects what the game logs while the block runs; any exception logged fails
			// the test, even if the stars come out right.
			Assert.Empty(Logged(() =>
			{
				FishCollectionView page = OpenFishPage();
				FishSetEvolveView evolution = null;
				// The evolution view is built after the page shows, so it is polled out of the
				// evolve grid by assigning inside the condition.
				Assert.True(game.RunUntil(() => (evolution = page.fishSetEvolvePanelView.grid.GetComponentInChildren<FishSetEvolveView>()) != null), "no evolution");
				// Fish 0 is common, top rank 4: its one evolution has five stars.
				Assert.Equal(5, evolution.starImages.Count(star => star.gameObject.activeSelf));
				LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			}, LogType.Exception));
		}

		[Fact]
		public void ChangeFishTutorialDimsTheSelectButtonAndSelectsTheOtherFish()
		{
			// Clearing the tutorial's done flag makes the change-fish tutorial start when the page
			// opens; while the intro steps show, the select button is dimmed gray.
			ConfigService.Instance.SetPlayerPref(ConfigNames.TUTORIAL_CHANGE_FISH, false);
			int selects = server.ReceivedPackets<CM_SELECT_FISH>().Length;
			FishCollectionView page = OpenFishPage();
			LobbyTutorialActionView intro = TutorialStep("Tutorial_INTRO_FISH_COLLECTION");
			Assert.Equal(Color.gray, page.FishSetScrollview.CenterFishSetView.selectBtn.targetGraphic.color);

			// The intros and the swipe step end on their OK; the last step taps the other fish's select.
			Click(intro.bubble.okBtn);
			Click(TutorialStep("Tutorial_INTRO_HAT_COLLECTION").bubble.okBtn);
			Click(TutorialStep("Tutorial_SWIPE_TO_CHANGE_FISH").bubble.okBtn);
			TutorialStep("Tutorial_TAP_SELECT_FISH");
			// Once the swipe step is acknowledged, the carousel rests on fish 1 and its select
			// button turns green for the last step.
			Assert.Equal(1, page.FishSetScrollview.CenterItemId);
			Assert.Equal(Color.green, page.FishSetScrollview.CenterFishSetView.selectBtn.targetGraphic.color);
			Click(page.FishSetScrollview.CenterFishSetView.selectBtn);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SELECT_FISH>().Length > selects), "no CM_SELECT_FISH");
			Assert.Equal(1, server.ReceivedPackets<CM_SELECT_FISH>().Last().fishId);
			// Tapping select at that step finishes the tutorial, which sets its flag back to true.
			Assert.True(ConfigService.Instance.GetConfigBool(ConfigNames.TUTORIAL_CHANGE_FISH));
			// Back to the first fish for the other tests; the page takes the server's pick when it shows again.
			server.Send(new SM_SELECTED_FISH { fishId = 0 });
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.SelectedFishSet.FishId == 0), "fish 0 not selected again");
			OpenFishPage();
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		#endregion

		#region Feeding

		[Fact]
		public void FeedingChosenItemsSendsOneFeedPerItemAndTheResultRaisesRankAndStars()
		{
			// Two foods: 1011 gives 5 rank points each with three held, 1021 gives 10 each with
			// two held. The slots are told apart below by these point values.
			server.Send(new SM_ITEM_INFO { templateId = 1011, amount = 3, rankPoints = 5 });
			server.Send(new SM_ITEM_INFO { templateId = 1021, amount = 2, rankPoints = 10 });
			Assert.True(game.RunUntil(() => PlayerGameDataService.Instance.GetItemCount(1021) == 2), "no items");
			FishCollectionView page = OpenFishPage();

			Click(page.feedBtn);

			var popup = PopupController<FishSetDetailsPopupController>.Instance;
			Assert.True(popup.isVisible, "no details popup");
			FishSetDetailsFeedView feed = popup.GetComponent<FishSetDetailsPopupView>().feedView;
			Assert.True(game.RunUntil(() => FoodSlots(feed).Length == 2), "food not listed");
			// Fish 0 starts on 0 points at rank 0, which the popup shows as 1 of 5 stars.
			Assert.Contains("1 of 5", feed.feedingView.fishStarANDLevelText.text);
			int feeds = server.ReceivedPackets<CM_FEED_FISH>().Length;

			FeedFoodItemView small = FoodSlots(feed).Single(slot => slot.foodCount.text == "5");
			FeedFoodItemView big = FoodSlots(feed).Single(slot => slot.foodCount.text == "10");
			// Two small taps and one big tap choose 2 × 5 + 1 × 10 = 20 points. Each tap lowers
			// the shown count of its item (the small one goes from 3 to x1), but nothing is sent
			// until feed is tapped.
			Click(small.RequestButton);
			Click(small.RequestButton);
			Click(big.RequestButton);
			Assert.Equal("x1", small.itemAmountText.text);
			Assert.Equal(feeds, server.ReceivedPackets<CM_FEED_FISH>().Length);
			Click(feed.feedingView.feedBtn);

			// One CM_FEED_FISH goes out per chosen item with its count, here two packets. Their
			// order is not relied on, so the sent ones are sorted before comparing.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_FEED_FISH>().Length == feeds + 2), "no CM_FEED_FISH per item");
			var sent = server.ReceivedPackets<CM_FEED_FISH>().Skip(feeds).Select(p => p.fishId + ":" + p.itemId + "x" + p.itemCnt);
			Assert.Equal(new[] { "0:1011x2", "0:1021x1" }, sent.OrderBy(x => x));

			// The server's answer is played back by hand: 20 points pass the 10-point threshold of
			// rank 1 and stay below the 30 of rank 2, so the update carries rank 1 and the stars
			// read 2 of 5.
			SM_FISH_INFO fed = Fish(0, 20, 1);
			server.Send(new SM_FISH_INFO_RANK_UPDATE { fishId = 0, rarity = fed.rarity, rankPoints = 20, fishLvl = 1, rank = 1, evosData = fed.evosData });
			server.Send(new SM_FEED_FISH_RESULT { fishId = 0, itemId = 1011, result = FishFeedResult.SUCCESS });
			server.Send(new SM_FEED_FISH_RESULT { fishId = 0, itemId = 1021, result = FishFeedResult.SUCCESS });

			Assert.True(game.RunUntil(() => feed.feedingView.fishStarANDLevelText.text.Contains("2 of 5")), "stars not raised: " + feed.feedingView.fishStarANDLevelText.text);
			Assert.Equal(1, FishCollectionService.Instance.GetCollectedFish(0).Rank);

			popup.Hide();
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			// Fish 0 goes back to 0 points and rank 0, as the other tests expect.
			server.Send(Fish(0, 0));
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.GetCollectedFish(0).Rank == 0), "fish 0 not reset");
		}

		[Fact]
		public void FeedingStopsAtTheRaritysTopRankAndSaysSo()
		{
			// Fish 1 holds 20 points; a common fish tops out at rank 4, 100 points: 8 items of 10 fill it.
			server.Send(new SM_ITEM_INFO { templateId = 1031, amount = 9, rankPoints = 10 });
			Assert.True(game.RunUntil(() => PlayerGameDataService.Instance.GetItemCount(1031) == 9), "no items");
			FishCollectionView page = OpenFishPage();
			Swipe(page, 1);
			Click(page.feedBtn);
			FishSetDetailsFeedView feed = PopupController<FishSetDetailsPopupController>.Instance.GetComponent<FishSetDetailsPopupView>().feedView;
			Assert.True(game.RunUntil(() => FoodSlots(feed).Any(slot => slot.foodCount.text == "10" && slot.itemAmountText.text == "x9")), "food not listed");
			FeedFoodItemView food = FoodSlots(feed).Single(slot => slot.foodCount.text == "10");

			// Nine taps ask for every item, but only eight fit in the 80 points left. The ninth is
			// clamped, which leaves x1 shown and the max-rank message on screen.
			for (int i = 0; i < 9; i++)
			{
				Click(food.RequestButton);
			}

			Assert.Equal("x1", food.itemAmountText.text);
			GenericPopupController message = PopupController<GenericPopupController>.Instance;
			Assert.True(message.isVisible, "no max rank message");
			Assert.Equal("MAX_RANK_CLAMPED_TITLE", message.GetComponent<GenericPopupView>().titleText.text);
			message.Hide();

			int feeds = server.ReceivedPackets<CM_FEED_FISH>().Length;
			Click(feed.feedingView.feedBtn);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_FEED_FISH>().Length > feeds), "no CM_FEED_FISH");
			// The single feed packet carries the clamped count of 8, not the 9 tapped.
			Assert.Equal(8, server.ReceivedPackets<CM_FEED_FISH>().Last().itemCnt);

			PopupController<FishSetDetailsPopupController>.Instance.Hide();
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			// No items of 1031 are left, so no later feed popup lists this food.
			server.Send(new SM_ITEM_INFO { templateId = 1031, amount = 0, rankPoints = 10 });
		}

		#endregion

		#region Skins and hats

		[Fact]
		public void OwnedSkinIsEquippedAndAnUnownedOneWithTooFewShellsTakesTheNotEnoughPath()
		{
			// A premium-store skin product priced 50. Its productExtraVal2 of 2 is what lets
			// GetFishSkinShopItem(2) find it in the wait below; fish 0 already owns skin 1.
			server.Send(new SM_PURCHASES_CONFIGURATION { purchaseConfiguration = new[]
			{
				new PurchaseConfigPacketData
				{
					productId = SKIN_PRODUCT, productType = ProductType.SKIN, marketType = MarketType.PREMIUM_CURRENCY_STORE,
					priceValue = 50, count = 1, countMod = 1f, productExtraVal = 0, productExtraVal2 = 2, name = SKIN_PRODUCT,
					priceToDisplay = "50", currency = "USD", imageId = 1
				}
			} });
			server.Send(new SM_BOUGHT_SKINS { skins = new[] { new SM_BOUGHT_SKIN { fishId = 0, skinId = 1 } } });
			// Ten shells is less than the skin's 50, which sends the buy tap down the not-enough
			// path.
			SetShells(10);
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.GetCollectedFish(0).IsOwnedSkin(1)
				&& ShopService.Instance.GetFishSkinShopItem(2) != null), "no skins or skin product");
			// Skin prices are taken from the catalogue on entering the lobby: a visit to a table and back.
			Server.INSTANCE.SendPacket(new CM_PLAY { gameType = GameType.DEATH_MATCH });
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.TABLE), "not at the table");
			// Closing the table connection on the table channel returns the client to the lobby.
			// The wait also needs loading finished and a page shown before the price of 50 is
			// read.
			server.Send(new SM_TABLE_CONNECTION_CLOSED { reason = ConnectionCloseReason.END_OF_HANDLING }, "table");
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.LOBBY && !LoadingController.Instance.isLoading
				&& LobbyController.Instance.currentPage != PageType.NONE), "not back in the lobby");
			Assert.Equal(50, FishCollectionService.Instance.GetCollectedFish(0).AllSkinsInfo[2].Cost);
			FishSetDetailsCustomizeView customize = OpenCustomizePage();
			int selects = server.ReceivedPackets<CM_SELECT_SKIN>().Length;

			// Owned skin 1 has an equip button and no buy button. Equipping sends CM_SELECT_SKIN,
			// and only the server's SM_SELECT_SKIN makes it the active skin.
			Click(SkinIcons(customize)[1].button);
			Assert.False(customize.skinDetailsView.buyBtn.gameObject.activeSelf);
			Click(customize.skinDetailsView.equipBtn);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SELECT_SKIN>().Length > selects), "no CM_SELECT_SKIN");
			Assert.Equal(1, server.ReceivedPackets<CM_SELECT_SKIN>().Last().skinId);
			server.Send(new SM_SELECT_SKIN { fishId = 0, skinId = 1 });
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.GetCollectedFish(0).ActiveSkinId == 1), "skin not equipped");

			Assert.True(SkinIcons(customize)[2].button.interactable, "skin 2 not on sale");
			Click(SkinIcons(customize)[2].button);
			Assert.False(customize.skinDetailsView.equipBtn.gameObject.activeSelf);
			Click(customize.skinDetailsView.buyBtn);

			GenericPopupController message = PopupController<GenericPopupController>.Instance;
			Assert.True(message.isVisible, "no not-enough message");
			Assert.Equal("Not enough DIAMOND", message.GetComponent<GenericPopupView>().titleText.text);
			// The message's first button leads to the shell purchase popup. By then no further
			// skin selection and no premium purchase of the skin product have gone out.
			Click(message.GetComponent<GenericPopupView>().ButtonsParent.GetComponentsInChildren<GenericButtonView>()[0].button);
			Assert.True(game.RunUntil(() => PopupController<ShellPurchasePopupController>.Instance.isPopupShown), "no shell purchase popup");
			Assert.Equal(selects + 1, server.ReceivedPackets<CM_SELECT_SKIN>().Length);
			Assert.Empty(server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Where(p => p.productId == SKIN_PRODUCT));

			PopupController<ShellPurchasePopupController>.Instance.Hide();
			PopupController<FishSetDetailsPopupController>.Instance.Hide();
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			// Skin 0 becomes fish 0's active skin again for the later tests.
			server.Send(new SM_SELECT_SKIN { fishId = 0, skinId = 0 });
		}

		[Fact]
		public void HatInventoryListsTheServersHatsAndEquipsAnObtainedOne()
		{
			// Clan 5 makes the fish page ask for hats with CM_UNLOCKED_HATS. The answer lists five
			// hats, of which only 1 and 3 are obtained.
			SendPlayerInfo(clanId: 5);
			int requests = server.ReceivedPackets<CM_UNLOCKED_HATS>().Length;
			int equips = server.ReceivedPackets<CM_EQUIP_CLAN_HAT>().Length;

			OpenFishPage();

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_UNLOCKED_HATS>().Length > requests), "no CM_UNLOCKED_HATS");
			server.Send(new SM_UNLOCKED_HATS { hatIds = new short[] { 0, 1, 2, 3, 4 }, unlockedHatIds = new short[] { 1, 3 } });
			ClanHatInventoryView hats = UnityEngine.Object.FindObjectOfType<ClanHatInventoryView>();
			Assert.True(game.RunUntil(() => hats.GetHat(3) != null && hats.GetHat(3).IsObtained), "hats not listed");
			Assert.Equal(new[] { false, true, false, true, false }, Enumerable.Range(0, 5).Select(id => hats.GetHat((short)id).IsObtained));

			// The tap on hat 2, not obtained, sends nothing; only the tap on hat 3 sends
			// CM_EQUIP_CLAN_HAT, so exactly one packet with id 3 follows.
			Click(hats.GetHat(2).GetComponentInChildren<Button>());
			Click(hats.GetHat(3).GetComponentInChildren<Button>());

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_EQUIP_CLAN_HAT>().Length > equips), "no CM_EQUIP_CLAN_HAT");
			Assert.Equal(new short[] { 3 }, server.ReceivedPackets<CM_EQUIP_CLAN_HAT>().Skip(equips).Select(p => p.hatId));

			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			// Clan 0 again for the tests that follow.
			SendPlayerInfo(clanId: 0);
		}

		[Fact]
		public void BoughtSkinIsSelectedAndShared()
		{
			int selects = server.ReceivedPackets<CM_SELECT_SKIN>().Length;
			// Any exception or error logged during the block fails the test, on top of its
			// asserts.
			Assert.Empty(Logged(() =>
			{
				// A bought skin is selected at once (CM_SELECT_SKIN with skin 3) and also opens
				// the share dialog.
				server.Send(new SM_BOUGHT_SKIN { fishId = 0, skinId = 3 });

				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SELECT_SKIN>().Length > selects), "no CM_SELECT_SKIN");
				Assert.Equal(3, server.ReceivedPackets<CM_SELECT_SKIN>().Last().skinId);
				SocialShareDialogController dialog = PopupController<SocialShareDialogController>.Instance;
				Assert.True(dialog.isVisible, "no share dialog");
				SocialShareDialogView view = dialog.GetComponent<SocialShareDialogView>();
				// Field reads the view's fields by name. The image sprite arrives some frames
				// after the dialog shows, so the test waits for it.
				Assert.True(game.RunUntil(() => Field<Image>(view, "image").sprite != null), "no image");
				string message = Field<Text>(view, "message").text;
				// AndroidJavaObject.Calls records the Android calls made. Counting before the tap
				// isolates the share intent, which ends in startActivity and puts the dialog's
				// message, with an address appended, into an extra.
				int calls = AndroidJavaObject.Calls.Count;

				Click(Field<Button>(view, "affirmativeButton"));

				Assert.False(dialog.isVisible, "share dialog still shown");
				Assert.Contains("startActivity", AndroidJavaObject.Calls.Last());
				Assert.Contains(AndroidJavaObject.Calls.Skip(calls), call => call.Contains("putExtra") && call.Contains(message + " https://app.adjust.com/"));

				// Tapped before the next skin's image has arrived, the share carries its text alone, not the last image.
				server.Send(new SM_BOUGHT_SKIN { fishId = 0, skinId = 4 });
				Assert.True(game.RunUntil(() => dialog.isVisible), "no second share dialog");
				calls = AndroidJavaObject.Calls.Count;
				Click(Field<Button>(view, "affirmativeButton"));
				// A text-only share uses the text/plain type and makes no getUriForFile call, so
				// no image file goes with it.
				Assert.Contains(AndroidJavaObject.Calls.Skip(calls), call => call.Contains("text/plain"));
				Assert.DoesNotContain(AndroidJavaObject.Calls.Skip(calls), call => call.Contains("getUriForFile"));
			}, LogType.Exception, LogType.Error));
		}

		#endregion

		#region Fish bowls

		[Fact]
		public void FishBowlSlotStartsUnlockingCountsDownAndOpensFreeThenShowsTheRewards()
		{
			// Slot 0's bowl object is taken up front and read directly as packets update it.
			FishBowl.FishBowl bowl = FishBowlService.Instance.GetFishBowl(0);
			server.Send(new SM_FISHBOWL_TEMPLATES { templates = new[] { BowlTemplate() } });
			// 3600 seconds of locked time shows on the slot as 1h.
			server.Send(new SM_FISHBOWL_SLOT { slotId = 0, state = FishBowlSlotState.LOCKED, item = BowlTemplate(), stateChangeTimeLeftSec = 3600 });
			Assert.True(game.RunUntil(() => bowl.State == FishBowlSlotState.LOCKED), "no locked bowl");
			FishBowlSlotView slot = SlotView(0);
			Assert.True(slot.locked.activeSelf);
			Assert.Equal("1h", slot.lockedTimeText.text);
			int unlocks = server.ReceivedPackets<CM_UNLOCK_FISHBOWL_SLOT>().Length;

			// Tapping a locked slot opens the bowl popup, whose start button asks the server to
			// begin unlocking slot 0.
			Click(slot.slotButton);
			FishBowlPopupView popup = BowlPopup();
			Click(popup.StartUnlockButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_UNLOCK_FISHBOWL_SLOT>().Length > unlocks), "no CM_UNLOCK_FISHBOWL_SLOT");
			Assert.Equal(0, server.ReceivedPackets<CM_UNLOCK_FISHBOWL_SLOT>().Last().slotId);
			Click(popup.ClosePopup);

			// Six minutes at 2 shells a minute; under six whole minutes it is free. The bowl clock may tick in the frame
			// the slot arrives, so it starts a second over and the checks wait for the tick to six minutes.
			server.Send(new SM_UNLOCK_FISHBOWL_SLOT { slotId = 0, result = FishBowlUnlockResult.SUCCESS });
			server.Send(new SM_FISHBOWL_SLOT { slotId = 0, state = FishBowlSlotState.UNLOCKING, item = BowlTemplate(), stateChangeTimeLeftSec = 361 });
			Assert.True(game.RunUntil(() => bowl.State == FishBowlSlotState.UNLOCKING && bowl.TimeLeftUntilUnlockInSec == 360), "not unlocking");
			Assert.True(slot.opening.activeSelf);
			// 360 seconds is 6 whole minutes at 2 shells a minute, 12 shells, which is above the 5
			// free minutes.
			Assert.Equal("12<sprite=1>", slot.openWithDiamondText.text);
			Assert.False(bowl.IsFreeToOpen);

			Assert.True(game.RunUntil(() => bowl.TimeLeftUntilUnlockInSec == 359, 3), "no countdown");
			// 359 seconds is 5 minutes 59 seconds: 5 whole minutes, within the free 5, so the
			// price drops to 0 and the bowl is free to open.
			Assert.True(bowl.IsFreeToOpen);
			Assert.Equal("5mins 59s", slot.lockedTimeText.text);
			Assert.Equal("0<sprite=1>", slot.openWithDiamondText.text);

			// With no shells at all, the open-now tap still sends CM_FORCED_OPEN_FISHBOWL_SLOT,
			// because the price is 0.
			SetShells(0);
			int opens = server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length;
			Click(slot.slotButton);
			Click(BowlPopup().OpenNowButton);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length > opens), "no CM_FORCED_OPEN_FISHBOWL_SLOT");
			Assert.Equal(0, server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Last().slotId);

			server.Send(new SM_OPEN_FISHBOWL_SLOT
			{
				slotId = 0, fishbowlTemplateId = BOWL_TEMPLATE, result = FishBowlOpenResult.SUCCESS,
				rewards = new[]
				{
					new FishBowlOpenReward { type = FishBowlRewardType.GOLD, value = 150 },
					new FishBowlOpenReward { type = FishBowlRewardType.COMMON_FISH_FEEDING, value = 5, extraValue = 1 }
				}
			});
			// The slot empties after opening, and the reward popup lists the two rewards of the
			// open result in order, gold first.
			server.Send(new SM_FISHBOWL_SLOT { slotId = 0, state = FishBowlSlotState.EMPTY, item = BowlTemplate() });
			Assert.True(game.RunUntil(() => PopupController<FishBowlRewardPopupController>.Instance.isVisible), "no reward popup");
			RewardView[] rewards = PopupController<FishBowlRewardPopupController>.Instance.GetComponent<FishBowlRewardPopupView>()
				.rewardGridView.grid.GetComponentsInChildren<RewardView>(false);
			Assert.Equal(2, rewards.Length);
			Assert.Equal("+150", rewards[0].currencyAmountText.text);
			// The collection already holds the fed points (20, in the 10 to 30 rank).
			Assert.Equal("10/20", rewards[1].fishProgressBarText.text);
			PopupController<FishBowlRewardPopupController>.Instance.Hide();
		}

		[Fact]
		public void OpenNowCostsShellsAndIsRefusedWhenTooFew()
		{
			FishBowl.FishBowl bowl = FishBowlService.Instance.GetFishBowl(1);
			server.Send(new SM_FISHBOWL_SLOT { slotId = 1, state = FishBowlSlotState.UNLOCKING, item = BowlTemplate(), stateChangeTimeLeftSec = 3600 });
			// 119 shells is one short of the 120 price, so the first open-now tap is refused.
			SetShells(119);
			Assert.True(game.RunUntil(() => bowl.State == FishBowlSlotState.UNLOCKING), "not unlocking");
			// An hour at 2 shells a minute.
			Assert.Equal("120<sprite=1>", SlotView(1).openWithDiamondText.text);
			int opens = server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length;

			Click(SlotView(1).slotButton);
			Click(BowlPopup().OpenNowButton);

			// A refusal shows the not-enough popup at once and sends nothing, which is confirmed
			// after 0.3 seconds of frames.
			Assert.True(PopupController<NotEnoughCurrencyPopupController>.Instance.isPopupShown, "no not-enough popup");
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(opens, server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length);
			PopupController<NotEnoughCurrencyPopupController>.Instance.Hide();

			SetShells(120);
			Click(SlotView(1).slotButton);
			Click(BowlPopup().OpenNowButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length > opens), "no CM_FORCED_OPEN_FISHBOWL_SLOT");
			CM_FORCED_OPEN_FISHBOWL_SLOT open = server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Last();
			Assert.Equal(1, open.slotId);
			// The packet carries the client's remaining seconds, which may have ticked down from
			// 3600 by now, so a range is checked.
			Assert.InRange(open.timeLeftSec, 3590, 3600);
			Assert.False(open.byVideo);
		}

		[Fact]
		public void UnlockedBowlOpensOnTap()
		{
			FishBowl.FishBowl bowl = FishBowlService.Instance.GetFishBowl(2);
			// A timer of 0 makes the unlocking bowl count as unlocked, and the slot shows its
			// unlocked state.
			server.Send(new SM_FISHBOWL_SLOT { slotId = 2, state = FishBowlSlotState.UNLOCKING, item = BowlTemplate(), stateChangeTimeLeftSec = 0 });
			Assert.True(game.RunUntil(() => bowl.Unlocked), "not unlocked");
			Assert.True(SlotView(2).unlocked.activeSelf);
			int opens = server.ReceivedPackets<CM_OPEN_FISHBOWL_SLOT>().Length;

			// An unlocked bowl opens straight away: the tap sends CM_OPEN_FISHBOWL_SLOT and no
			// bowl popup appears.
			Click(SlotView(2).slotButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_OPEN_FISHBOWL_SLOT>().Length > opens), "no CM_OPEN_FISHBOWL_SLOT");
			Assert.Equal(2, server.ReceivedPackets<CM_OPEN_FISHBOWL_SLOT>().Last().slotId);
			Assert.False(PopupController<FishBowlPopupController>.Instance.isPopupShown);
		}

		#endregion

		#region Daily reward

		[Fact]
		public void DailyRewardInfoMakesItClaimableAndItIsClaimedOnceUntilTheServerAnswers()
		{
			// Seven days of gold, 100 to 700. Claim day 2 shows 300, the third template, so the
			// day counts from zero. The reset time is five hours ahead of now.
			server.Send(new SM_DAILY_REWARD_INFO
			{
				loginDays = 2, mayClaimDay = 2, resetTimestampUtc = DateTimeOffset.UtcNow.AddHours(5).ToUnixTimeMilliseconds(),
				rewards = Enumerable.Range(1, 7).Select(day => Template(FishBowlRewardType.GOLD, (short)(day * 100))).ToArray()
			});
			Assert.True(game.RunUntil(() => DailyRewardService.Instance.MayClaimDay == 2), "no daily reward info");
			int claims = server.ReceivedPackets<CM_CLAIM_DAILY_REWARD>().Length;

			DailyRewardView view = OpenDailyReward();
			Assert.Equal("Claim_Now", view.ClaimText.text);
			Assert.Equal("300", view.GoldView.ValueText.text);
			// The claim tap sends one CM_CLAIM_DAILY_REWARD and closes the popup at once, before
			// any answer comes.
			Click(view.ClaimButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CLAIM_DAILY_REWARD>().Length == claims + 1), "no CM_CLAIM_DAILY_REWARD");
			Assert.False(PopupController<DailyRewardPopupController>.Instance.isPopupShown);

			// The server's answer closes the popup (here shown again) and nothing is left to claim.
			view = OpenDailyReward();
			server.Send(new SM_CLAIM_DAILY_REWARD { result = DailyRewardClaimResult.SUCCESS });
			Assert.True(game.RunUntil(() => !PopupController<DailyRewardPopupController>.Instance.isPopupShown), "popup not closed");
			Assert.Equal(-1, DailyRewardService.Instance.MayClaimDay);

			view = OpenDailyReward();
			// With nothing to claim, the button reads OK and tapping it sends no second claim,
			// checked after half a second of frames.
			Assert.Equal("Button_Ok", view.ClaimText.text);
			Click(view.ClaimButton);
			game.RunUntil(() => false, 0.5f);
			Assert.Equal(claims + 1, server.ReceivedPackets<CM_CLAIM_DAILY_REWARD>().Length);
		}

		#endregion

		#region Offline reward

		[Fact]
		public void OfflineRewardShowsThePopupAndClaimSendsItsId()
		{
			int claims = server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Length;

			// The reward template is shown as its type and amount, GOLD x300, under a title keyed
			// by the reward type.
			server.Send(new SM_OFFLINE_REWARD { id = 42, rewardType = OfflineRewardType.GIFT, args = new string[0], reward = Template(FishBowlRewardType.GOLD, 300) });

			Assert.True(game.RunUntil(() => PopupController<OfflineRewardPopupController>.Instance.isVisible), "no offline reward popup");
			var view = PopupController<OfflineRewardPopupController>.Instance.GetComponent<OfflineRewardPopupView>();
			Assert.Equal("OfflineReward_GIFT", view.titleText.text);
			Assert.Equal("GOLD x300", view.rewardText.text);

			// The same reward again while it is on screen is not queued a second time.
			server.Send(new SM_OFFLINE_REWARD { id = 42, rewardType = OfflineRewardType.GIFT, args = new string[0], reward = Template(FishBowlRewardType.GOLD, 300) });
			game.RunUntil(() => false, 0.3f);
			// One claim tap sends id 42. The popup then stays closed, which shows the repeated
			// reward was not queued behind it.
			Click(view.claimButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Length > claims), "no CM_CLAIM_OFFLINE_REWARD");
			Assert.Equal(42, server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Last().id);
			game.RunUntil(() => false, 0.3f);
			Assert.False(PopupController<OfflineRewardPopupController>.Instance.isPopupShown);
			Assert.Equal(claims + 1, server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Length);
		}

		[Fact]
		public void TwoOfflineRewardsAreShownInTurnAndBothClaimed()
		{
			int claims = server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Length;
			var popup = PopupController<OfflineRewardPopupController>.Instance;
			// Two rewards back to back: the popup shows them one at a time in arrival order, and
			// each is claimed before the next appears.
			server.Send(new SM_OFFLINE_REWARD { id = 77, rewardType = OfflineRewardType.GIFT, args = new string[0], reward = Template(FishBowlRewardType.GOLD, 100) });
			server.Send(new SM_OFFLINE_REWARD { id = 78, rewardType = OfflineRewardType.GIFT, args = new string[0], reward = Template(FishBowlRewardType.GOLD, 200) });
			var view = popup.GetComponent<OfflineRewardPopupView>();

			foreach (string reward in new[] { "GOLD x100", "GOLD x200" })
			{
				Assert.True(game.RunUntil(() => popup.isVisible && view.rewardText.text == reward), "not shown: " + reward);
				Click(view.claimButton);
			}

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Length == claims + 2), "not both claimed");
			// Claims go out in the same order, ids 77 then 78, and no popup is left shown.
			Assert.Equal(new long[] { 77, 78 }, server.ReceivedPackets<CM_CLAIM_OFFLINE_REWARD>().Skip(claims).Select(p => p.id));
			Assert.False(popup.isPopupShown);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Template id of the bowl built by BowlTemplate, also sent back in the open result.
		/// </summary>
		const short BOWL_TEMPLATE = 7;

		/// <summary>
		/// The fish page from the lobby, centred on the selected fish.
		/// </summary>
		FishCollectionView OpenFishPage()
		{
			// Changing the page shows the view. The wait needs the carousel's centre card on the
			// selected fish, so callers get a settled page.
			LobbyController.Instance.ChangePageFromOutside(PageType.FISHES);
			FishCollectionView page = UnityEngine.Object.FindObjectOfType<FishCollectionView>();
			Assert.True(game.RunUntil(() => page.FishSetScrollview.CenterFishSetView != null
				&& page.FishSetScrollview.CenterItemId == FishCollectionService.Instance.SelectedFishSet.FishId), "fish page not shown");
			return page;
		}

		/// <summary>
		/// Drags the carousel to the left by the given number of cards and lets it settle.
		/// </summary>
		void Swipe(FishCollectionView page, int cards)
		{
			FishSetScrollview carousel = page.FishSetScrollview;
			// The card index wraps around the fish count: with three fish, two cards from index 0
			// lands on 2, and one card from 2 lands back on 0.
			int target = (FishCollectionService.Instance.GetCollectedFish(carousel.CenterItemId).FishIndex + cards) % FishCollectionService.Instance.GetMaxFishCount();
			float width = (carousel.transform as RectTransform).rect.width;
			var down = new PointerEventData(null) { position = new Vector2(500, 0) };
			carousel.OnBeginDrag(down);
			// A single drag event moves left by an amount scaled from the card count and the
			// carousel width; the begin and end events share one pointer event.
			carousel.OnDrag(new PointerEventData(null) { position = new Vector2(500, 0), delta = new Vector2(-cards * width * 360f / 14f / 180f, 0) });
			carousel.OnEndDrag(down);
			// Settled means the centre card is the target fish and sits within one unit of the
			// middle.
			Assert.True(game.RunUntil(() => FishCollectionService.Instance.GetCollectedFish(carousel.CenterItemId).FishIndex == target
				&& Mathf.Abs(carousel.CenterFishSetView.transform.localPosition.x) < 1f), "carousel did not settle on the fish");
		}

		static FishBowlTemplate BowlTemplate()
		{
			// A rare bowl that takes an hour to unlock and gives gold 100 to 200 and common
			// feeding 5 to 10; each call builds a new object.
			return new FishBowlTemplate
			{
				templateId = BOWL_TEMPLATE, rarity = FishBowlRarity.RARE, totalUnlockTimeSec = 3600,
				rewards = new[]
				{
					new FishBowlReward { type = FishBowlRewardType.GOLD, min = 100, max = 200 },
					new FishBowlReward { type = FishBowlRewardType.COMMON_FISH_FEEDING, min = 5, max = 10 }
				}
			};
		}

		void SetShells(int shells)
		{
			// The premium currency (shells) is set by the server's packet, then the test waits
			// until the player data shows the new amount.
			server.Send(new SM_PREMIUM_CURRENCY_UPDATED { premiumCurrency = shells });
			Assert.True(game.RunUntil(() => EatMe.Scripts.GameData.GameDataContainer.PlayerData.PremiumCurrency == shells), "shells not updated");
		}

		/// <summary>
		/// Product id used in the purchase configuration and again to check that no premium
		/// purchase of the skin was sent.
		/// </summary>
		const string SKIN_PRODUCT = "com.test.skin.piranha.2";

		/// <summary>
		/// The selected fish's card opens its details, on the customize page.
		/// </summary>
		FishSetDetailsCustomizeView OpenCustomizePage()
		{
			// Tapping the centre card opens the details popup. The wait needs all FishSet.MAX_SKIN
			// skin icons active before the view is returned.
			Click(OpenFishPage().FishSetScrollview.CenterFishSetView.fishSetButton);
			Assert.True(PopupController<FishSetDetailsPopupController>.Instance.isVisible, "no details popup");
			FishSetDetailsPopupView details = PopupController<FishSetDetailsPopupController>.Instance.GetComponent<FishSetDetailsPopupView>();
			Click(details.customizeBtn.button);
			Assert.True(game.RunUntil(() => SkinIcons(details.customizeView).Length == FishSet.MAX_SKIN), "skins not listed");
			return details.customizeView;
		}

		void SendPlayerInfo(long clanId)
		{
			// Sent as raw JSON text with the clan id spliced in; the wait only checks that the
			// clan id reached the player data.
			server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":7,\"playerName\":\"Nemo\",\"chips\":10,\"premiumCurrency\":2,\"playerStats\":{},\"clanId\":" + clanId + "}");
			Assert.True(game.RunUntil(() => EatMe.Scripts.GameData.GameDataContainer.PlayerData.clanId == clanId), "no player info");
		}

		/// <summary>
		/// The lobby tutorial's step on screen whose bubble says the text.
		/// </summary>
		LobbyTutorialActionView TutorialStep(string text)
		{
			LobbyTutorialActionView step = null;
			// Steps can appear over several frames, so the search repeats each frame until an
			// active step with exactly this bubble text is found.
			Assert.True(game.RunUntil(() => (step = UnityEngine.Object.FindObjectsOfType<LobbyTutorialActionView>()
				.FirstOrDefault(view => view.gameObject.activeInHierarchy && view.bubble.msgText.text == text)) != null), "no tutorial step " + text);
			return step;
		}

		static FishSkinIconView[] SkinIcons(FishSetDetailsCustomizeView customize)
		{
			// Only active icons are returned (includeInactive false), so hidden grid entries are
			// not counted.
			return customize.skinGridView.grid.GetComponentsInChildren<FishSkinIconView>(false);
		}

		static FeedFoodItemView[] FoodSlots(FishSetDetailsFeedView feed)
		{
			// Only active food slots are returned, so the count matches the items listed on
			// screen.
			return feed.itemGridView.grid.GetComponentsInChildren<FeedFoodItemView>(false);
		}

		static FishBowlSlotView SlotView(int slotId)
		{
			// Slot views sit under the start page's placeholders, indexed by slot id.
			return UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>().FishBowlSlotViewPlaceholders[slotId]
				.GetComponentInChildren<FishBowlSlotView>();
		}

		FishBowlPopupView BowlPopup()
		{
			// Waits for the bowl popup to be visible before handing back its view.
			Assert.True(game.RunUntil(() => PopupController<FishBowlPopupController>.Instance.isVisible), "no fish bowl popup");
			return PopupController<FishBowlPopupController>.Instance.GetComponent<FishBowlPopupView>();
		}

		/// <summary>
		/// A common fish with five ranks (0, 10, 30, 60 and 100 points), one evolution; negative points: not owned.
		/// </summary>
		static SM_FISH_INFO Fish(sbyte fishId, int rankPoints, sbyte rank = 0)
		{
			// maxLevel grows by 5 per rank, from 5 to 25. The level table has 25 entries of 10 ×
			// level experience. Every rarity's top rank is 4.
			return new SM_FISH_INFO
			{
				fishId = fishId, rarity = Rarity.COMMON, rankPoints = rankPoints, fishLvl = 1, rank = rank,
				maxRankByRarity = new sbyte[] { 4, 4, 4, 4, 4 },
				rankInfos = new[] { 0, 10, 30, 60, 100 }.Select((cost, i) => new FishRankTemplatePacket
				{
					pointsCost = cost, maxLevel = (sbyte)(5 * (i + 1)), bonuses = new FishRankBonus[0]
				}).ToArray(),
				lvlExpTable = Enumerable.Range(1, 25).Select(level => level * 10).ToArray(),
				evoSkills = new[] { new SM_SKILL_INFO { name = "", description = "" } },
				evosData = new[] { new EvolutionDataPacket { skill = new SM_SKILL_INFO { name = "", description = "" } } }
			};
		}

		/// <summary>
		/// The start page's daily reward button (unlocked by the games played) opens the popup.
		/// </summary>
		DailyRewardView OpenDailyReward()
		{
			// 100 games played unlock the button; switching to the leaderboard and back re-enters
			// the start page after the count is set.
			PlayerGameDataService.Instance.SetGamePlayedCount(100);
			LobbyController.Instance.ChangePageFromOutside(PageType.LEADERBOARD);
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			Click(UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>().DailyRewardButton.rewardButton);
			Assert.True(game.RunUntil(() => PopupController<DailyRewardPopupController>.Instance.isVisible), "no daily reward popup");
			return PopupController<DailyRewardPopupController>.Instance.GetComponent<DailyRewardView>();
		}

		static FishBowlTemplate Template(FishBowlRewardType type, short amount)
		{
			// A one-reward template with min equal to max, so the amount shown is fixed; its
			// template id is 1, not BOWL_TEMPLATE.
			return new FishBowlTemplate
			{
				templateId = 1, rarity = FishBowlRarity.COMMON, totalUnlockTimeSec = 60,
				rewards = new[] { new FishBowlReward { type = type, min = amount, max = amount } }
			};
		}

		#endregion
	}
}

/*
 * Opens the lobby's shop page after pushing a catalogue to the client, taps its rows and popups
 * with the fixture's Click, and checks which purchase packets reach the server. Every test starts
 * with OpenShop, which sends the fishbowl template, the product list, the daily sales and both
 * currencies. It then waits until the currencies show, switches to the shop and waits for its
 * rows. Rows, Row and Views read the shown item views from a section's grid, and PriceOf picks the
 * price label for each item view type. The constructor waits for the lobby, and Dispose returns to
 * the battle page so the next test starts from the same page.
 */
using System;
using System.Linq;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Scripts.GameData;
using EatMe.Popup;
using EatMe.Shop;
using EatMe.UI.Lobby_2_0;
using GameServer;
using StoreBilling;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The shop jobs through the game's own code as the lobby joins it, against the game server stand-in on
	/// loopback: the page lists the catalogue and the daily deals, a daily deal and a chest for shells are bought,
	/// real money goes through the store stand-in (which never pays) and the server's verification, and the
	/// not-enough popup leads to the shop. Every test sends the catalogue and the currencies it needs first.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class ShopTests : IDisposable
	{
		/// <summary>
		/// Product ids shared by OpenShop's catalogue and the tests' row lookups. TANK_TEMPLATE
		/// ties both chest products to the template OpenShop sends.
		/// </summary>
		const string DAILY_DEAL = "com.test.daily.tank";
		const string TANK_FOR_SHELLS = "com.test.tank.shells";
		const string SHELLS_FOR_MONEY = "com.test.shells100";
		const string COINS_FOR_MONEY = "com.test.coins1000";
		const short TANK_TEMPLATE = 5;

		readonly GameFixture game;
		readonly GameServerStandIn server;

		public ShopTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			// Runs before each test, since xUnit builds a new instance for every test.
			Assert.True(game.RunUntil(() => game.InLobby), "not in the lobby");
		}

		public void Dispose()
		{
			// Runs after each test; popups a test opens are closed by the test itself.
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		[Fact]
		public void ShopPageListsTheCatalogueAndTheDailyDeals()
		{
			ShopView shop = OpenShop(coins: 1000, shells: 80);

			// Each row reads "productId price". Prices in game currency carry a sprite tag after
			// the number, while store products show "$" with their priceToDisplay value.
			Assert.Equal(new[] { DAILY_DEAL + " 300<sprite=0>" }, Rows(shop.dailyItemsView));
			Assert.Equal(new[] { TANK_FOR_SHELLS + " 50<sprite=1>" }, Rows(shop.fishTankItemsView));
			Assert.Equal(new[] { SHELLS_FOR_MONEY + " $4.99" }, Rows(shop.shellsItemsView));
			Assert.Equal(new[] { COINS_FOR_MONEY + " $1.99" }, Rows(shop.coinsItemsView));
		}

		[Fact]
		public void AffordableDailyDealIsBoughtAndMarkedBought()
		{
			ShopView shop = OpenShop(coins: 1000, shells: 80);
			// Found by product id; Single fails the test if the row is missing or shown twice.
			LobbyShopItemView deal = Row<LobbyShopItemView>(shop.dailyItemsView, DAILY_DEAL);
			int sent = server.ReceivedPackets<CM_DAILY_PURCHASE>().Length;

			Click(deal.button);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_DAILY_PURCHASE>().Length > sent), "no CM_DAILY_PURCHASE");
			Assert.Equal(DAILY_DEAL, server.ReceivedPackets<CM_DAILY_PURCHASE>().Last().productId);
			// Sending the request doesn't mark the deal: it stays unbought until the server's
			// result arrives.
			Assert.False(deal.IsItemAlreadyBought);

			// The server's SUCCESS marks the row; the check below looks the row up afresh each
			// time rather than reusing deal.
			server.Send(new SM_PURCHASE_RESULT { productId = DAILY_DEAL, transactionId = "", result = PurchaseResult.SUCCESS });

			Assert.True(game.RunUntil(() => Row<LobbyShopItemView>(shop.dailyItemsView, DAILY_DEAL).IsItemAlreadyBought), "deal not marked bought");
			// A bought row shows ALREADY_BOUGHT in place of its price.
			Assert.Equal("ALREADY_BOUGHT", Row<LobbyShopItemView>(shop.dailyItemsView, DAILY_DEAL).priceText.text);
		}

		[Fact]
		public void ChestForShellsIsConfirmedThenBought()
		{
			ShopView shop = OpenShop(coins: 1000, shells: 80);
			int sent = server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length;

			// 80 shells cover the 50-shell price, so the tap only asks for confirmation and
			// nothing is sent yet.
			Click(Row<ShopFishTankItemView>(shop.fishTankItemsView, TANK_FOR_SHELLS).buyButton);

			Assert.True(PopupController<BuyShopItemPopupController>.Instance.isPopupShown, "no confirm popup");
			Assert.Equal(sent, server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length);
			// The back button closes the confirm; opened again, one tap buys once.
			ServiceBackButton.Instance.gameObject.SendMessage("OnBackButtonClicked");
			Assert.False(PopupController<BuyShopItemPopupController>.Instance.isPopupShown);
			Click(Row<ShopFishTankItemView>(shop.fishTankItemsView, TANK_FOR_SHELLS).buyButton);

			Click(UnityEngine.Object.FindObjectOfType<BuyShopItemPopupView>().OpenNowButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length > sent), "no CM_PREMIUM_PURCHASE");
			// Runs frames for 0.3 with a condition that never holds, so any duplicate send has
			// time to arrive before the exact count is checked.
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(sent + 1, server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length);
			Assert.Equal(TANK_FOR_SHELLS, server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Last().productId);
		}

		[Fact]
		public void ChestWithTooFewShellsOpensTheShellPurchaseInstead()
		{
			// 49 shells is one short of the 50-shell price.
			ShopView shop = OpenShop(coins: 1000, shells: 49);
			int sent = server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length;

			Click(Row<ShopFishTankItemView>(shop.fishTankItemsView, TANK_FOR_SHELLS).buyButton);

			Assert.True(PopupController<ShellPurchasePopupController>.Instance.isPopupShown, "no shell purchase popup");
			Assert.False(PopupController<BuyShopItemPopupController>.Instance.isPopupShown);
			// Ten frames give an unwanted purchase packet time to reach the server before the
			// count is checked.
			RunFrames(10);
			Assert.Equal(sent, server.ReceivedPackets<CM_PREMIUM_PURCHASE>().Length);
			// Hidden here because Dispose only changes the page.
			PopupController<ShellPurchasePopupController>.Instance.Hide();
		}

		[Fact]
		public void RealMoneyIsNotPaidAndOnlyAVerifiedStorePurchaseSucceeds()
		{
			ShopView shop = OpenShop(coins: 1000, shells: 80);
			// Baseline of verification requests already sent by earlier tests.
			int verifications = server.ReceivedPackets<CM_GOOGLE_APP_PURCHASE>().Length;
			int successes = 0;
			Action<string> onSuccess = id => successes++;
			StorePurchase refused = null;
			// Removed in finally so later purchases don't count into this closure.
			ServiceIAP.Instance.OnSuccessfulPurchaseEvent += onSuccess;
			try
			{
				// The store stand-in answers "not paid": nothing is sent and nothing is granted.
				Click(Row<ShopPackageItemView>(shop.coinsItemsView, COINS_FOR_MONEY).buyButton);
				Assert.True(PopupController<BuyCurrencyPopupController>.Instance.isPopupShown, "no buy popup");
				// After the popup's buy, ten frames pass with no verification packet and no
				// success, because the store reported nothing.
				Click(UnityEngine.Object.FindObjectOfType<BuyCurrencyPopupView>().BuyButton);
				RunFrames(10);
				Assert.Equal(verifications, server.ReceivedPackets<CM_GOOGLE_APP_PURCHASE>().Length);
				Assert.Equal(0, successes);

				// A purchase the store reports goes to the server; a refusal grants nothing.
				refused = Store.ReportPurchase(COINS_FOR_MONEY);
				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_GOOGLE_APP_PURCHASE>().Length == verifications + 1), "no CM_GOOGLE_APP_PURCHASE");
				Assert.Contains(COINS_FOR_MONEY, server.ReceivedPackets<CM_GOOGLE_APP_PURCHASE>().Last().signedData);
				// An INVALID result must leave the success count at zero and the generic popup
				// closed.
				server.Send(new SM_PURCHASE_RESULT { productId = COINS_FOR_MONEY, transactionId = "", result = PurchaseResult.INVALID });
				RunFrames(10);
				Assert.Equal(0, successes);
				Assert.False(PopupController<GenericPopupController>.Instance.isPopupShown);

				// Only the server's SUCCESS raises the success path (the coins message).
				StorePurchase verified = Store.ReportPurchase(COINS_FOR_MONEY);
				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_GOOGLE_APP_PURCHASE>().Length == verifications + 2), "no second CM_GOOGLE_APP_PURCHASE");
				server.Send(new SM_PURCHASE_RESULT { productId = COINS_FOR_MONEY, transactionId = "", result = PurchaseResult.SUCCESS });
				Assert.True(game.RunUntil(() => successes == 1), "no successful purchase");
				Assert.True(PopupController<GenericPopupController>.Instance.isPopupShown, "no purchase success message");
				Assert.Equal("IAP_PurchaseCurrencySuccessTitle", PopupController<GenericPopupController>.Instance.GetComponent<GenericPopupView>().titleText.text);
				// After SUCCESS the purchase no longer appears in the store's list, so it was
				// consumed.
				Assert.DoesNotContain(verified, Store.QueryPurchases());
			}
			finally
			{
				ServiceIAP.Instance.OnSuccessfulPurchaseEvent -= onSuccess;
				PopupController<GenericPopupController>.Instance.Hide();
				// The refused purchase stays owned at the store (a restore would send it again); the test uses it up.
				if (refused != null)
					Store.Consume(refused.PurchaseToken, null);
			}
		}

		[Fact]
		public void NotEnoughCoinsLeadsToTheShopOnTheCoins()
		{
			// 100 coins is below the 300-coin daily deal.
			ShopView shop = OpenShop(coins: 100, shells: 80);
			int sent = server.ReceivedPackets<CM_DAILY_PURCHASE>().Length;

			Click(Row<LobbyShopItemView>(shop.dailyItemsView, DAILY_DEAL).button);

			NotEnoughCurrencyPopupController notEnough = PopupController<NotEnoughCurrencyPopupController>.Instance;
			Assert.True(notEnough.isPopupShown, "no not-enough popup");
			RunFrames(10);
			Assert.Equal(sent, server.ReceivedPackets<CM_DAILY_PURCHASE>().Length);

			// The page is switched away first, so the popup's shop button has to bring the shop
			// page back itself.
			Singleton<LobbyService>.Instance.ShowPage(PageType.BATTLE);
			Click(notEnough.ButtonShop);
			RunFrames(10);

			Assert.False(notEnough.isPopupShown);
			Assert.Equal(PageType.SHOP, Singleton<LobbyController>.Instance.currentPage);
			// Only the coins tab may show its active sprite; every other tab must show something
			// else.
			ShopCateoryButton coinsTab = shop.categoryPanel.categoryButtons.Single(tab => tab.categoryType == ShopCategoryType.COINS);
			Assert.Same(coinsTab.activeTab, coinsTab.background.sprite);
			Assert.All(shop.categoryPanel.categoryButtons.Where(tab => tab != coinsTab), tab => Assert.NotSame(tab.activeTab, tab.background.sprite));
		}

		#region Helpers

		/// <summary>
		/// The server sends the player's currencies, the catalogue, the bowl template and the daily deals; the lobby
		/// then shows the shop page.
		/// </summary>
		ShopView OpenShop(long coins, int shells)
		{
			// The currencies come last: once both show, every packet before them has been handled.
			GameDataContainer.PlayerData.coin = -1;
			// Both currencies start at -1 so the wait below holds only after the new packets, even
			// when the requested amounts match the current ones.
			GameDataContainer.PlayerData.PremiumCurrency = -1;
			// Sent before the catalogue, whose chest products name TANK_TEMPLATE in
			// productExtraVal.
			server.Send(new SM_FISHBOWL_TEMPLATES { templates = new[] { new FishBowlTemplate
			{
				templateId = TANK_TEMPLATE, rarity = FishBowlRarity.GIANT_TANK, totalUnlockTimeSec = 60,
				rewards = new[] { new FishBowlReward { type = FishBowlRewardType.GOLD, min = 100, max = 200 } }
			} } });
			server.Send(new SM_PURCHASES_CONFIGURATION { purchaseConfiguration = new[]
			{
				Product(DAILY_DEAL, ProductType.CHEST, MarketType.DAILY_CHIPS_STORE, 300, 1, TANK_TEMPLATE),
				Product(TANK_FOR_SHELLS, ProductType.CHEST, MarketType.PREMIUM_CURRENCY_STORE, 50, 1, TANK_TEMPLATE),
				Product(SHELLS_FOR_MONEY, ProductType.PREMIUM_CURRENCY, MarketType.GOOGLE_APP_STORE, 4.99f, 100, 0),
				Product(COINS_FOR_MONEY, ProductType.CHIPS, MarketType.GOOGLE_APP_STORE, 1.99f, 1000, 0)
			} });
			// The daily list holds only DAILY_DEAL, not yet bought, with its reset an hour away.
			server.Send(new SM_DAILY_SALES
			{
				dailySales = new[] { new DailySaleData { productId = DAILY_DEAL, alreadyBought = false } },
				resetTimestampSecUtc = (int)DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()
			});
			server.Send(new SM_PREMIUM_CURRENCY_UPDATED { premiumCurrency = shells });
			server.Send(new SM_CHIPS_UPDATED { chips = coins });
			// The wait relies on the order of the Send calls above: once both currencies show, the
			// earlier packets have been handled.
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.coin == coins && GameDataContainer.PlayerData.PremiumCurrency == shells), "packets not handled");

			Singleton<LobbyService>.Instance.ShowPage(PageType.SHOP);
			ShopView shop = UnityEngine.Object.FindObjectOfType<ShopView>();
			Assert.NotNull(shop);
			// Rows aren't there right after ShowPage, so the test waits until the daily and coins
			// sections each show one.
			Assert.True(game.RunUntil(() => Rows(shop.dailyItemsView).Length == 1 && Rows(shop.coinsItemsView).Length == 1), "shop not filled");
			return shop;
		}

		static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
				PlayerLoop.RunFrame();
		}

		/// <summary>
		/// Fills every field the shop reads. priceToDisplay is the price's ToString, so 4.99f shows
		/// as "4.99" after the "$".
		/// </summary>
		static PurchaseConfigPacketData Product(string id, ProductType type, MarketType market, float price, int count, short extraVal)
		{
			return new PurchaseConfigPacketData
			{
				productId = id, productType = type, marketType = market, priceValue = price, count = count,
				countMod = 1f, productExtraVal = extraVal, name = id, priceToDisplay = price.ToString(), currency = "USD", imageId = 1
			};
		}

		/// <summary>"productId price" of each shown row of a shop section.</summary>
		static string[] Rows(ShopCategoryViewBase section)
		{
			// Covers every item view type in the section, so the expected arrays list exactly what
			// is shown, nothing more.
			return Views<ShopItemViewBase>(section).Select(view => view.ProductId + " " + PriceOf(view)).ToArray();
		}

		static T Row<T>(ShopCategoryViewBase section, string productId) where T : ShopItemViewBase
		{
			return Views<T>(section).Single(view => view.ProductId == productId);
		}

		static T[] Views<T>(ShopCategoryViewBase section) where T : ShopItemViewBase
		{
			// An inactive section counts as empty, and GetComponentsInChildren(false) leaves out
			// inactive rows as well.
			if (!section.gameObject.activeSelf)
				return new T[0];
			return section.gridView.grid.GetComponentsInChildren<T>(false).ToArray();
		}

		static string PriceOf(ShopItemViewBase view)
		{
			if (view is LobbyShopItemView)
				return ((LobbyShopItemView)view).priceText.text;
			if (view is ShopFishTankItemView)
				return ((ShopFishTankItemView)view).priceText.text;
			// Any view not matched above is cast to ShopPackageItemView, and the cast throws for
			// any other type.
			return ((ShopPackageItemView)view).priceText.text;
		}

		#endregion
	}
}

/*
 * Drives the clans lobby page by owning four sub-page controllers (join, main, info, upgrade) and
 * activating exactly one of them at a time. Each sub-controller's view is reparented under this
 * page's view when it loads. Showing the page picks main or join depending on whether the player
 * has a clan. The info and upgrade pages switch the lobby to PageType.NONE, and back requests
 * return the lobby to the clans page. Views are unloaded when the game enters the table state
 * while the page is hidden.
 */
using EatMe.Clans;
using EatMe.GameData;
using EatMe.GameState;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Lobby_2_0;
using EatMe.Util;
using BranoVex.Util;
using Calleza.Enums;
using UnityEngine;

namespace EatMe.Lobby
{
	public class LobbyClansPageController : BasicController<LobbyClansPageView>, ILobbyPageController
	{
		/// <summary>
		/// Names the sub-page OnRequestChangePage last activated; each value maps to one of the
		/// four sub-controllers.
		/// </summary>
		public enum ClanPageType
		{
			JOIN_CLAN_PAGE,
			MAIN_PAGE,
			INFO_PAGE,
			UPGRADE_PAGE,
		}
		
		private ClanMainPageController mainPage;
		private ClanNonAffiliatedController nonAffiliated;
		private ClanInfoController infoPage;
		private ClanUpgradePageController upgradePage;

		private ClanPageType currentPageType;
		
		/// <summary>
		/// Set only by ShowPage. Read by the table-state unload and by the back button.
		/// </summary>
		private bool IsPageShowing;

		/// <summary>
		/// Info and upgrade switch the lobby's page to NONE, which hides this page; while nothing
		/// else was picked they still count as this page showing.
		/// </summary>
		private bool IsSubPageShowing
		{
			get { return Singleton<LobbyController>.Instance.currentPage == PageType.NONE && (currentPageType == ClanPageType.INFO_PAGE || currentPageType == ClanPageType.UPGRADE_PAGE); }
		}

		public Transform ViewTransform { get { return View.GetTransform(); } }
		
		public PageType pageType { get { return PageType.CLANS; } }
		
		/// <summary>
		/// Every sub-controller is created and initialized here, before any view exists, and this
		/// controller subscribes to their load and navigation events. Clan settings are also
		/// requested from the clans service.
		/// </summary>
		public override void Initialize()
		{
			mainPage = new ClanMainPageController();
			mainPage.Initialize();
			mainPage.OnRequestClanInfoEvent += OnRequestClanInfoPage;
			mainPage.OnRequestClanUpgradeEvent += OnRquestClanUpgradePage;
			mainPage.OnViewLoaded += OnViewLoaded;
			
			nonAffiliated = new ClanNonAffiliatedController();
			nonAffiliated.Initialize();
			nonAffiliated.OnViewLoaded += OnViewLoaded;
			
			infoPage = new ClanInfoController();
			infoPage.Initialize();
			infoPage.OnRequestBackEvent += OnRequestMainPage;
			infoPage.OnViewLoaded += OnViewLoaded;

			upgradePage = new ClanUpgradePageController();
			upgradePage.Initialize();
			upgradePage.OnBackClickedEvent += OnRequestMainPage;
			upgradePage.OnViewLoaded += OnViewLoaded;

			Singleton<ClansService>.Instance.RequestSetting();

			MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackButtonClicked;
			Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += OnRequestMainPage;
			Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
		}

		private void OnViewLoaded(BasicView view)
		{
			// Keeps every sub-page's view inside this page's view hierarchy.
			view.SetParent(View.GetTransform());
		}
		
		private void OnGameStateUpdated(Calleza.Enums.GameState state)
		{
			// Entering a game table frees the page's views only when the page is not on screen.
			if (state == Calleza.Enums.GameState.TABLE && !IsPageShowing)
			{
				UnloadView();
			}
		}

		internal override void LoadView()
		{
			base.LoadView();
		}

		internal override void UnloadView()
		{
			// Does nothing once the view is gone. Otherwise each sub-page view is unloaded before
			// the parent view that holds them.
			if (View != null)
			{
				mainPage.UnloadView();
				nonAffiliated.UnloadView();
				infoPage.UnloadView();
				upgradePage.UnloadView();
				
				base.UnloadView();
			}
		}
		
		public void ShowPage(bool flag)
		{
			IsPageShowing = flag;
			SetActive(flag);

			if (flag)
			{
				// Each show re-picks main or join, so a player who joined or left a clan since the
				// last visit lands on the right sub-page.
				OnPlayerInfoUpdated();
			}
			else
			{
				Singleton<ClansService>.Instance.RequestSubscribe();
			}
		}

		private void OnPlayerInfoUpdated()
		{
			OnRequestChangePage(GameDataContainer.PlayerData.HasClan ? ClanPageType.MAIN_PAGE : ClanPageType.JOIN_CLAN_PAGE);
		}
		
		private void OnRequestMainPage()
		{
			// Ignored unless the lobby is showing the clans page or one of its sub-pages. This
			// keeps player-info updates that arrive while another lobby page is open from pulling
			// the lobby back here.
			if (Singleton<LobbyController>.Instance.currentPage == PageType.CLANS || IsSubPageShowing)
			{
				Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.CLANS);
			}
		}

		private void OnRequestClanInfoPage()
		{
			OnRequestChangePage(ClanPageType.INFO_PAGE);
		}
		
		private void OnRquestClanUpgradePage()
		{
			OnRequestChangePage(ClanPageType.UPGRADE_PAGE);
		}
		
		private void OnRequestChangePage(ClanPageType page)
		{
			currentPageType = page;
			
			nonAffiliated.SetActive(page == ClanPageType.JOIN_CLAN_PAGE);
			mainPage.SetActive(page == ClanPageType.MAIN_PAGE);
			infoPage.SetActive(page == ClanPageType.INFO_PAGE);
			upgradePage.SetActive(page == ClanPageType.UPGRADE_PAGE);

			// The lobby is moved off the clans page for these two sub-pages, and IsSubPageShowing
			// depends on the lobby page then being NONE.
			if (page == ClanPageType.INFO_PAGE || page == ClanPageType.UPGRADE_PAGE)
			{
				Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.NONE);
			}
		}

		private void OnAndroidBackButtonClicked()
		{
			if (Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY && (IsPageShowing || IsSubPageShowing))
			{
				// From info or upgrade, the back button returns to the main page; from main or
				// join, it asks to exit.
				if (currentPageType != ClanPageType.MAIN_PAGE && currentPageType != ClanPageType.JOIN_CLAN_PAGE)
				{
					OnRequestMainPage();
				}
				else 
				{
					MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
				}
			}
		}
	}
}

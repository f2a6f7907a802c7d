using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

using BranoVex.Util;

using EatMe.Util;

namespace EatMe.Clans {
	public class ClanUpgradeLevelController : BasicController<ClanUpgradeLevelView> {
		List<ClanDonateItemController> donationItems;

		public ClanUpgradeLevelController () { /* Ctor */ }

		public override void Initialize() {
			donationItems = new List<ClanDonateItemController>();
			
			// Subscriptions
			Singleton<ClansService>.Instance.clanInfo.clanLevelInfo.OnNewDonationItemEntry += OnNewDonationItemEntry;
			Singleton<ClansService>.Instance.clanInfo.clanLevelInfo.OnUpdateLevelInfo += OnUpdateLevelInfo;
			Singleton<ClansService>.Instance.clanInfo.clanLevelInfo.OnClanLevelUpdated += OnClanLevelUpdated;
			Singleton<ClansService>.Instance.OnNextClanLevelInfoReceived += OnNextClanLevelInfoReceived;
		}

		internal override void LoadView () {
			base.LoadView();
		}

		internal override void UnloadView () {
			base.UnloadView();
		}

		void OnNextClanLevelInfoReceived () {
			// This event can arrive while no view is loaded, so the loading overlay is only hidden
			// when one exists.
			if (View != default(ClanUpgradeLevelView))
				View.ShowLoadingView(false);
		}

		void OnNewDonationItemEntry (ClanDonationInfo info) {
			// A removed donation controller is reused for the new entry; a fresh one is created
			// and subscribed only when none is free, so handlers are attached once per controller.
			var donateItem = donationItems.FirstOrDefault(item => item.IsRemoved);

			if (donateItem == null) {
				donateItem = new ClanDonateItemController();
				donateItem.Initialize();
				donateItem.OnRequestDonateItemEvent += OnRequestDonateItem;
				donateItem.OnRequestDonateGoldEvent += OnRequestDonateGold;
				donateItem.OnDonationUpdated += OnUpdateLevelInfo;

				// The view must be loaded here, since a new controller is parented under its
				// donate panel.
				donateItem.SetParent(View.GetDonateItemPanel());				
				donationItems.Add(donateItem);
			}

			donateItem.SetDonationItem(info);
		}

		void OnRequestDonateItem (Int16 itemId) {
			Singleton<ClansService>.Instance.DonateItemForLevel(itemId);
		}

		void OnRequestDonateGold (Int32 gold) {
			Singleton<ClansService>.Instance.DonateGoldForLevel(gold);
		}

		void OnUpdateLevelInfo () {
			if (View != default(ClanUpgradeLevelView))
				View.UpdateLevelInfo(Singleton<ClansService>.Instance.clanInfo.clanLevelInfo);
		}

		void OnClanLevelUpdated (SByte level) {
			if (View != default(ClanUpgradeLevelView))
				View.UpdateClanLevel(level);
		}
	}
}

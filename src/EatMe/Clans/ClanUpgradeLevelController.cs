/*
 * Drives the clan level upgrade screen from ClansService events and keeps a pool of donation item
 * controllers that outlive the view. Initialize must run first: it creates the pool and subscribes
 * to new donation entries, level info updates, level changes and the next level info reply. A new
 * donation entry reuses a removed controller, or else creates one and wires it so its donate
 * requests go to ClansService. Every handler touches the view only while it is loaded, so events
 * that arrive while it is unloaded change nothing on screen.
 */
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

		// The donation rows are kept, out of the view, while it is unloaded, and put back under
		// the donate panel when it loads again.
		internal override void LoadView () {
			base.LoadView();
			donationItems.ForEach(item => item.SetParent(View.GetDonateItemPanel()));
		}

		internal override void UnloadView () {
			donationItems.ForEach(item => item.SetParent(null));
			base.UnloadView();
		}

		void OnNextClanLevelInfoReceived () {
			if (View != default(ClanUpgradeLevelView))
				View.ShowLoadingView(false);
		}

		void OnNewDonationItemEntry (ClanDonationInfo info) {
			// A removed controller is reused as it is; its handlers were hooked up when it was
			// created, so they are not added again.
			var donateItem = donationItems.FirstOrDefault(item => item.IsRemoved);

			if (donateItem == null) {
				donateItem = new ClanDonateItemController();
				donateItem.Initialize();
				donateItem.OnRequestDonateItemEvent += OnRequestDonateItem;
				donateItem.OnRequestDonateGoldEvent += OnRequestDonateGold;
				// A change to any single donation refreshes the whole level info shown in the
				// view.
				donateItem.OnDonationUpdated += OnUpdateLevelInfo;

				// A new controller is parented under the donate panel now if the view is loaded,
				// else when it loads.
				if (View != default(ClanUpgradeLevelView))
					donateItem.SetParent(View.GetDonateItemPanel());
				donationItems.Add(donateItem);
			}

			// The entry's data is applied to both reused and new controllers.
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

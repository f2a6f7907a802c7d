/*
 * Runs the clan info panel with three tabs (event, buffs, quests), each owned by a child
 * controller that is created in Initialize. LoadView subscribes to the view's upgrade and
 * tab-change events, loads each child under the shared tab panel and opens the event tab.
 * Switching tabs updates the toggle buttons and activates only the matching child. Upgrade clicks
 * are passed upward as OnRequestClanUpgradeEvent.
 */
using System;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using Calleza.Enums;

namespace EatMe.Clans
{
    public class ClanMainTabInfoController : BasicController<ClanMainTabInfoView>
    {
        public event Action OnRequestClanUpgradeEvent;

        private ClanMainTabEventController eventController;
        private ClanMainTabBuffsController buffsController;
        private ClanMainTabQuestController questController;

        public ClanMainTabInfoController() { }

        public override void Initialize()
        {
            this.eventController = new ClanMainTabEventController();
            this.eventController.Initialize();

            this.buffsController = new ClanMainTabBuffsController();
            this.buffsController.Initialize();

            this.questController = new ClanMainTabQuestController();
            this.questController.Initialize();
        }

        /// <summary>
        /// The base view must load first, because the event subscriptions and GetTabViewPanel both
        /// use View.
        /// </summary>
        internal override void LoadView()
        {
            base.LoadView();

            this.View.OnUpgradeClickedEvent += OnUpgradeClicked;
            this.View.OnRequestChangeTabPageEvent += OnRequestChangeTabPage;

            this.eventController.LoadView();
            this.eventController.SetParent(this.View.GetTabViewPanel());

            this.buffsController.LoadView();
            this.buffsController.SetParent(this.View.GetTabViewPanel());
            
            this.questController.LoadView();
            this.questController.SetParent(this.View.GetTabViewPanel());

            // Opening the event tab by default makes exactly one child active and one toggle lit
            // after every load.
            OnRequestChangeTabPage(ClanMainTabPage.EVENT);
        }

        internal override void UnloadView()
        {
            // Handlers are removed before the view goes away, so a reloaded view does not receive
            // duplicate subscriptions.
            this.View.OnUpgradeClickedEvent -= OnUpgradeClicked;
            this.View.OnRequestChangeTabPageEvent -= OnRequestChangeTabPage;

            this.eventController.UnloadView();
            this.buffsController.UnloadView();
            this.questController.UnloadView();

            this.View.Unload();
        }

        void OnUpgradeClicked()
        {
            if (this.OnRequestClanUpgradeEvent != null) OnRequestClanUpgradeEvent();
        }

        /// <summary>
        /// Called both from the view's tab clicks and directly from LoadView; children are toggled
        /// even when no view exists.
        /// </summary>
        void OnRequestChangeTabPage(ClanMainTabPage page)
        {
            if (this.View != null)
            {
                this.View.SetTabPage(page);
            }

            this.eventController.SetActive(page == ClanMainTabPage.EVENT);
            this.buffsController.SetActive(page == ClanMainTabPage.BUFFS);
            this.questController.SetActive(page == ClanMainTabPage.QUEST);
        }

        public void SetParent(Transform parent)
        {
            if (this.View != null)
            {
                this.View.SetParent(parent);
            }
        }
    }
}

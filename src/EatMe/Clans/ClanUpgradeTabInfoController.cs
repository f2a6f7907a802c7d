/*
 * Switches between the forge and buffs tabs. It owns both tab controllers, parents their views
 * under the tab panel when its own view loads, and keeps exactly one of them active. Tab button
 * clicks from the view choose the page, and every load starts on the forge tab.
 */
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanUpgradeTabInfoController : BasicController<ClanUpgradeTabInfoView>
    {
        private ClanUpgradeTabForgeController forgeController;
        private ClanUpgradeTabBuffsController buffsController;

        public override void Initialize()
        {
            forgeController = new ClanUpgradeTabForgeController();
            forgeController.Initialize();
            buffsController = new ClanUpgradeTabBuffsController();
            buffsController.Initialize();
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.OnBuffsClickedEvent += OnBuffsClicked;
            View.OnForgeClickedEvent += OnForgeClicked;

            forgeController.LoadView();
            forgeController.SetParent(View.GetTabViewPanel());
            buffsController.LoadView();
            buffsController.SetParent(View.GetTabViewPanel());

            ChangeTabView(TabPage.FORGE);
        }

        internal override void UnloadView()
        {
            View.OnBuffsClickedEvent -= OnBuffsClicked;
            View.OnForgeClickedEvent -= OnForgeClicked;

            forgeController.UnloadView();
            buffsController.UnloadView();

            base.UnloadView();
        }

        void OnBuffsClicked()
        {
            ChangeTabView(TabPage.BUFFS);
        }

        void OnForgeClicked()
        {
            ChangeTabView(TabPage.FORGE);
        }

        /// <summary>
        /// Each child's SetActive gets true only for its own page, so switching activates one child
        /// and deactivates the other before the header toggles are updated.
        /// </summary>
        void ChangeTabView(TabPage page)
        {
            forgeController.SetActive(page == TabPage.FORGE);
            buffsController.SetActive(page == TabPage.BUFFS);

            View.ChangeTabView(page);
        }

        public enum TabPage
        {
            FORGE,
            BUFFS,
        }
    }
}

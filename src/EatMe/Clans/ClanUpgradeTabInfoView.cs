/*
 * Provides the tab header: two toggle buttons whose localized captions are set once in Awake and
 * whose clicks are re-raised as OnForgeClickedEvent and OnBuffsClickedEvent. It also exposes a
 * panel transform under which the controller places the tab contents.
 */
using EatMe.Util;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanUpgradeTabInfoView : BasicView
    {
        public ToggleButton forgeBtn;
        public ToggleButton buffBtn;

        public Text forgeText;
        public Text buffsText;

        public Transform TabViewPanel;

        public event Action OnForgeClickedEvent;
        public event Action OnBuffsClickedEvent;

        private void Awake()
        {
            forgeBtn.OnClickedEvent += OnForgeClicked;
            buffBtn.OnClickedEvent += OnBuffsClicked;

            forgeText.text = GetLocalization("Clan_Progress_Forge");
            buffsText.text = GetLocalization("Clan_Progress_Buff");
        }

        private void OnForgeClicked()
        {
            if (OnForgeClickedEvent != null)
                OnForgeClickedEvent.Invoke();
        }

        private void OnBuffsClicked()
        {
            if (OnBuffsClickedEvent != null)
                OnBuffsClickedEvent.Invoke();
        }


        /// <summary>
        /// Only the button matching the page is toggled on, keeping the header in step with the
        /// active tab controller.
        /// </summary>
        public void ChangeTabView(ClanUpgradeTabInfoController.TabPage page)
        {
            forgeBtn.SetToggleActive(page == ClanUpgradeTabInfoController.TabPage.FORGE);
            buffBtn.SetToggleActive(page == ClanUpgradeTabInfoController.TabPage.BUFFS);
        }

        public Transform GetTabViewPanel() {
            return TabViewPanel;
        }
       
    }
}

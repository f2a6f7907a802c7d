/*
 * Holds the clan info panel's tab toggles, upgrade button and tab container. It turns clicks into
 * tab-change and upgrade events for its controller, and sets the localized labels in Awake. The
 * controller decides which tab opens and calls SetTabPage back to light the chosen toggle.
 */
using System;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans {
    public class ClanMainTabInfoView : BasicView {
        public ToggleButton EventBtn;
        public ToggleButton BuffsBtn;
        public ToggleButton QuestBtn;
        public Button UpgradeBtn;
        public Transform TabViewPanel;
        public Text eventText;
        public Text buffsText;
        public Text questText;
        public Text upgradeText;
        
        public event Action OnUpgradeClickedEvent;
        public event Action<ClanMainTabPage> OnRequestChangeTabPageEvent;

        void Awake() {
            this.EventBtn.OnClickedEvent += this.OnEventClicked;
            this.BuffsBtn.OnClickedEvent += this.OnBuffsClicked;
            this.QuestBtn.OnClickedEvent += this.OnQuestClicked;
            this.UpgradeBtn.onClick.AddListener(this.OnUpgradeClicked);

            this.eventText.text = GetLocalization("Button_Event");
            this.buffsText.text = GetLocalization("Clan_Progress_Buff");
            this.questText.text = GetLocalization("Button_Quest");
            this.upgradeText.text = GetLocalization("Button_Upgrade").ToUpper();
        }

        /// <summary>
        /// Raises a change only when the clicked toggle is not already active, so clicking the open
        /// tab does nothing.
        /// </summary>
        void RequestChangeTabPage(ToggleButton toggle, ClanMainTabPage page) {
            if(!toggle.IsActive) {
                if(this.OnRequestChangeTabPageEvent != null)
                    this.OnRequestChangeTabPageEvent(page);
            }
        }

        private void OnEventClicked(){
            this.RequestChangeTabPage(this.EventBtn, ClanMainTabPage.EVENT);
        }

        private void OnBuffsClicked(){
            this.RequestChangeTabPage(this.BuffsBtn, ClanMainTabPage.BUFFS);
        }

        private void OnQuestClicked(){
            this.RequestChangeTabPage(this.QuestBtn, ClanMainTabPage.QUEST);
        }

        private void OnUpgradeClicked()
        {
            if (this.OnUpgradeClickedEvent != null) OnUpgradeClickedEvent();
        }

        /// <summary>
        /// Falls back to the key itself when the lookup returns null or empty, so a missing
        /// translation shows the key rather than a blank label.
        /// </summary>
        string GetLocalization(string key) {
            string value = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
            return (string.IsNullOrEmpty(value))? key : value;
        }

        /// <summary>
        /// Sets each toggle from one comparison, so exactly one of the three is active for any of
        /// these pages.
        /// </summary>
        public void SetTabPage(ClanMainTabPage page) {
            this.EventBtn.SetToggleActive(page == ClanMainTabPage.EVENT);
            this.BuffsBtn.SetToggleActive(page == ClanMainTabPage.BUFFS);
            this.QuestBtn.SetToggleActive(page == ClanMainTabPage.QUEST);
        }

        public Transform GetTabViewPanel() {
            return this.TabViewPanel;
        }
    }
}

/*
 * Lobby button for daily rewards that stays locked until the player has played enough battles.
 * Awake reads the battle threshold from config and collects the icon, tag and label to tint.
 * UpdateButtonEnable is called with the current battle count and sets the lock image and the tint.
 * A click raises OnDailyRewardButtonClickedEvent when the button is unlocked, and otherwise shows
 * a tooltip with the number of battles still needed.
 */
namespace EatMe.Mission
{
    using EatMe.Config;
    using EatMe.Tutorial;
    using EatMe.UI.Bubble;
    using Calleza.Packets;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Calleza.Enums;

    public class DailyRewardButtonView : MonoBehaviour
    {
        public event Action OnDailyRewardButtonClickedEvent;
        
        public Image icon;
        public Image tag;
        public Image lockImage;
        public Text rewardText;
        public Button rewardButton;
        public BubbleMsgViewData bubbleData;
        private bool IsUnlockedPage;
        private int unlockRemain;
        private int unlockRequire;
        /// <summary>
        /// Filled in Awake, so UpdateButtonEnable must not run before it.
        /// </summary>
        private MaskableGraphic[] mask;

        private void Awake()
        {
            rewardButton.onClick.AddListener(OnDailyRewardButtonClicled);
            rewardText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_DailyReward");
            mask = new MaskableGraphic[] { icon, tag, rewardText };
            this.SetUnlockRequire(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_DAILYREWARD));
        }

        private void OnDailyRewardButtonClicled()
        {
            if (IsUnlockedPage)
            {
                if(OnDailyRewardButtonClickedEvent != null) OnDailyRewardButtonClickedEvent();
            }
            else
            {
                this.ShowTooltip();
            }
        }

        private void ShowTooltip()
        {
            var action = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, LobbyTutorialState.DAILYREWARD_TOOLTIP, null, null, null);
            BranoVex.Util.Singleton<TooltipService>.Instance.ShowTooltip(action, this.unlockRemain);
        }

        private void SetUnlockRequire(int require)
        {
            this.unlockRequire = require;
        }

        public void UpdateButtonEnable(int currentCount)
        {
            // Example: with a threshold of 5 and 3 battles, 2 remain and the button is locked and
            // grey; with 7 battles, remain is -2 and the button is unlocked.
            this.unlockRemain = this.unlockRequire - currentCount;
            this.IsUnlockedPage = currentCount >= this.unlockRequire;

            this.lockImage.gameObject.SetActive(!IsUnlockedPage);
            foreach (var i in this.mask)
            {
                i.color = IsUnlockedPage ? Color.white : Color.gray;
            }
        }
    }
}

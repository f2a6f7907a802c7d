/*
 * Shows the lobby's Facebook connect button, which is locked until the player has played a
 * configured number of battles. The lobby calls UpdateButtonEnable with the current count: while
 * the button is locked, a lock icon is shown, its graphics are grayed, and a click opens a tooltip
 * with the battles still needed. Once the count is reached, a click raises
 * OnFacebookButtonClickedEvent. The button is hidden while Facebook is connected.
 */
using System;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Lobby
{
    public class FacebookButtonView : MonoBehaviour
    {
        public Image icon;
        public Image tag;
        public Image facebook;
        public Image lockImage;

        public Text connectText;
        public Button connectButton;

        public BubbleMsgViewData bubbleData;

        public event Action OnFacebookButtonClickedEvent;
        bool IsUnlockedPage;
        int  unlockRemain;
        int  unlockRequire;

        MaskableGraphic[] mask;
        void Awake()
        {
            connectButton.onClick.AddListener(OnFacebookButtonClicked);
            connectText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Connect");
            // Graphics tinted gray while locked and white when unlocked; lockImage is left out
            // because it is toggled on its own.
            mask = new MaskableGraphic[] { icon, tag, connectText, facebook };
            // The battle count needed to unlock is read from config once, when the view wakes.
            SetUnlockRequire(MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND));
        }

        private void OnFacebookButtonClicked()
        {
            if (IsUnlockedPage)
            {
                if (OnFacebookButtonClickedEvent != null)
                    OnFacebookButtonClickedEvent();
            }
            else ShowTooltip();
        }

        private void ShowTooltip()
        {
            // The tooltip is built here as a lobby tutorial action and given the remaining battle
            // count to show.
            var action = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, LobbyTutorialState.FB_CONNECT_TOOLTIP, null, null, null);
            Singleton<TooltipService>.Instance.ShowTooltip(action, unlockRemain);
        }

        private void SetUnlockRequire(int require)
        {
            unlockRequire = require;
        }



        public void UpdateFacebookButton(bool isFBConnected)
        {
            gameObject.SetActive(!isFBConnected);
        }

        public void UpdateButtonEnable(int currentCount)
        {
            // For example, with 5 battles required and 3 played, 2 remain and the button stays
            // locked and gray; at 5 or more, it unlocks and turns white.
            unlockRemain = unlockRequire - currentCount;
            IsUnlockedPage = currentCount >= unlockRequire;
            lockImage.gameObject.SetActive(!IsUnlockedPage);
            foreach (var item in mask)
            {
                item.color = IsUnlockedPage ? Color.white : Color.gray;
            }
        }

  
    }
}

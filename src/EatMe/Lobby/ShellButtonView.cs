namespace EatMe.Lobby
{
    using Calleza.Packets;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using EatMe.UI.Bubble;
    using EatMe.Tutorial;
    using BranoVex.Util;

    using Calleza.Enums;
    using EatMe.Config;

    public class ShellButtonView : MonoBehaviour
    {
        public event Action OnShellButtonClickedEvent;


        public Image icon;
        public Image tag;
        public Image lockImage;
        public Text freeText;
        public Button freeButton;
        public BubbleMsgViewData bubbleData;
        private bool IsUnlockedPage;
        private int unlockRemain;
        private int unlockRequire;
        private MaskableGraphic[] mask;

        void Awake()
        {
#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return;
            }
#endif
            freeButton.onClick.AddListener(OnShellButtonClicked);
            freeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Free");
            mask = new MaskableGraphic[] { icon, tag, freeText };
            this.SetUnlockRequire(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FREE_SHELL));
        }

        private void OnShellButtonClicked()
        {
            if (IsUnlockedPage)
            {
                if (OnShellButtonClickedEvent != null) OnShellButtonClickedEvent();
            }
            else
            {
                ShowTooltip();
            }
        }

        private void ShowTooltip()
        {
            var action = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, LobbyTutorialState.GET_FREE_SHELL_TOOLTIP, null, null, null);
            BranoVex.Util.Singleton<TooltipService>.Instance.ShowTooltip(action, this.unlockRemain);
        }

        private void SetUnlockRequire(int require)
        {
            this.unlockRequire = require;
        }
        
        public void UpdateButtonEnable(int currentCount)
        {
#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return;
            }
#endif
            unlockRemain = this.unlockRequire - currentCount;
            IsUnlockedPage = currentCount >= this.unlockRequire;

            lockImage.gameObject.SetActive(!IsUnlockedPage);
            foreach (var i in mask)
            {
                i.color = IsUnlockedPage ? Color.white : Color.gray;
            }
        }
    }
}

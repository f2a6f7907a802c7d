/*
 * Lobby button that opens the task screen only once the player has reached a battle count read
 * from config. Before that, a click shows a tooltip with the remaining count, and the icon, tag
 * and label are grayed with a lock shown. Until UpdateButtonEnable is called, IsUnlockedPage stays
 * false and the button counts as locked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using BranoVex.Util;
using SmartLocalization;
using EatMe.Scripts.GameData;

namespace EatMe.Mission {
    public class TaskButtonView : MonoBehaviour {
        public event Action OnTaskButtonClickedEvent;

        public Image icon;
        public Image tag;
        public Image lockImage;
        public Text taskText;
        public Button taskButton;

        public BubbleMsgViewData bubbleData;

        bool IsUnlockedPage;
        int unlockRemain;
        int unlockRequire;

        MaskableGraphic[] mask;

        void Awake () {
            this.taskButton.onClick.AddListener (OnTaskButtonClicled);
            taskText.text = LanguageManager.Instance.GetTextValue ("Button_Task");
            // Graphics recolored when the lock state changes.
            mask = new MaskableGraphic[] { icon, tag, taskText};
            SetUnlockRequire(MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_TASK));
        }

        void OnTaskButtonClicled () {
            if (IsUnlockedPage) {
                if (OnTaskButtonClickedEvent != null) {
                    OnTaskButtonClickedEvent ();
                }
            } else {
                ShowTooltip ();
            }
        }

        void ShowTooltip()
        {
            LobbyTutorialAction action = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, LobbyTutorialState.DAILYTASK_TOOLTIP);
            Singleton<TooltipService>.Instance.ShowTooltip(action, unlockRemain);
        }

        private void SetUnlockRequire(int require)
        {
            unlockRequire = require;
        }

        /// <summary>
        /// Disables the button when all tasks are done, whatever the lock state.
        /// </summary>
        public void UpdateTaskButton(bool isAllTaskCompleted) {
            this.taskButton.interactable = !isAllTaskCompleted;
        }

        /// <summary>
        /// Example: require 5 and count 3 gives remain 2, locked and gray; count 5 gives remain 0,
        /// unlocked and white.
        /// </summary>
        public void UpdateButtonEnable(int currentCount) {
            unlockRemain = unlockRequire - currentCount;
            IsUnlockedPage = currentCount >= unlockRequire;
            lockImage.gameObject.SetActive(!IsUnlockedPage);
            foreach (MaskableGraphic g in mask) 
                g.color =  IsUnlockedPage? Color.white : Color.gray;
        }
    }
}

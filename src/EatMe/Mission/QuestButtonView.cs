using System;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using BranoVex.Util;
using SmartLocalization;

namespace EatMe.Mission {
    /// <summary>
    /// Lobby button for quests. It stays locked and greyed until enough battles have been played,
    /// and its tags tell whether there are new quests or rewards to claim.
    /// </summary>
    public class QuestButtonView : MonoBehaviour {
        public event Action OnQuestButtonClickedEvent;

        public Image icon;
        public Image lockImage;
        public GameObject newTag;
        public GameObject claimTag;
        public Text questText;
        public Button questButton;

        public BubbleMsgViewData bubbleData;

        bool IsUnlockedPage;
        int unlockRemain;
        int unlockRequire;

        MaskableGraphic[] mask;

        void Awake () {
            this.questButton.onClick.AddListener (OnQuestButtonClicked);
            questText.text = LanguageManager.Instance.GetTextValue ("Button_Quest");
            mask = new MaskableGraphic[] { icon, questText };
            unlockRequire = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_QUEST);
        }

        /// <summary>
        /// Until unlocked, a click shows a tooltip with the remaining battle count instead of
        /// opening the quests.
        /// </summary>
        void OnQuestButtonClicked () {
            if (IsUnlockedPage) {
                if (OnQuestButtonClickedEvent != null) {
                    OnQuestButtonClickedEvent ();
                }
            } else {
                LobbyTutorialAction action = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, LobbyTutorialState.QUEST_TOOLTIP);
                Singleton<TooltipService>.Instance.ShowTooltip(action, unlockRemain);
            }
        }

        public void UpdateButtonEnable(int currentCount) {
            unlockRemain = unlockRequire - currentCount;
            IsUnlockedPage = currentCount >= unlockRequire;
            lockImage.gameObject.SetActive(!IsUnlockedPage);
            foreach (MaskableGraphic g in mask)
                g.color = IsUnlockedPage ? Color.white : Color.gray;
        }

        /// <summary>
        /// The claim tag wins over the new tag; with no quests the button shows neither.
        /// </summary>
        public void UpdateQuestButton(bool isEmpty, bool hasNew, bool hasToClaim) {
            claimTag.SetActive(!isEmpty && hasToClaim);
            newTag.SetActive(!isEmpty && hasNew && !hasToClaim);
        }

        /// <summary>
        /// The quest tutorial steps make the player tap this button.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state) {
            return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, bubbleData, state, questButton);
        }
    }
}

/*
 * Renders one bottom-bar tab. It forwards a click upward only when the tab is unlocked; otherwise
 * it shows a tooltip that reports how many battles remain. The bar controller sets the battle
 * requirement with SetUnlockRequire and then calls UpdateButtonEnable with the current count,
 * which toggles the lock overlay. SetButtonActive and the notification methods handle highlighting
 * and badges.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using EatMe.Tutorial;
using EatMe.UI.Bubble;

namespace EatMe.Lobby
{
    public class LobbyBottomButtonView : MonoBehaviour
    {
        public LobbyBottomButtonState stateType;

        public Button button;
        public Text buttonText;
        public Image blockImage;
        public Animator animator;
        public BubbleMsgViewData bubbleData;
        
        public CanvasGroup notification;
        public TextMeshProUGUI notificationText;

        /// <summary>
        /// False until UpdateButtonEnable first runs, so a tab with a lock image refuses clicks
        /// until then.
        /// </summary>
        private bool IsUnlockedPage;
        private int unlockRemain;
        private int unlockRequire;

        private LobbyTutorialAction tooltipAction;

        private const string SHOW_ANI_STATE_KEY = "Show";
        private const string HIDE_ANI_STATE_KEY = "Hide";
        
        #region MonoBehaviour

        public event System.Action OnButtonClickedEvent;

        void Awake()
        {
            button.onClick.AddListener(OnButtonClicked);
            // The label is the localized text keyed by the enum member's name, for example "Shop"
            // for the Shop state.
            buttonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(stateType.ToString());

            ShoweNotification(false);
        }

        void OnButtonClicked()
        {
            // A tab without a lock image is never blocked, whatever the counts.
            if (IsUnlockedPage || blockImage == null)
            {
                if (OnButtonClickedEvent != null)
                    OnButtonClickedEvent();
            }
            else
            {
                ShowTooltip();
            }
        }

        #endregion

        private void ShowTooltip() {

            LobbyTutorialState tooltipState = LobbyTutorialState.ERROR;

            // Only the six lockable tabs have tooltips; any other stateType leaves ERROR, and
            // nothing is shown.
            switch (stateType) {

                case LobbyBottomButtonState.Leaderboard:
                    tooltipState = LobbyTutorialState.PAGE_LEADERBOAED_TOOLTIP;
                    break;
                
                case LobbyBottomButtonState.Friends:
                    tooltipState = LobbyTutorialState.PAGE_FRIEND_TOOLTIP;
                    break;
                
                case LobbyBottomButtonState.Shop:
                    tooltipState = LobbyTutorialState.PAGE_SHOP_TOOLTIP;
                    break;
                
                case LobbyBottomButtonState.Tournament:
                    tooltipState = LobbyTutorialState.PAGE_TOURAMENT_TOOLTIP;
                    break;
                
                case LobbyBottomButtonState.Clans:
                    tooltipState = LobbyTutorialState.PAGE_CLANS_TOOLTIP;
                    break;
                
                case LobbyBottomButtonState.Challenge:
                    tooltipState = LobbyTutorialState.PAGE_CHALLENGE_TOOLTIP;
                    break;
            }

            if(tooltipState != LobbyTutorialState.ERROR) {

                // Built on the first locked tap and reused afterwards; stateType and bubbleData
                // are read only that first time.
                if(tooltipAction == null)
                    tooltipAction = new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, 
                                                            bubbleData, 
                                                            tooltipState);

                // unlockRemain is the number of battles still needed, as computed by the last
                // UpdateButtonEnable.
                BranoVex.Util.Singleton<TooltipService>.Instance.ShowTooltip(tooltipAction, unlockRemain);
            }
        }

        public void SetUnlockRequire(int require) {
            this.unlockRequire = require;
        }

        public void UpdateButtonEnable(int currentCount){
            // With a requirement of 5, having played 3 gives 2 remaining and locked; having played
            // 7 gives -2 and unlocked.
            unlockRemain = unlockRequire - currentCount;
            IsUnlockedPage = currentCount >= unlockRequire;
            
            if(blockImage != null) {
                blockImage.gameObject.SetActive(!IsUnlockedPage);
            }
        }

        public void SetButtonActive(bool isActive)
        {
            animator.CrossFade(isActive ? SHOW_ANI_STATE_KEY : HIDE_ANI_STATE_KEY, 0.125f);
            // The shop label stays visible even when its button is not the active one.
            buttonText.enabled = isActive || stateType == LobbyBottomButtonState.Shop;
        }
        
        public void ShoweNotification(bool flag){
            if(notification != null)
                notification.alpha = flag ? 1f : 0f;
        }

        public void UpdateNotificationCount(int count){
            // A count of zero hides the badge but still writes "0" into the text.
            ShoweNotification(count > 0);

            if(notificationText != null) {
                notificationText.text = count.ToString();
            }
        }
    }
}

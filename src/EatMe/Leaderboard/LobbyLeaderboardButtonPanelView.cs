/*
 * Tab strip for the lobby leaderboard. Each of four toggle buttons' clicks is re-raised as its own
 * event, and the buttons get localized labels. MoveButtonsTap activates the button whose array
 * index equals the leaderboard type's integer value and tweens the buttonsTap object to that
 * button's height. SetActive shows or hides the whole panel through its CanvasGroup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;
using SmartLocalization;

namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardButtonPanelView : MonoBehaviour
    {
        public event Action OnGlobalClickedEvent;
        public event Action OnFriendClickedEvent;
        public event Action OnWeeklyClickedEvent;
        public event Action OnDailyClickedEvent;

        public Transform buttonsTap;
        public ToggleButton globalBtn;
        public ToggleButton friendBtn;
        public ToggleButton weeklyBtn;
        public ToggleButton dailyBtn;

        public Text globalText;
        public Text friendText;
        public Text weeklyText;
        public Text dailyText;

        public CanvasGroup canvasGroup;


        /// <summary>
        /// Indexed by the integer value of ClientLeaderboardType in MoveButtonsTap, so this order
        /// decides which type selects which button.
        /// </summary>
        ToggleButton[] toggleButtons;

        /// <summary>
        /// The toggle array is built here, so MoveButtonsTap can only run after Awake.
        /// </summary>
        void Awake()
        {
            globalBtn.OnClickedEvent += OnGlobalClicked;
            friendBtn.OnClickedEvent += OnFriendClicked;
            weeklyBtn.OnClickedEvent += OnWeeklyClicked;
            dailyBtn.OnClickedEvent += OnDailyClicked;

            toggleButtons = new ToggleButton[] { globalBtn, weeklyBtn, dailyBtn, friendBtn };

            Localization();
        }

        private void Localization()
        {
            globalText.text = LanguageManager.Instance.GetTextValue("Global");
            friendText.text = LanguageManager.Instance.GetTextValue("Friends");
            weeklyText.text = LanguageManager.Instance.GetTextValue("Weekly");
            dailyText.text = LanguageManager.Instance.GetTextValue("Daily");
        }

        void OnGlobalClicked()
        {
            if (OnGlobalClickedEvent != null)
            {
                OnGlobalClickedEvent();
            }
        }

        void OnFriendClicked()
        {
            if (OnFriendClickedEvent != null)
            {
                OnFriendClickedEvent();
            }
        }

        void OnWeeklyClicked()
        {
            if (OnWeeklyClickedEvent != null)
            {
                OnWeeklyClickedEvent();
            }
        }

        void OnDailyClicked()
        {
            if (OnDailyClickedEvent != null)
            {
                OnDailyClickedEvent();
            }
        }

        public void MoveButtonsTap(ClientLeaderboardType type)
        {
            for (int i = 0; i < toggleButtons.Length; i++)
            {
                // A type whose value is outside 0 to 3 activates no button and leaves buttonsTap
                // where it is.
                var isAct = (int)type == i;

                toggleButtons[i].SetToggleActive(isAct);

                if (isAct)
                {
                    // Only y is tweened, in local space, over half a second with an overshooting
                    // ease, so buttonsTap keeps its x and lines up vertically with the chosen
                    // button.
                    var buttonY = ((RectTransform)toggleButtons[i].transform).anchoredPosition.y;
                    iTween.MoveTo(buttonsTap.gameObject,
                        iTween.Hash("islocal", true, "easetype", iTween.EaseType.easeOutBack, "time", 0.5f, "y", buttonY));
                }
            }
        }

        /// <summary>
        /// Hiding through alpha keeps the GameObject active. Turning off interactable and
        /// blocksRaycasts stops the invisible panel taking clicks.
        /// </summary>
        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }
}

/*
 * Shows one game mode box. UpdateView takes a ModeBox, picks the preview image and localized title
 * from the mode type, and then locks or unlocks the box by comparing games played with the mode's
 * requirement. Locking shows the locker overlay and lets it block clicks. Info and join clicks
 * leave only through events.
 */
namespace EatMe.GameMode
{
    using System;
    using System.Collections.Generic;
    using SmartLocalization;
    using UnityEngine;
    using UnityEngine.UI;
    using EatMe.Scripts.GameData;

    public class ModeBoxView : MonoBehaviour, IModeBoxView, BranoVex.Util.IView
    {
        /// <summary>
        /// Indexed by the integer value of the mode type, so the list order must follow the enum
        /// values; e.g. a type whose value is 2 shows PreviewTextures[2].
        /// </summary>
        public List<Texture> PreviewTextures;

        [SerializeField] private Image background;
        [SerializeField] private Button infoButton;
        [SerializeField] private RawImage previewImage;
        [SerializeField] private UnityEngine.UI.Text subjectValue;
        [SerializeField] private Button joinButton;
        [SerializeField] private Text joinLabel;

        [SerializeField] private CanvasGroup lockerCanvasGroup;
        [SerializeField] private Text lockedLabel;
        [SerializeField] private Text requirementLabel;

        public event Action<object> InfoButtonClicked;
        public event Action JoinButtonClicked;

        /// <summary>
        /// Write-only: true calls Unlock and false calls Lock.
        /// </summary>
        public bool IsPlayable
        {
            set
            {
                if (value)
                {
                    Unlock();
                }
                else
                {
                    Lock();
                }
            }
        }

        private ModeBox model;

        private void Start()
        {
            this.infoButton.onClick.AddListener(OnInfoButtonClicked);
            this.joinButton.onClick.AddListener(OnJoinButtonClicked);
            // Labels are localized once, at Start.
            this.joinLabel.text = LanguageManager.Instance.GetTextValue("Button_Join");
            this.lockedLabel.text = LanguageManager.Instance.GetTextValue("GAMEMODE_LOCKED");
        }

        public void UpdateView(ModeBox model)
        {
            this.model = model;

            int modeIndex = (int) model.Type;
            previewImage.texture = PreviewTextures[modeIndex];

            // The title key is "GAMEMODE_" plus the upper-cased type name.
            string name = model.Type.ToString().ToUpper();
            subjectValue.text = LanguageManager.Instance.GetTextValue(string.Format("GAMEMODE_{0}", name));

            this.UpdateLocker();
        }

        /// <summary>
        /// Needs UpdateView to have set the model first. The box is playable once games played
        /// reach the required count. The requirement label always gets the remaining count, e.g. 10
        /// required and 4 played give 6, and the number turns negative once the requirement is
        /// exceeded.
        /// </summary>
        public void UpdateLocker()
        {
            this.IsPlayable = GameDataContainer.PlayerData.PlayerStats.gamesPlayed >= this.model.RequiredNumberOfPlays;
            this.requirementLabel.text = string.Format(LanguageManager.Instance.GetTextValue("GAMEMODE_REQUIREMENT"), this.model.RequiredNumberOfPlays - GameDataContainer.PlayerData.PlayerStats.gamesPlayed);
        }

        public void Unlock()
        {
            // A transparent overlay that lets clicks pass through to the buttons beneath.
            lockerCanvasGroup.alpha = 0;
            lockerCanvasGroup.blocksRaycasts = false;
        }

        public void Lock()
        {
            lockerCanvasGroup.alpha = 1;
            lockerCanvasGroup.blocksRaycasts = true;
        }

        public void OnInfoButtonClicked()
        {
            if (InfoButtonClicked != null)
            {
                // Listeners receive the info button's transform, typed as object.
                InfoButtonClicked.Invoke(this.infoButton.transform);
            }
        }

        public void OnJoinButtonClicked()
        {
            if (JoinButtonClicked != null)
            {
                JoinButtonClicked.Invoke();
            }
        }
    }
}

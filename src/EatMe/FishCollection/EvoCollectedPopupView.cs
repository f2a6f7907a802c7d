/*
 * Popup view announcing a newly collected evolution. Setting data shows the fish icon, writes a
 * localized heading with the fish's evolution name, and scales the icon in from zero with an
 * iTween. The close button does nothing until the tween has finished and a further delay of the
 * same length has passed. Only then does a click raise OnRequestCloseEvent and unload the icon.
 */
using UnityEngine;
using UnityEngine.UI;

using Calleza.Enums;

using BranoVex.Util;
using BranoVex.Util.TaskManager;

using EatMe.Character;
using EatMe.FishCollection;

using SmartLocalization;


namespace EatMe.FishCollection
{
    public class EvoCollectedPopupView : MonoBehaviour, IEvoCollectedPopupView
    {
        public Transform fishIconTrm;
        public FishIcon fishIcon;
        public Text headingText;
        public Button closeBtn;
        public float tweenTimeInSec;

        public event System.Action OnRequestCloseEvent;

        private string headingFormat;
        /// <summary>
        /// Gates the close button. It is reset on every data update and on each accepted close.
        /// </summary>
        private bool IsAllowClosePopup = false;

        void Awake()
        {
            closeBtn.onClick.AddListener(OnCloseClicked);

            // The heading text is a format string with one slot, filled with the fish name in
            // UpdateFishSetData.
            headingFormat = LanguageManager.Instance.GetTextValue("EvoCollected_heading");
        }

        void OnCloseClicked()
        {
            if (IsAllowClosePopup && OnRequestCloseEvent != null)
            {                
                OnRequestCloseEvent();
                IsAllowClosePopup = false;
                fishIcon.UnloadFishIcon();
            }
        }

        /// <summary>
        /// Uses the same key pattern as the evolution packet, with the fish type cast to its
        /// number.
        /// </summary>
        public void UpdateFishSetData(FishType type, sbyte evo, int skin)
        {
            fishIcon.SetFish(type, evo, skin);

            var fishName = LanguageManager.Instance.GetTextValue(string.Format("FishEvolutionName_{0}_{1}", (int)type, evo));
            headingText.text = string.Format(headingFormat, fishName);

            IsAllowClosePopup = false;

            fishIconTrm.transform.localScale = Vector3.zero;

            iTween.ScaleTo(fishIconTrm.gameObject, iTween.Hash(
                "time", tweenTimeInSec,
                "scale", Vector3.one,
                "easetype", iTween.EaseType.easeOutBack,

                "oncomplete", (System.Action)OnTweenComplete));
        }

        /// <summary>
        /// Closing becomes possible one further tween length after the scale finishes. For example,
        /// 0.5 seconds gives a 500 ms wait after a 0.5 second tween.
        /// </summary>
        void OnTweenComplete()
        {
            EatMe.Scripts.Util.MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.AddTask(() =>
            {
                IsAllowClosePopup = true;
            }, (long)(tweenTimeInSec * 1000.0f));
        }
    }
}

/*
 * Holds the data for one lobby tutorial step: its kind, speech-bubble data, tutorial state,
 * localized description, and the button and transform it works with. The main constructor builds
 * the description from the state's localization key and keeps the button and bring-to-front
 * transform only for the kinds that use them. The second constructor builds a tooltip whose text
 * is simply the given value.
 */
using EatMe.UI.Bubble;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial
{
    public class LobbyTutorialAction
    {
        public readonly LobbyTutorialActionType actionType;
        public readonly BubbleMsgViewData bubbleData;
        public readonly string descriptionKey;
        public string description { get; private set; }

        public readonly Button actionBtn;
        public readonly Transform bringToFrontTrm;

        public readonly LobbyTutorialState tutorialState;

        const string DESC_FORMAT = "Tutorial_{0}";
        const string VALUE_FORMAT = "{0}";

        public LobbyTutorialAction(LobbyTutorialActionType action, BubbleMsgViewData data, LobbyTutorialState state, Button btn = null, Transform bringToFront = null, object value = null)
        {
            this.actionType = action;
            this.bubbleData = data;
            this.bubbleData.ShowFish = (action == LobbyTutorialActionType.FORCE_INTRO);
            // The key is "Tutorial_" plus the state's string form, and the key itself is used when
            // no translation exists. The resulting text, not the key, becomes descriptionKey and
            // serves as SetParam's format string.
            this.descriptionKey = this.description = GetLocalization(string.Format(DESC_FORMAT, state));
            this.tutorialState = state;

            this.actionBtn = (action == LobbyTutorialActionType.CALLOUT) || (action == LobbyTutorialActionType.FORCE_CLICK) ? btn : null;
            // FORCE_CLICK falls back to the button's own transform when no bring-to-front is
            // given, so in that case it needs btn. FORCE_INTRO keeps only an explicit transform,
            // and every other kind gets null.
            this.bringToFrontTrm = (action == LobbyTutorialActionType.FORCE_CLICK) ? (bringToFront != null ? bringToFront : btn.transform)
                : (action == LobbyTutorialActionType.FORCE_INTRO) && (bringToFront != null) ? bringToFront : null;
            SetParam(value);
        }

        public LobbyTutorialAction(BubbleMsgViewData data, object value)
        {
            this.actionType = LobbyTutorialActionType.TOOLTIP;
            this.bubbleData = data;
            this.bubbleData.ShowFish = false;
            this.descriptionKey = VALUE_FORMAT;
            SetParam(value);
        }

        /// <summary>
        /// For an int or float the formatted text then goes through GetPluralString with that
        /// number; value 3 passes 3f. A null value leaves the description as it was.
        /// </summary>
        public void SetParam(object value)
        {
            if (value != null)
            {
                description = string.Format(descriptionKey, value);
                if (value is float || value is int)
                    description = StringUtil.GetPluralString(description, float.Parse(value.ToString()));
            }
        }

        private string GetLocalization(string key)
        {
            var loc = LanguageManager.Instance.GetTextValue(key);
            return string.IsNullOrEmpty(loc) ? key : loc;
        }
    }
}

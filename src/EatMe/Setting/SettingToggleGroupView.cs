/*
 * Shows one boolean setting as a pair of toggles with a title and two labels. Each toggle's value
 * change is turned into a single bool, true when the first option is selected, and raised through
 * OnSettingUpdated. SetToggleActive sets the pair from code.
 */
using EatMe.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Setting
{
    public class SettingToggleGroupView : BasicView
    {
        /// <summary>
        /// Raised with true for option 1 and false for option 2; checked for null because it may
        /// have no listener.
        /// </summary>
        public event Action<bool> OnSettingUpdated;

        public Text titleText;
        public ToggleGroup toggleGroup;
        public Toggle toggle1;
        public Toggle toggle2;
        public Text option1Text;
        public Text option2Text;

        private const string OnKey = "GenericSetting_On";
        private const string OffKey = "GenericSetting_Off";

        void Awake()
        {
            toggle1.onValueChanged.AddListener(OnToggle1Clicked);
            toggle2.onValueChanged.AddListener(OnToggle2Clicked);
        }

        /// <summary>
        /// Option labels default to the generic On and Off keys, so yes/no settings need only a
        /// title key.
        /// </summary>
        public void UpdateLocalization(string titleKey, string option1Key = OnKey, string option2Key = OffKey)
        {
            this.titleText.text = GetLocalization(titleKey);
            this.option1Text.text = GetLocalization(option1Key);
            this.option2Text.text = GetLocalization(option2Key);
        }

        public override void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }


        /// <summary>
        /// Keeps the pair mutually exclusive. Assigning isOn raises a toggle's onValueChanged when
        /// its value changes, so calling this can re-enter the click handlers.
        /// </summary>
        public void SetToggleActive(bool isOption1Active)
        {
            this.toggle1.isOn = isOption1Active;
            this.toggle2.isOn = !isOption1Active;
        }

        /// <summary>
        /// Example: turning option 1 on sets toggle2 off, and that change can run OnToggle2Clicked
        /// as well, which raises OnSettingUpdated(true). One click can therefore notify twice with
        /// the same value.
        /// </summary>
        protected void OnToggle1Clicked(bool isOption1Active)
        {
            SetToggleActive(isOption1Active);
            if (OnSettingUpdated != null)
            {
                OnSettingUpdated(isOption1Active);
            }
        }

        /// <summary>
        /// Option 2 on means the setting is false. Example: turning option 2 on gives
        /// SetToggleActive(false), so toggle1 goes off and toggle2 on, followed by
        /// OnSettingUpdated(false).
        /// </summary>
        protected void OnToggle2Clicked(bool isOption2Active)
        {
            SetToggleActive(!isOption2Active);
            if (OnSettingUpdated != null)
            {
                OnSettingUpdated(!isOption2Active);
            }
        }


    }
}

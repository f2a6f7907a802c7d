/*
 * Shows the clan creation form and reports the player's input outward. Start localizes the labels
 * and wires the name, description and confirm controls. ApplySettings takes the server's creation
 * settings packet and limits the form to it, and Refresh recomputes the confirm button and the
 * cost colour. The settings field is shared by IsVaild, HasEnoughCurrency and Refresh, so
 * ApplySettings has to run before their results mean anything. Each input change refreshes the
 * view first and then raises the matching public event, and the creation request itself is left to
 * whoever listens to ConfirmButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Toggle;

namespace EatMe.Clans
{
    public class ClanCreationView : BasicView
    {
        [SerializeField]
        private Text subjectValue;
        [SerializeField]
        private Text nameLabel;
        [SerializeField]
        private InputField nameField;
        [SerializeField]
        private ToggleGroup visibilityToggleGroup;
        [SerializeField]
        private List<Toggle> visibilityToggles;
        [SerializeField]
        private Text openLabel;
        [SerializeField]
        private Text closeLabel;
        [SerializeField]
        private Text privateLabel;
        [SerializeField]
        private Text descriptionLabel;
        [SerializeField]
        private InputField descriptionField;
        [SerializeField]
        private Button confirmButton;
        [SerializeField]
        private TMPro.TextMeshProUGUI costValue;

        /// <summary>
        /// ApplySettings replaces this whole object; until then the length limits and cost come
        /// from a freshly constructed packet.
        /// </summary>
        Calleza.Packets.SM_CLAN_CREATION_SETTINGS settings = new Calleza.Packets.SM_CLAN_CREATION_SETTINGS();

        public String NameFieldValue
        {
            get => nameField.text;
        }

        public Calleza.Enums.ClanVisibility Visibility
        {
            get
            {
                // Reads the first active toggle's position among its siblings and casts it to the
                // enum, so the toggles' sibling order must match the ClanVisibility values; for
                // example, the second sibling gives value 1.
                int idx = visibilityToggleGroup.ActiveToggles().FirstOrDefault().transform.GetSiblingIndex();
                return (Calleza.Enums.ClanVisibility)idx;
            }
        }

        public String DescriptionFieldValue
        {
            get => descriptionField.text;
        }

        public bool IsVaild
        {
            get
            {
                // Both bounds are inclusive: with nameLengthMin 3 and nameLengthMax 12, a
                // 2-character name fails and a 12-character name passes. The max check backs up
                // the characterLimit set in ApplySettings.
                if (NameFieldValue.Length < settings.nameLengthMin || NameFieldValue.Length > settings.nameLengthMax)
                {
                    return false;
                }

                if (DescriptionFieldValue.Length < settings.descriptionLengthMin || DescriptionFieldValue.Length > settings.descriptionLengthMax)
                {
                    return false;
                }

                return true;
            }
        }

        public bool HasEnoughCurrency
        {
            // This is the same coin check Refresh uses to colour the cost. IsVaild does not
            // include it, so the confirm button can be enabled without enough coins.
            get => BranoVex.Util.Singleton<PlayerGameDataService>.Instance.EnoughCoin(settings.cost);
        }

        public event Action<String> NameFieldValueChanged;
        public event Action<String> DescriptionFieldValueChanged;
        public event Action ConfirmButtonClicked;

        void Start()
        {
            nameField.onValueChanged.AddListener(OnNameFieldValueChanged);
            descriptionField.onValueChanged.AddListener(OnDescriptionFieldValueChanged);
            confirmButton.onClick.AddListener(OnConfirmButtonClicked);

            subjectValue.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Creation_Subject");
            nameLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Name");
            openLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Open");
            closeLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Close");
            privateLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Private");
            descriptionLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Description");
        }

        public void ApplySettings(SM_CLAN_CREATION_SETTINGS packet)
        {
            settings = packet;

            // The character limits stop typing past the maximum; the minimums are enforced only
            // through IsVaild.
            nameField.characterLimit = packet.nameLengthMax;
            descriptionField.characterLimit = packet.descriptionLengthMax;
            // Format "0" prints the cost with no decimals, rounding any fraction.
            costValue.text = packet.cost.ToString("0");

            // The toggle list is indexed by ClanVisibility value, the same order the Visibility
            // getter assumes for sibling indices. A disabled visibility type stays on screen but
            // cannot be picked.
            visibilityToggles[(int)ClanVisibility.OPEN].interactable = packet.openClansEnabled;
            visibilityToggles[(int)ClanVisibility.CLOSE].interactable = packet.closedClansEnabled;
            visibilityToggles[(int)ClanVisibility.PRIVATE].interactable = packet.privateClansEnabled;

            Refresh();
        }

        public void Refresh()
        {
            // Enabled only when both lengths are in range; the coin balance changes only the cost
            // colour below.
            confirmButton.interactable = IsVaild;

            if(!BranoVex.Util.Singleton<PlayerGameDataService>.Instance.EnoughCoin(settings.cost))
            {
                costValue.color = Color.red;
            }
            else
            {
                costValue.color = Color.white;
            }
        }

        protected virtual void OnNameFieldValueChanged(String value)
        {
            // Refresh runs before the event, so listeners see the updated button state.
            Refresh();

            NameFieldValueChanged?.Invoke(value);
        }

        protected virtual void OnDescriptionFieldValueChanged(String value)
        {
            Refresh();

            DescriptionFieldValueChanged?.Invoke(value);
        }

        protected virtual void OnConfirmButtonClicked()
        {
            ConfirmButtonClicked?.Invoke();
        }
    }
}

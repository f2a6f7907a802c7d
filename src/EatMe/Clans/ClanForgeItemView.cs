/*
 * Draws one forge card. Awake sets up the localized labels and the click hook, UpdateForge redraws
 * the icon, name, percentage and status panels from a ClanForgeInfo, and SetMaskActive switches
 * between the masked and unmasked look.
 */
using System;
using EatMe.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanForgeItemView : BasicView
    {
        public Image mask;
        public Image starburst;
        public Image forgeIcon;
        public Text forgeName;
        public Text completeText;
        public Text unlockedText;
        public Text lockedText;
        public TMPro.TextMeshProUGUI progressText;
        public CanvasGroup progressView;
        public CanvasGroup lockedView;
        public CanvasGroup unlockedView;
        public CanvasGroup topRightView;

        /// <summary>
        /// Rounds to a whole percent, so a Progress of 0.583 shows as "58%".
        /// </summary>
        private const string PROGRESS_FORMAT = "{0:0}%";

        public Button forgeBtn;

        /// <summary>
        /// The controller's UpdateVisible reads this to decide whether the card is shown.
        /// </summary>
        public float LocalPosZ
        {
            get => transform.localPosition.z;
        }

        public event Action OnForgeClickedEvent;

        private void Awake()
        {
            forgeBtn.onClick.AddListener(OnForgeClicked);
            completeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Forge_Complete");
            unlockedText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Forge_Unlocked");
            lockedText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Clan_Forge_Locked");
        }

        private void OnForgeClicked()
        {
            OnForgeClickedEvent?.Invoke();
        }

        public void UpdateForge(ClanForgeInfo info)
        {
            forgeIcon.sprite = info.Icon;
            forgeName.text = GetLocalization(info.ForgeNameKey);
            progressText.text = string.Format(PROGRESS_FORMAT, info.Progress * 100f);

            // The status chooses at most one of the three panels; any other status value hides all
            // three.
            starburst.enabled = info.status == ClanItemForgeStatus.COMPLETED;

            SetCanvasGroupActive(progressView, info.status == ClanItemForgeStatus.IN_PROGRESS);
            SetCanvasGroupActive(lockedView, info.status == ClanItemForgeStatus.LOCKED);
            SetCanvasGroupActive(unlockedView, info.status == ClanItemForgeStatus.COMPLETED);
        }

        public void SetMaskActive(bool flag)
        {
            mask.enabled = flag;
            // The top-right panel is hidden exactly while the mask is shown.
            SetCanvasGroupActive(topRightView, !flag);
        }
    }
}

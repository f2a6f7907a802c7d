using System;
using EatMe.Util;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// One buffs carousel card: icon, name, progress and the locked and activated panels.
    /// </summary>
    public class ClanBuffsItemView : BasicView
    {
        public Image flow;
        public Image buffsIcon;
        public Text buffsName;
        public TMPro.TextMeshProUGUI progressText;
        public CanvasGroup progressView;
        public CanvasGroup lockedView;
        public CanvasGroup activatedView;

        public Button buffsBtn;

        private const string PROGRESS_FORMAT = "{0:0}%";

        public float LocalPosZ
        {
            get => transform.localPosition.z;
        }

        public event Action OnBuffsClickedEvent;

        private void Awake()
        {
            buffsBtn.onClick.AddListener(OnBuffsClicked);
        }

        private void OnBuffsClicked()
        {
            OnBuffsClickedEvent?.Invoke();
        }

        public void UpdateBuffs(ClanBuffsInfo info)
        {
            buffsIcon.sprite = info.Icon;
            buffsName.text = GetLocalization(info.BuffsNameKey);
            // An activated buff shows its time left; otherwise progress as a whole percent.
            progressText.text = info.status == ClanBuffStatus.ACTIVATED ? info.TimeRemainText : string.Format(PROGRESS_FORMAT, Mathf.FloorToInt(info.Progress * 100f));

            // Exactly one of the three panels is active per status.
            SetCanvasGroupActive(progressView, info.status == ClanBuffStatus.IN_PROGRESS);
            SetCanvasGroupActive(lockedView, info.status == ClanBuffStatus.LOCKED);
            SetCanvasGroupActive(activatedView, info.status == ClanBuffStatus.ACTIVATED);
        }

        public void SetFlowActive(bool flag)
        {
            flow.enabled = flag;
        }
    }
}

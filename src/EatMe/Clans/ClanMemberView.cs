using EatMe.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EatMe.Clans
{
    /// <summary>
    /// Per-member view prefab template
    /// </summary>
    public class ClanMemberView : BasicView
    {
        // rank value
        public static string RANK_FORMAT = "{0}.";

        // rank value
        [SerializeField]
        private TextMeshProUGUI rankValue;

        // name value
        [SerializeField]
        private Text nameValue;

        // crown image
        [SerializeField]
        private Image crownImage;

        // the status parent that will be used to turn on or off purposes
        [SerializeField]
        private Transform statusParent;

        // status value
        [SerializeField]
        private Text statusValue;

        // the last online parent that will be used to turn on or off purposes
        [SerializeField]
        private Transform lastOnlineParent;

        // last online label
        [SerializeField]
        private Text lastOnlineLabel;

        // last online value
        [SerializeField]
        private TextMeshProUGUI lastOnlineValue;

        // num of trophies value
        [SerializeField]
        private TextMeshProUGUI numOfTrophiesValue;

        // the "invisible" button to activate a hitbox that will present a player profile
        [SerializeField]
        private Button hitbox;

        public event Action OnHitBoxClickedEvent;

        private bool reusable = false;

        /// <summary>
        /// True once the view has been hidden through SetActive(false) or Recycle, false again when
        /// shown.
        /// </summary>
        public bool IsReusable
        {
            get { return reusable; }
        }

        private void Awake()
        {
            hitbox.onClick.AddListener(OnHitBoxClicked);
        }

        public void UpdateMember(ClanMember model)
        {
            // Shows the plain sibling index without the "." that SetSiblingIndex appends; the next
            // reorder brings it back.
            rankValue.text = (transform.GetSiblingIndex() + 1).ToString("0");

            nameValue.text = model.playerName;

            // if crown image is enabled
            crownImage.enabled = model.isLeader;

            // toggle the label
            bool isOnline = model.lastOnlineTimestamp == 0;
            // A lastOnlineTimestamp of 0 means online: the status label shows and the last-seen
            // label hides.
            statusParent.gameObject.SetActive(isOnline);
            lastOnlineParent.gameObject.SetActive(!isOnline);

            if (!isOnline)
            {
                // Current Unix time in milliseconds, comparable with lastOnlineTimestamp.
                long epoch = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds;

                // time in millisec
                long delta = epoch - model.lastOnlineTimestamp;
                
                // time in sec
                float deltaSec = Mathf.Clamp(delta, 0, float.MaxValue) / 1000;
                // A negative delta from a timestamp ahead of the local clock clamps to zero and
                // shows "0D 0H".
                float deltaMinute = deltaSec / 60;
                float deltaHour = deltaMinute / 60;
                float deltaDay = deltaHour / 24;

                // Days and leftover hours, both floored. Example: 93,600,000 ms is 26 hours and
                // shows "1D 2H".
                lastOnlineValue.text = string.Format("{0}D {1}H", Mathf.FloorToInt(deltaDay), Mathf.FloorToInt(deltaHour % 24));
            }

            numOfTrophiesValue.text = model.trophies.ToString("0");
        }

        /// <summary>
        /// Rank is 1-based: sibling index 0 shows "1.".
        /// </summary>
        public override void SetSiblingIndex(int order)
        {
            base.SetSiblingIndex(order);
            // upon updating the sibling order, update the rank display along with it
            rankValue.text = string.Format(RANK_FORMAT, (order + 1).ToString("0"));
        }

        #region View Handlers
        protected virtual void OnHitBoxClicked()
        {
            // notify hitbox event being activated
            if (OnHitBoxClickedEvent != null)
            {
                OnHitBoxClickedEvent();
            }
        }
        #endregion

        /// <summary>
        /// Hiding the view marks it reusable and showing it clears the flag, the same way Recycle
        /// and Reuse do.
        /// </summary>
        public override void SetActive(bool flag)
        {
            reusable = !flag;
            gameObject.SetActive(flag);
        }

        [ContextMenu("Recycle")]
        public void Recycle()
        {
            gameObject.SetActive(false);
            reusable = true;
        }

        [ContextMenu("Reuse")]
        public void Reuse()
        {
            gameObject.SetActive(true);
            reusable = false;
        }
    }
}

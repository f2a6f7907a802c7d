/*
 * Clan settings screen that turns its buttons, visibility checkboxes and member action menu into
 * events for a controller, and redraws itself from the ClanInfoPD held by ClansService. Start
 * wires the controls and localizes the fixed labels once; Refresh has to be called whenever clan
 * data changes to set what the local player may use. ShowActionMenu converts a screen touch point
 * into canvas units to place the member action menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using BranoVex.Util;
using Calleza.Enums;
using EatMe.Util;

namespace EatMe.Clans
{
    public class ClanInfoView : BasicView
    {
        /// <summary>
        /// Found among the parents in Start; ShowActionMenu needs it, so it must not run before
        /// Start.
        /// </summary>
        private CanvasScaler canvasScaler;

        [SerializeField]
        private Button backButton;

        [SerializeField]
        private Button inviteButton;

        [SerializeField]
        private Text inviteLabel;

        [SerializeField]
        private Button leaveButton;

        [SerializeField]
        private Text leaveLabel;

        /// <summary>
        /// Each checkbox's index in this list is cast to ClanVisibility, so the order here must
        /// follow that enum's numeric values.
        /// </summary>
        [SerializeField]
        private System.Collections.Generic.List<Checkbox> visibilityCheckboxes;

        [SerializeField]
        private Text openLabel;

        [SerializeField]
        private Text closeLabel;

        [SerializeField]
        private Text privateLabel;

        [SerializeField]
        private ClanActionMenuView actionMenuView;

        public event Action BackButtonClicked;
        public event Action InviteButtonClicked;
        public event Action LeaveButtonClicked;
        public event Action<ClanVisibility> VisibilityChanged;
        public event Action ProfileButtonClicked;
        public event Action KickButtonClicked;
        public event Action TransferLeadershipButtonClicked;

        private void Start()
        {
            canvasScaler = transform.GetComponentInParent<CanvasScaler>();
            actionMenuView.Hide();

            backButton.onClick.AddListener(OnBackButtonClicked);
            inviteButton.onClick.AddListener(OnInviteButtonClicked);
            leaveButton.onClick.AddListener(OnLeaveButtonClicked);

            for (int i = 0, max = visibilityCheckboxes.Count; i < max; i++)
            {
                // A fresh copy per iteration, because a lambda capturing i would see the loop's
                // final value, the count, for every checkbox.
                int index = i;
                Checkbox checkbox = visibilityCheckboxes[index];
                checkbox.OnClickedEvent += () => OnVisibilityChanged((ClanVisibility)index);
            }

            actionMenuView.ProfileButtonClicked += OnProfileButtonClicked;
            actionMenuView.KickButtonClicked += OnKickButtonClicked;
            actionMenuView.TransferLeadershipButtonClicked += OnTransferLeadershipButtonClicked;

            inviteLabel.text = GetLocalization("Clan_Invite");
            openLabel.text = GetLocalization("Clan_Open");
            closeLabel.text = GetLocalization("Clan_Close");
            privateLabel.text = GetLocalization("Clan_Private");
        }

        public void Refresh()
        {
            bool isLeader = Singleton<ClansService>.Instance.clanInfo.IsLeader;
            int clanVisibility = (int)Singleton<ClansService>.Instance.clanInfo.clanVisibility;
            for (int i = 0, max = visibilityCheckboxes.Count; i < max; i++)
            {
                Checkbox checkbox = visibilityCheckboxes[i];
                // Only the leader can change visibility; the box whose index equals the current
                // visibility value is checked, e.g. value 1 checks the second box.
                checkbox.interactable = isLeader;

                bool isOn = (i == clanVisibility);
                checkbox.isOn = isOn;
            }

            bool interactableLeaveButton;
            // A leader may leave, shown as Disband, only when the clan total is exactly 1; for a
            // non-leader the button is always enabled.
            if (isLeader)
            {
                interactableLeaveButton = Singleton<ClansService>.Instance.clanInfo.clanTotalMemberCount == 1;
                leaveButton.interactable = interactableLeaveButton;
            }
            else
            {
                leaveButton.interactable = true;
            }

            actionMenuView.Refresh();

            leaveLabel.text = isLeader ? GetLocalization("Clan_Disband") : GetLocalization("Clan_Leave");
        }

        private void OnBackButtonClicked()
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked();
            }
        }

        private void OnVisibilityChanged(ClanVisibility value)
        {
            if (VisibilityChanged != null)
            {
                VisibilityChanged(value);
            }
        }

        private void OnInviteButtonClicked()
        {
            if (InviteButtonClicked != null)
            {
                InviteButtonClicked();
            }
        }

        private void OnLeaveButtonClicked()
        {
            if (LeaveButtonClicked != null)
            {
                LeaveButtonClicked();
            }
        }

        private void OnProfileButtonClicked()
        {
            if (ProfileButtonClicked != null)
            {
                ProfileButtonClicked();
            }
        }

        private void OnKickButtonClicked()
        {
            if (KickButtonClicked != null)
            {
                KickButtonClicked();
            }
        }

        private void OnTransferLeadershipButtonClicked()
        {
            if (TransferLeadershipButtonClicked != null)
            {
                TransferLeadershipButtonClicked();
            }
        }

        /// <summary>
        /// inputPosition is in screen pixels with y measured from the bottom. At 1920x1080 with a
        /// 1080-high reference and a touch at (960, 270): the fractions are 0.5 across and 0.75
        /// down from the top, the aspect is 1.78, so x = 0.5*1080*1.78 = 960 and y = -0.75*1080 =
        /// -810, an offset down from the top-left.
        /// </summary>
        public void ShowActionMenu(Vector2 inputPosition)
        {
            float targetWidth = canvasScaler.referenceResolution.x;
            float targetHeight = canvasScaler.referenceResolution.y;

            Vector2 resolutionPosition = Vector2.zero;
            resolutionPosition.x = inputPosition.x / Screen.width;
            resolutionPosition.y = 1f - (inputPosition.y / Screen.height);

            float resolution = Screen.width * 1.0f / Screen.height;
            Vector2 position = Vector2.zero;
            position.x = resolutionPosition.x * targetHeight * resolution;
            position.y = -resolutionPosition.y * targetHeight;

            actionMenuView.SetPosition(position);
            actionMenuView.Show();
        }
    }
}

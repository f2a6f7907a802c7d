/*
 * Join-request part of a chat entry. It shows approve and reject buttons with localized labels
 * only to the clan leader, and turns their clicks into OnApproveClickedEvent and
 * OnRejectClickedEvent. Whether the part shows at all depends on the message type, through the
 * base SetMsg.
 */
using System;

namespace EatMe.Clans
{
    public class ChatMsgJoinView : ChatMsgBaseView
    {
        public event Action OnApproveClickedEvent;
        public event Action OnRejectClickedEvent;

        public UnityEngine.UI.Button approveBtn;
        public UnityEngine.UI.Button rejectBtn;

        public UnityEngine.UI.Text approveText;
        public UnityEngine.UI.Text rejectText;

        public UnityEngine.GameObject approvePanel;

        protected override ChatMsgType msgType { get { return ChatMsgType.JOIN_REQUEST; } }

        public override void SetMsg(ChatMsg msg)
        {
            // The panel is set before the base call, which may then hide this whole part for other
            // message types.
            approvePanel.SetActive(msg.isClanLeader);

            base.SetMsg(msg);
        }

        void Awake()
        {
            // Localization falls back to the key itself when no text is found.
            approveText.text = GetLocalization("approve");
            rejectText.text = GetLocalization("reject");

            approveBtn.onClick.AddListener(OnApproveClicked);
            rejectBtn.onClick.AddListener(OnRejectClicked);
        }

        private void OnApproveClicked()
        {
            if (OnApproveClickedEvent != null)
            {
                OnApproveClickedEvent();
            }
        }

        private void OnRejectClicked()
        {
            if (OnRejectClickedEvent != null)
            {
                OnRejectClickedEvent();
            }
        }
    }
}

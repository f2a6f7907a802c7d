/*
 * Plain-message part of a chat entry; it only declares its message type.
 */
namespace EatMe.Clans
{
    public class ChatMsgNormalView : ChatMsgBaseView
    {
        protected override ChatMsgType msgType { get { return ChatMsgType.MSG; } }

        public override void SetMsg(ChatMsg msg)
        {
            base.SetMsg(msg);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Base for per-type message panels; each panel shows itself only for its own message type.
    /// </summary>
    public abstract class ChatMsgBaseView : MonoBehaviour
    {
        public Text headerText;
        public Text msgText;

        /// <summary>
        /// Gets the msg type.
        /// </summary>
        /// <value>The type of the msg.</value>
        protected abstract ChatMsgType msgType { get; }

        /// <summary>
        /// Sets the msg.
        /// </summary>
        /// <param name="msg">Message.</param>
        public virtual void SetMsg(ChatMsg msg)
        {
            headerText.text = msg.Header;
            msgText.text = msg.Message;

            // Every panel receives every message; the ones whose type does not match hide
            // themselves here.
            UpdateVisible(msg.msgType);
        }

        /// <summary>
        /// Updates the visible.
        /// </summary>
        /// <param name="type">Type.</param>
        protected virtual void UpdateVisible(ChatMsgType type)
        {
            SetActive(msgType == type);
        }

        /// <summary>
        /// Gets the localization.
        /// </summary>
        /// <returns>The localization.</returns>
        /// <param name="key">Key.</param>
        protected string GetLocalization(string key)
        {
            var result = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
            return string.IsNullOrEmpty(result) ? key : result;
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public virtual void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }
    }
}

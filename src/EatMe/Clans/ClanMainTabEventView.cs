/*
 * Sets the event tab's static texts once in Awake. Each battles line wraps its localized mode name
 * in a rich-text colour tag built from richTextColor and follows it with the localized "battles"
 * word. Both coming-soon labels share one localized string.
 */
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanMainTabEventView : BasicView
    {
        public Text battles5v5Text;
        public Text battlesRaidText;
        public Text ComingSoon5v5Text;
        public Text ComingSoonRaidText;

        public Color32 richTextColor;

        /// <summary>
        /// Arguments: colour hex string, highlighted mode label, plain trailing word; Text must
        /// have rich text enabled for the tag to render.
        /// </summary>
        private const string BATTLES_FORMAT = "<color={0}>{1}</color> {2}";

        public ClanMainTabEventView() {}

        void Awake() {
            this.battles5v5Text.text = string.Format(BATTLES_FORMAT, StringUtil.ColorToHex(this.richTextColor), this.GetLocalization("battles_5v5"), this.GetLocalization("battles"));
            this.battlesRaidText.text = string.Format(BATTLES_FORMAT, StringUtil.ColorToHex(this.richTextColor), this.GetLocalization("battles_raid"), this.GetLocalization("battles"));
            this.ComingSoon5v5Text.text = this.ComingSoonRaidText.text = this.GetLocalization("coming_soon");
        }
    }
}

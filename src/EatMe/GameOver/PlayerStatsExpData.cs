/*
 * Pairs an experience category with the amount gained and builds a display line from the two.
 */
using UnityEngine;

namespace EatMe.GameOver
{
    public class PlayerStatsExpData 
    {
        private const string EXP_GAIN_DESC_FORMAT = "{0} <color=yellow>+{1}</color>";
        private const string EXP_TYPE_FORMAT = "PlayerStatsExpType_{0}";
        public Calleza.Enums.PlayerStatsExpType expType;
        public float expGain;

        /// <summary>
        /// The localization key is "PlayerStatsExpType_" plus the enum member's name, and the gain
        /// follows in yellow, for example "&lt;name&gt; &lt;color=yellow&gt;+12.5&lt;/color&gt;".
        /// </summary>
        public string expGainDesc { get { return string.Format(EXP_GAIN_DESC_FORMAT, SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(EXP_TYPE_FORMAT, expType)), expGain); } }

        public PlayerStatsExpData(Calleza.Enums.PlayerStatsExpType type, float exp)
        {
            expType = type;
            expGain = exp;
        }
    }
}

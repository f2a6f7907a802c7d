/*
 * One row of the in-game leaderboard. Setters write position, name and kill count into the row's
 * texts, using "-" for position 0 and for zero or negative kills. SetPosition also moves the row
 * to that sibling index, so list order follows rank.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace EatMe.UI.Game
{
    public class ControllerLeaderboardRecord : MonoBehaviour
    {
        private const string DOT = ".";

        private const string NOTHING = "-";
        private static string DefaultName = string.Empty;
        private static int DefaultPosition = 0;
        private static int DefaultKills = 0;
        public TextMeshProUGUI Position;
        public Text Name;
        public TextMeshProUGUI Kills;
        public Image Background;

        public int KillCount;
        public long Score { get; set; }

        public void SetName(string name)
        {
            Name.text = name;
        }
        public void SetPosition(int position)
        {
            // Position 3 shows "3." and position 0 shows "-".
            Position.text = position != 0 ? (position + DOT) : NOTHING;
            transform.SetSiblingIndex(position);
        }
        public void SetKills(int kills)
        {
            KillCount = kills;
            Kills.text = (kills > 0) ? kills.ToString() : NOTHING; 
        }
        /// <summary>
        /// Resets to an empty name, position 0 and 0 kills, which also moves the row to sibling
        /// index 0.
        /// </summary>
        public void Clear()
        {
            SetName(DefaultName);
            SetPosition(DefaultPosition);
            SetKills(DefaultKills);
        }
        /// <summary>
        /// Writes the raw numbers without the dot or dash, and leaves KillCount and sibling order
        /// unchanged.
        /// </summary>
        public void SetGameOverStates(int pos, string name, short kills)
        {
            Position.text = "" + pos;
            Name.text = name;
            Kills.text = "" + kills;

        }

        public void SetStatus(bool _enabled)
        {
            gameObject.SetActive(_enabled);
        }
    }
}

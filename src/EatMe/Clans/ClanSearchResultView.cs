using System;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// One pooled row of the clan search results with its join button.
    /// </summary>
    public class ClanSearchResultView : MonoBehaviour
    {
        [SerializeField]
        private Text nameValue;
        [SerializeField]
        private Text descriptionValue;
        [SerializeField]
        private Text levelValue;
        [SerializeField]
        private Text trophiesValue;
        [SerializeField]
        private Text membersValue;
        [SerializeField]
        private Text joinLabel;
        [SerializeField]
        private Button joinButton;

        /// <summary>
        /// Members over the clan's limit, e.g. "12 / 30".
        /// </summary>
        private const string MEMBERS_FORMAT = "{0} / {1}";

        /// <summary>
        /// Assigned on every fill, so a reused row reports the clan it now shows.
        /// </summary>
        public Action JoinClicked;

        private void Awake()
        {
            joinButton.onClick.AddListener(OnJoinClicked);
        }

        /// <summary>
        /// An open clan is joined at once; any other asks to join, so the button says which.
        /// </summary>
        public void SetClan(ClanSearchResultEntryPD clan)
        {
            nameValue.text = clan.name;
            descriptionValue.text = clan.description;
            levelValue.text = clan.clanLevel.ToString();
            trophiesValue.text = clan.trophies.ToString();
            membersValue.text = string.Format(MEMBERS_FORMAT, clan.clanMemberCnt, clan.clanMemberLimit);
            joinLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(clan.open ? "Clan_Join" : "Clan_Request_Join");
            // A full clan takes nobody.
            joinButton.interactable = clan.clanMemberCnt < clan.clanMemberLimit;

            gameObject.SetActive(true);
        }

        public void Recycle()
        {
            gameObject.SetActive(false);
        }

        private void OnJoinClicked()
        {
            if (JoinClicked != null)
            {
                JoinClicked();
            }
        }
    }
}

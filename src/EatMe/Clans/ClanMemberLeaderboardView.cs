using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EatMe.Util;

namespace EatMe.Clans
{
    /// <summary>
    /// Member leaderboard view in the Clans Main Window
    /// </summary>
    public class ClanMemberLeaderboardView : BasicView
    {
        // the current clan level value text
        [SerializeField]
        private TextMeshProUGUI clanLevelValue;

        // the current clan's name value text
        [SerializeField]
        private Text clanNameValue;

        /// <summary>
        /// Static label next to numOfOnlinersValue.
        /// </summary>
        [SerializeField]
        private Text numOfOnlinersLabel;

        // number of online members / number of max member values cap
        [SerializeField]
        private TextMeshProUGUI numOfOnlinersValue;

        // the current clan's description value text
        [SerializeField]
        private Text clanDescriptionValue;

        // The edit button to edit current clan descriptions
        [SerializeField]
        private Button editButton;

        // the member parent that will contain all members cells
        [SerializeField]
        private Transform membersParent;

        // the member view template served as a prefab instantiator
        [SerializeField]
        private GameObject memberViewTemplate;

        // the cache field that will be used to store edited clan description data
        [SerializeField]
        private InputField cacheField;

        /// <summary>
        /// Overlay shown while members are loading, switched through SetCanvasGroupActive.
        /// </summary>
        [SerializeField]
        private CanvasGroup loadingView;

        /// <summary>
        /// Online count over total members, e.g. 3 online of 25 shows "3 / 25".
        /// </summary>
        const string NUM_OF_ONLINERS_FORMAT = "{0} / {1}";

        public event System.Action EditButtonClicked;
        public event System.Action<string> DescriptionEditSubmitted;

        #region Balsic Unity Lifecyle Methods
        private void Awake()
        {
            // subscribing self to editButton's onClick event
            editButton.onClick.AddListener(OnEditButtonClicked);
        }
        #endregion

        /// <summary>
        /// Limits the edit field to the server's maximum description length.
        /// </summary>
        public void SetDescCharacterLimit(short descriptionLengthMax)
        {
            cacheField.characterLimit = descriptionLengthMax;
        }

        public Transform GetMembersParent()
        {
            return membersParent;
        }

        public void UpdateBasicInfo(ClanInfoPD data)
        {
            // update ui values
            clanNameValue.text = data.clanName;
            // The edit button is shown only to the leader, so only the leader can start a
            // description edit.
            numOfOnlinersValue.text = string.Format(NUM_OF_ONLINERS_FORMAT, data.clanOnlineCount, data.clanTotalMemberCount);

            // if current player is the leader, allow editing
            editButton.gameObject.SetActive(data.IsLeader);

            // update level
            clanLevelValue.text = data.clanLevel.ToString("0");

            // update desc
            clanDescriptionValue.text = data.clanDescription;
        }

        #region View Handlers
        /// <summary>
        /// The listener is added on each click and removed on submit, so each edit session raises
        /// exactly one DescriptionEditSubmitted.
        /// </summary>
        protected virtual void OnEditButtonClicked()
        {
            // enable the cacheField
            cacheField.onEndEdit.AddListener(OnDescriptionEditSubmitted);

            cacheField.gameObject.SetActive(true);
            // The field starts empty, so the player types a full new description rather than
            // editing the old one.
            cacheField.text = string.Empty;
            cacheField.Select();

            // notify listeners
            if (EditButtonClicked != null)
            {
                EditButtonClicked();
            }
        }

        /// <summary>
        /// onEndEdit also fires when focus is lost, so leaving the field submits whatever it holds,
        /// even empty text.
        /// </summary>
        protected virtual void OnDescriptionEditSubmitted(string value)
        {
            // disable the cacheField
            cacheField.onEndEdit.RemoveListener(OnDescriptionEditSubmitted);
            cacheField.gameObject.SetActive(false);

            // notify controller to perform its actual action
            if (DescriptionEditSubmitted != null)
            {
                DescriptionEditSubmitted(value);
            }
        }

        /// <summary>
        /// True shows the overlay and false hides it.
        /// </summary>
        public void ShowLoadingView(bool flag)
        {
            SetCanvasGroupActive(loadingView, flag);
        }
        #endregion

        [ContextMenu("Fake Insert")]
        public void Fake_Insert()
        {

        }
    }
}

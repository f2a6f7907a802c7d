/*
 * Drives the lobby friends tab. Awake wires every button and the friend grid's row events to
 * private handlers, and each handler only re-raises a public event for whoever subscribes. Results
 * come back through the public setters: the friend list, gift count, invite and referral rewards,
 * and connect-button states. Two pieces of shared state, hasFriends and currentView, decide which
 * panel is visible. The benefit panel shows until a non-empty friend list arrives, and then the
 * view switches to the friend list. Only ToggleListViews changes currentView.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using BranoVex.Util;
using EatMe.Popup;
using EatMe.FriendList;
using System.Linq;
using EatMe.Tutorial;
using SmartLocalization;
using TMPro;
using EatMe.Util;
using EatMe.Scripts.Util;
using EatMe.UI.Bubble;

namespace EatMe.UI.Lobby {
    public class LobbyFriendsView : BasicView, ILobbyFriendsView {
        /// <summary>
        /// Both Facebook buttons in this view raise this event with false.
        /// </summary>
        public event Action<bool> OnRequestConnectToFacebook;
        public event Action OnRequestConnectToSocialNetwork;
        public event Action OnRefreshFriendsList;
        public event Action OnOpenFacebookInvite;
        public event Action OnOpenShareURL;
        public event Action<long> OnSendingGiftToFriend;
        public event Action<long> JoinFriendEvent;
        public event Action CreateFriendsRoomEvent;
        public event Action<long> NotifyFriendEvent;
        public event Action<long> OnRequestProfileData;
        public event Action OnClaimGift;
        public event Action OnRequestSendGiftToAllFriendsEvent;
        public event Action<long> OnRequestRemoveFriendEvent;

        #region ui components

        /// <summary>
        /// friendListPanel and friendBenefitPanel are shown one at a time by ToggleListViews.
        /// </summary>
        public GameObject friendListPanel;
        public GameObject friendBenefitPanel;
        public GameObject friendsBenefitGroup;
        public GameObject friendsListFooter;
        /// <summary>
        /// Hidden by UpdateGiftCount once the count reaches MAX_GIFT_COUNT.
        /// </summary>
        public GameObject giftProgressBarTooltip;
        /// <summary>
        /// Visible only while the friend list view is active.
        /// </summary>
        public GameObject giftBox;

        //Buttons----------------------------------------
        public Button fbConnectButton;
        public Button socialConnectButton;
        public Button startFriendsGameButton;
        public Button inviteButton;
        public Button shareButton;
        public Button searchButton;
        /// <summary>
        /// GCButton and GPGButton raise the same request as socialConnectButton, and Awake hides
        /// GCButton.
        /// </summary>
        public Button GCButton;
        public Button GPGButton;
        public Button FBButton;
        public Button InviteUiButton;
        public Button ShareUiButton;
        public Button CollectGiftButton;
        public Button SendAllGiftButton;
        public Button progressBarTooltipButton;
        //Text-------------------------------------------
        public Text SocialConnectText;
        public Text FacebookConnectText;
        public Text FacebookInviteText;
        public Text SearchByIdText;
        public Text ShareText;
       
        /// <summary>
        /// Filled by UpdateOnlineCount using FRIENDS_COUNT_FORMAT.
        /// </summary>
        public Text FiendOnlineCountText;
        public LobbyFriendsGridView friendGridView;
        public TextMeshProUGUI inviteProgressText,inviteRewardText,referralRewardText;
        public Slider inviteProgressBar;
        public Text inviteEarnText1,inviteEarnText2,referralEarnText1,referralEarnText2;

        /// <summary>
        /// Entry i gets key Friends_Benefit{i}, so list order must match keys 0, 1, 2 and so on.
        /// </summary>
        public List<Text> benfitsTexts;
        public TextMeshProUGUI GiftCountText;
        public BubbleMsgViewData ProgressBarTooltipViewData;
        public Image GiftCountProgressBar;

        #endregion

        int giftRequestCount;
        /// <summary>
        /// For example, a count of 3 renders as "3/5".
        /// </summary>
        const string GIFT_PROGRESS_COUNT_FORMAT = "{0}/{1}";
        /// <summary>
        /// TextMeshPro sprite tag whose index is the CurrencyType's integer value, so sprite order
        /// must match the enum. For example, 100 with currency value 2 gives "100&lt;sprite=2&gt;".
        /// </summary>
        const string INVITE_HINT_REWARD_FORMAT = "{0}<sprite={1}>";
        /// <summary>
        /// For example, 3 of 10 friends online gives "Online Friends: 3/10".
        /// </summary>
        const string FRIENDS_COUNT_FORMAT = "Online Friends: {0}/{1}";
        /// <summary>
        /// The collect button is enabled from this many gifts upward.
        /// </summary>
        const int MIN_GIFT_COUNT = 1;
        /// <summary>
        /// Caps the displayed gift count and the progress fill, and hides the tooltip at or above
        /// it.
        /// </summary>
        const int MAX_GIFT_COUNT = 5;
        /// <summary>
        /// Set only by SetFriendsList, so it stays false until the first list arrives.
        /// </summary>
        bool hasFriends;
        string socialPlatform;
        /// <summary>
        /// Defaults to Benefit, which matches the panels Awake activates.
        /// </summary>
        private ViewType currentView;

        enum ViewType { Benefit, FriendList, GiftRequestList }


        #region mono events

        private void Awake() {

            fbConnectButton.onClick.AddListener(ConnectToFB);

            socialConnectButton.onClick.AddListener(ConnectToSocial);

            inviteButton.onClick.AddListener(InviteFBFriends);
            shareButton.onClick.AddListener(OnShareClicked);
            progressBarTooltipButton.onClick.AddListener(ProgressBarTooltipClicked);
            startFriendsGameButton.onClick.AddListener(CreateFriendsRoom);
            searchButton.onClick.AddListener(OnSearchButtonClicked);

            GCButton.onClick.AddListener(ConnectToSocial);
            GPGButton.onClick.AddListener(ConnectToSocial);
            FBButton.onClick.AddListener(ConnectToFB);

            InviteUiButton.onClick.AddListener(InviteFBFriends);
            ShareUiButton.onClick.AddListener(OnShareClicked);
            CollectGiftButton.onClick.AddListener(OnCollectGiftClicked);
            SendAllGiftButton.onClick.AddListener(OnRequestSendAllGift);

            friendGridView.OnNotifyEvent += OnNotifyFriend;
            friendGridView.OnJoinEvent += OnJoinFriend;
            friendGridView.OnRequestProfileEvent += OnRequestPlayerProfile;
            friendGridView.OnRequestSendGiftEvent += OnSendingGift;
            friendGridView.OnRequestRemoveFriendEvent += OnRequestRemoveFriend;

            friendListPanel.SetActive(false);
            friendBenefitPanel.SetActive(true);

            // Outside WebGL this shows the connect button and hides invite; on WebGL invite is
            // always shown.
            SetFbConnectButtonState(true);
            // SetGCButtonState
            GCButton.gameObject.SetActive(false);
            //SetSocialConnectButtonState
            SetSocialConnectButtonState(true);
            // Must be set before Localization, which formats it into the social connect text.
            socialPlatform = GetLocalization("GooglePlay");

            // These two stay hidden until ToggleListViews runs with friends present.
            SendAllGiftButton.gameObject.SetActive(false);
            startFriendsGameButton.gameObject.SetActive(false);
            Localization();
        }

        void Localization() {
            inviteEarnText1.text = GetLocalization("Friend_Earn_1");
            inviteEarnText2.text = GetLocalization("Friend_InviteEarn_2");
            referralEarnText1.text = GetLocalization("Friend_Earn_1");
            referralEarnText2.text = GetLocalization("Friend_ReferralEarn_2");
            SocialConnectText.text = string.Format(GetLocalization("Friend_SocialConnect"), socialPlatform);
            FacebookConnectText.text = GetLocalization("Friend_Connect");
            FacebookInviteText.text = GetLocalization("Friend_FacebookInvite");
            SearchByIdText.text = GetLocalization("Friend_SeachId");
            ShareText.text = GetLocalization("Friend_Share");
            for (int i = 0; i < benfitsTexts.Count; i++) {
                benfitsTexts[i].text = GetLocalization(string.Format("Friends_Benefit{0}", i));
            }
        }

        #endregion

        #region button events
        /// <summary>
        /// Each handler below is a no-op when nothing has subscribed to its event.
        /// </summary>
        private void ConnectToFB() {
            if (OnRequestConnectToFacebook != null)
                OnRequestConnectToFacebook(false);
        }

        private void ConnectToSocial() {
            if (OnRequestConnectToSocialNetwork != null)
                OnRequestConnectToSocialNetwork();
        }

        public void InviteFBFriends() {
            if (OnOpenFacebookInvite != null)
                OnOpenFacebookInvite();
        }

        /// <summary>
        /// Handled here directly by opening the popup, not raised as an event.
        /// </summary>
        private void OnSearchButtonClicked() {
            MonoSingleton<PopupManager>.Instance.Open<SearchByIdPopupController>();
            PopupController<SearchByIdPopupController>.Instance.Show();
        }

        private void OnRequestSendAllGift() {
            if (OnRequestSendGiftToAllFriendsEvent != null)
                OnRequestSendGiftToAllFriendsEvent();
        }

        private void OnCollectGiftClicked() {
            if (OnClaimGift != null)
                OnClaimGift();
        }

        private void OnRequestRemoveFriend(long playerId) {
            if (OnRequestRemoveFriendEvent != null)
                OnRequestRemoveFriendEvent(playerId);
        }

        private void OnSendingGift(long id) {
            if (OnSendingGiftToFriend != null)
                OnSendingGiftToFriend(id);
        }

        private void OnRequestPlayerProfile(long playerId) {
            if (OnRequestProfileData != null)
                OnRequestProfileData(playerId);
        }

        private void OnNotifyFriend(long playerId) {
            if (NotifyFriendEvent != null)
                NotifyFriendEvent(playerId);
        }

        private void CreateFriendsRoom() {
            if (CreateFriendsRoomEvent != null)
                CreateFriendsRoomEvent();
        }

        private void OnJoinFriend(long playerId) {
            if (JoinFriendEvent != null)
                JoinFriendEvent(playerId);
        }

        private void ProgressBarTooltipClicked() {
            // The message is formatted with MAX_GIFT_COUNT; for example, a "{0}" in the text
            // becomes 5.
            Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(ProgressBarTooltipViewData, string.Format(LanguageManager.Instance.GetTextValue("Progress_Bar_Tooltip"), MAX_GIFT_COUNT)));
        }
        #endregion

        private void OnSocialConnected() {
            SetSocialConnectButtonState(false);
        }

        private void OnRefreshList() {
            if (OnRefreshFriendsList != null)
                OnRefreshFriendsList();
        }

        /// <summary>
        /// When logged in to Facebook, the connect button hides and the invite button shows, except
        /// on WebGL.
        /// </summary>
        public void Refresh() {
            SetFbConnectButtonState(!FB.IsLoggedIn);
            ShowFriendList();
        }

        /// <summary>
        /// The switch uses the hasFriends value from the last SetFriendsList. It is the new value
        /// only if a subscriber answers the refresh event synchronously.
        /// </summary>
        public void ShowFriendList() {
            OnRefreshList();
            if (hasFriends) ToggleListViews(ViewType.FriendList);
        }

        /// <summary>
        /// For example, FriendList with no friends shows the list panel and gift box but keeps the
        /// start-game and send-all buttons hidden.
        /// </summary>
        private void ToggleListViews(ViewType view) {
            BranoVex.Util.Debug.Log("=============ToggleListViews :: isFriendList :: " + view);
            currentView = view;
            giftBox.SetActive(view == ViewType.FriendList);
            friendBenefitPanel.SetActive(view == ViewType.Benefit);
            friendListPanel.SetActive(view == ViewType.FriendList);
            startFriendsGameButton.gameObject.SetActive(hasFriends && view == ViewType.FriendList);
            SendAllGiftButton.gameObject.SetActive(hasFriends && view == ViewType.FriendList);
        }

        public void OnShareClicked() {
            if (OnOpenShareURL != null)
                OnOpenShareURL();
        }

        /// <summary>
        /// For example, (2, 5) shows "2/5" and sets a slider with maximum 5 and value 2.
        /// </summary>
        public void SetReferralFriendsCount(int totalInvites, int maxIvites) {
            inviteProgressText.text = totalInvites + "/" + maxIvites;
            inviteProgressBar.maxValue = maxIvites;
            inviteProgressBar.value = totalInvites;
        }

        /// <summary>
        /// Sorts by name first, then by online status and then gift availability, both descending.
        /// LINQ ordering is stable, so names stay alphabetical within each group. A null array
        /// throws.
        /// </summary>
        public void SetFriendsList(FriendData[] friends) {
            var friendsList= friends.OrderBy(x => x.Name).ToList();
            hasFriends = friendsList.Count > 0;
            var sortFriendsList = friendsList.OrderByDescending(player => player.IsOnline).ThenByDescending(player => player.IsSendGiftAvailable);
            friendGridView.UpdateFriendList(sortFriendsList.ToArray());
            // Switches only away from the benefit view. An empty list leaves the current view
            // unchanged.
            if (hasFriends && currentView == ViewType.Benefit) {
                ToggleListViews(ViewType.FriendList);
            }
            BranoVex.Util.Debug.Log("PWF : UpdateFriendsList " + friendsList.Count + " active self? : " + gameObject.activeSelf);
            UpdateOnlineCount(friendsList);
        }

        /// <summary>
        /// On WebGL the argument is ignored.
        /// </summary>
        public void SetFbConnectButtonState(bool enabled) {
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                inviteButton.gameObject.SetActive(true);
                fbConnectButton.gameObject.SetActive(false);
            }
            else {
                fbConnectButton.gameObject.SetActive(enabled);
                inviteButton.gameObject.SetActive(!enabled);
            }
        }

        public void SetSocialConnectButtonState(bool enabled) {
            // Never shown on WebGL.
            socialConnectButton.gameObject.SetActive(Application.platform != RuntimePlatform.WebGLPlayer && enabled);
        }

        public void SetFBInviteRewardAmount(int amt, CurrencyType cur) {
            inviteRewardText.text = string.Format(INVITE_HINT_REWARD_FORMAT, amt, (int)cur);
        }

        public void SetFBReferralRewardAmount(int amt, CurrencyType cur) {
            referralRewardText.text = string.Format(INVITE_HINT_REWARD_FORMAT, amt, (int)cur);
        }

        /// <summary>
        /// For example, a count of 3 gives "3/5", fill 0.6, tooltip on and collect enabled. A count
        /// of 7 gives "5/5", fill 1 and tooltip off. A count of 0 disables collect.
        /// </summary>
        public void UpdateGiftCount(int count) {
            progressBarTooltipButton.gameObject.SetActive(count < MAX_GIFT_COUNT);
            giftProgressBarTooltip.gameObject.SetActive(count < MAX_GIFT_COUNT);
            CollectGiftButton.interactable = count >= MIN_GIFT_COUNT;
            GiftCountText.text = string.Format(GIFT_PROGRESS_COUNT_FORMAT, Mathf.Min(count, MAX_GIFT_COUNT), MAX_GIFT_COUNT);
            GiftCountProgressBar.fillAmount = Mathf.Clamp01(count / (float)MAX_GIFT_COUNT);
        }

        /// <summary>
        /// For an empty list the text shows "0/0" and the send-all button becomes non-interactable.
        /// </summary>
        void UpdateOnlineCount(List<FriendData> friendsList) {
            int OnlineCount = friendsList.Count(t => t.IsOnline);
            FiendOnlineCountText.text = string.Format(FRIENDS_COUNT_FORMAT, OnlineCount, friendsList.Count);
            // Send-all is interactable when at least one friend can currently receive a gift.
            bool isGiftRequestAvailable = friendsList.Any(friendData => friendData.IsSendGiftAvailable == true);
            SendAllGiftButton.interactable = isGiftRequestAvailable;
        }

    }
}

/*
 * Runs the friends lobby page. It listens to login, friend, gift and game-state services for its
 * whole life, but the page view exists only between LoadView and UnloadView. Service updates are
 * therefore cached in fields (connection flags, invite and referral rewards, gift count) and
 * pushed to the view only when one exists. LoadView wires the view's buttons to services and then
 * replays every cached value. The view is unloaded when a table starts while the page is hidden.
 * Each activation refreshes the view and shows pending friend requests.
 */
using Assets.EatMe.Scripts.PlayingTogether;
using BranoVex.Auth;
using EatMe.Config;
using EatMe.GameData;
using EatMe.Gifting;
using EatMe.FriendList;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Lobby;
using EatMe.Util;
using BranoVex.Share;
using BranoVex.Util;
using Calleza.Enums;
using UnityEngine;
using EatMe.Analytics;
using EatMe.GameState;

public class LobbyFriendsPageController : BasicController<LobbyFriendsView>, ILobbyPageController
{
    /// <summary>
    /// Set only by ShowPage; it gates both the table-state unload and the back-button exit.
    /// </summary>
    private bool IsPageShowing;

    /// <summary>
    /// Cached so that LoadView can restore the social and Facebook button states on a freshly
    /// loaded view.
    /// </summary>
    private bool IsConnectedToSocial;
    private bool IsConnectedToFacebook;

    /// <summary>
    /// Last rewards and gift count received from services, replayed into the view by LoadView.
    /// Before any update arrives they keep their default values.
    /// </summary>
    private int inviteReward;
    private int referralReward;
    private CurrencyType inviteCurrency;
    private CurrencyType referralCurrency;
    private sbyte giftCount;

    /// <summary>
    /// Format string whose only placeholder OnShowShareDialog fills with the player's id.
    /// </summary>
    private const string FRIENDS_SHARE_LINK_FORMAT = "Check out EatMe.io! https://app.adjust.com/TRACKER_TOKEN?label={0}";

    public Transform ViewTransform { get { return View.GetTransform(); } }

    public PageType pageType { get { return PageType.FRIENDS; } }

    public override void Initialize()
    {
        // The lambda reads the login service's Facebook state at each auth success, rather than a
        // value captured at registration.
        BranoVex.Network.Server.INSTANCE.AuthServer.OnAuthSuccess += () => OnFacebookConnectUpdate(MonoSingleton<LoginService>.Instance.IsLoggedInToFacebook);
        MonoSingleton<LoginService>.Instance.OnConnectedToSocialNetwork += OnConnectedToSocialNetwork;
        MonoSingleton<LoginService>.Instance.OnFacebookConnectUpdate += OnFacebookConnectUpdate;
        Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += UpdateFriendReferralCount;
        Singleton<FriendService>.Instance.OnUpdateFriendReferralCount += UpdateFriendReferralCount;
        Singleton<FriendService>.Instance.BroadcastUpdatedFriendsListEvent += UpdatedFriendsList;
        Singleton<FriendService>.Instance.OnUpdateFBInviteReward += UpdateFBInviteReward;
        Singleton<FriendService>.Instance.OnUpdateFBReferralReward += UpdateFBReferralReward;
        Singleton<GiftService>.Instance.OnSelfGiftCountUpdated += OnSelfGiftCountUpdated;
        Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
        MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackButtonClicked;
    }

    /// <summary>
    /// Stores the value first and updates the view only if it is loaded, so an update received
    /// while unloaded still reaches the next loaded view. The two reward handlers below follow the
    /// same pattern.
    /// </summary>
    private void OnSelfGiftCountUpdated(sbyte count)
    {
        giftCount = count;
        if (View != null)
        {
            View.UpdateGiftCount(count);
        }
    }

    private void UpdateFBReferralReward(int reward, CurrencyType currency)
    {
        referralReward = reward;
        referralCurrency = currency;
        if (View != null)
        {
            View.SetFBReferralRewardAmount(reward, currency);
        }
    }

    private void UpdateFBInviteReward(int reward, CurrencyType currency)
    {
        inviteReward = reward;
        inviteCurrency = currency;
        if (View != null)
        {
            View.SetFBInviteRewardAmount(reward, currency);
        }
    }

    internal override void LoadView()
    {
        base.LoadView();
        // Events that need no extra arguments go straight to service methods; notify, join,
        // gift-to-all and share go through local handlers that shape the call.
        View.OnOpenFacebookInvite += MonoSingleton<LoginService>.Instance.SendAppRequestToFbFriends;
        View.OnOpenShareURL += OnShowShareDialog;
        View.OnRefreshFriendsList += Singleton<FriendService>.Instance.RefreshFriendsStatus;
        View.OnRequestConnectToFacebook += MonoSingleton<LoginService>.Instance.ConnectToFacebook;
        View.OnRequestConnectToSocialNetwork += MonoSingleton<LoginService>.Instance.LoginToSocialPlatform;

        View.NotifyFriendEvent += NotifyFriendEvent;
        View.CreateFriendsRoomEvent += Singleton<CreateFriendsRoomService>.Instance.Initialization;
        View.JoinFriendEvent += JoinFriendEvent;
        View.OnRequestProfileData += Singleton<FriendService>.Instance.RequestProfileData;
        View.OnSendingGiftToFriend += Singleton<GiftService>.Instance.SendGift;
        View.OnRequestSendGiftToAllFriendsEvent += OnRequestSendGiftToAllFriends;
        View.OnClaimGift += Singleton<GiftService>.Instance.ClaimGift;
        View.OnRequestRemoveFriendEvent += Singleton<FriendService>.Instance.RequestRemoveFriend;


        // Social state is replayed only when it was set, since OnConnectedToSocialNetwork can only
        // switch that button off.
        if (IsConnectedToSocial)
        {
            OnConnectedToSocialNetwork();
        }

        // Replaying cached values through the normal handlers reuses their view updates; each
        // handler simply re-stores the same value.
        OnFacebookConnectUpdate(IsConnectedToFacebook);

        UpdateFBReferralReward(referralReward, referralCurrency);
        UpdateFBInviteReward(inviteReward, inviteCurrency);
        OnSelfGiftCountUpdated(giftCount);
        UpdatedFriendsList();
        UpdateFriendReferralCount();
    }

    internal override void UnloadView()
    {
        if (View != null)
        {
            View.OnOpenFacebookInvite -= MonoSingleton<LoginService>.Instance.SendAppRequestToFbFriends;
            View.OnOpenShareURL -= OnShowShareDialog;
            View.OnRefreshFriendsList -= Singleton<FriendService>.Instance.RefreshFriendsStatus;
            View.OnRequestConnectToFacebook -= MonoSingleton<LoginService>.Instance.ConnectToFacebook;
            View.OnRequestConnectToSocialNetwork -= MonoSingleton<LoginService>.Instance.LoginToSocialPlatform;

            View.NotifyFriendEvent -= NotifyFriendEvent;
            View.CreateFriendsRoomEvent -= Singleton<CreateFriendsRoomService>.Instance.Initialization;
            View.JoinFriendEvent -= JoinFriendEvent;
            View.OnRequestProfileData -= Singleton<FriendService>.Instance.RequestProfileData;
            View.OnSendingGiftToFriend -= Singleton<GiftService>.Instance.SendGift;
            View.OnRequestSendGiftToAllFriendsEvent -= OnRequestSendGiftToAllFriends;

            base.UnloadView();
        }
    }

    private void NotifyFriendEvent(long friendId)
    {
        // The service takes an array, so the single friend is wrapped in a one-element array.
        Singleton<FriendService>.Instance.SendFriendNotification(new long[] { friendId });
    }

    private void JoinFriendEvent(long friendId)
    {
        Singleton<JoinFriendsRoomService>.Instance.Initialization(friendId);
    }

    private void OnRequestSendGiftToAllFriends()
    {
        // Friends are processed in batches of 10 through the task manager, and those whose
        // IsSendGiftAvailable is false are skipped.
        MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.ExecuteInBatches<FriendData>(Singleton<FriendService>.Instance.GetFriends(), (data) =>
        {
            if (data.IsSendGiftAvailable)
            {
                Singleton<GiftService>.Instance.SendGift(data.PlayerId);
            }
        }, 10, string.Empty, null);
    }

    private void OnShowShareDialog()
    {
        // The player id fills the share text's placeholder, and an analytics event is sent after
        // the share call.
        Share.ShareText(string.Format(FRIENDS_SHARE_LINK_FORMAT, GameDataContainer.PlayerData.PlayerId));
        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.INVITE_FRIEND_THROUGH_SHARE);
    }

    private void UpdatedFriendsList()
    {
        if (View != null)
        {
            // The list shown is the service's validated friend data, not the GetFriends list used
            // for gifting to all.
            View.SetFriendsList(Singleton<FriendService>.Instance.GetValidatedFriendDatas());
        }
    }

    private void UpdateFriendReferralCount()
    {
        if (View != null)
        {
            // Shows the referrals made so far against the configured invite limit.
            int totalReferralFriends = GameDataContainer.PlayerData.TotalFriendReferrals;
            int maxReferralFriends = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.MAX_FRIEND_INVITE_LIMIT);
            View.SetReferralFriendsCount(totalReferralFriends, maxReferralFriends);
        }
    }

    private void OnGameStateUpdated(GameState state)
    {
        // A table start frees the view only when this page is hidden.
        if (state == GameState.TABLE && !IsPageShowing)
        {
            UnloadView();
        }
    }

    private void OnConnectedToSocialNetwork()
    {
        IsConnectedToSocial = true;

        if (View != null)
        {
            View.SetSocialConnectButtonState(false);
        }
    }

    private void OnFacebookConnectUpdate(bool isConnected)
    {
        IsConnectedToFacebook = isConnected;

        if (View != null)
        {
            // The connect button is shown only while not connected.
            View.SetFbConnectButtonState(!isConnected);
        }

        // Checks the login service rather than the argument, so a Facebook login also marks the
        // social network as connected.
        if (MonoSingleton<LoginService>.Instance.IsLoggedInToFacebook)
        {
            OnConnectedToSocialNetwork();
        }
    }

    public void ShowPage(bool flag)
    {
        IsPageShowing = flag;

        SetActive(flag);
    }

    /// <summary>
    /// Both ShowPage and any direct SetActive(true) refresh the view and show the friend request
    /// popup with the service's pending requests.
    /// </summary>
    public override void SetActive(bool flag)
    {
        base.SetActive(flag);
        if (flag)
        {
            View.Refresh();
            PopupController<FriendRequestPopupController>.Instance.Show(Singleton<FriendService>.Instance.FriendRequests);
        }
    }

    private void OnAndroidBackButtonClicked()
    {
        // On this page, back always requests an exit, since the page has no sub-pages.
        if (Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY && IsPageShowing)
        {
            MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
        }
    }
}

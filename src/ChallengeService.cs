/*
 * Keeps the client's copy of each challenge's state, keyed by template id, and is the link between
 * the server's challenge packets and the lobby UI. Join, play and claim requests go out as
 * packets. Replies come back through the [PacketListener] methods, which store or update
 * challengeDatas, raise events for views and open level-up or reward popups. PlayerPrefs holds
 * each template's availability plus a global flag, so a challenge that newly becomes available
 * raises OnNewChallengeAvailabled. Icons come from ResourcesService, or, for web icons, from a
 * single coroutine that drains a download queue, caches sprites and then raises
 * UpdateChallangesDataEvent.
 */
using EatMe.Analytics;
using EatMe.Lobby;
using EatMe.Config;
using EatMe.FishBowl;
using EatMe.Movement;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using EatMe.Scripts.Util;
using EatMe.Scripts;
using Assets.EatMe.Scripts;

public class ChallengeService : Singleton<ChallengeService> {

    /// <summary>
    /// Set only when info arrives for a template that is already stored. It becomes true when the
    /// new lvl exceeds the stored ChallengeLevel. A first packet for a template leaves the previous
    /// value in place.
    /// </summary>
    private bool leveledUp;

    /// <summary>
    /// Localized once in OnInitialized. The three place texts feed LeaderboardPositionName, and
    /// challengeNameText is used as a format string that takes the challenge name as {0}.
    /// </summary>
    private string firstPlaceText;
    private string secondPlaceText;
    private string thirdPlaceText;
    private string challengeNameText;

    /// <summary>
    /// Builds the localization key for a challenge type's info text, so KILL_STREAK_CHALLENGE_ICON
    /// becomes KILL_STREAK_CHALLENGE_ICON_INFO.
    /// </summary>
    private const string CHALLENGE_TYPE_INFO_KEY = "{0}_INFO";

    /// <summary>
    /// Analytics keys. With challenge name Reef at level 2 they format to Reef:Level_2:Lives and
    /// Reef:Level_2:Progress.
    /// </summary>
    private const string LEVEL_LIVES = "{0}:Level_{1}:Lives";
    private const string LEVEL_PROGRESS = "{0}:Level_{1}:Progress";

    /// <summary>
    /// Holds the latest SM_CHALLENGE_INFO per template id. OnReceivedChallengesInfo adds or
    /// replaces entries, and OnReceivedChallengeUpdateInfo mutates the stored object in place.
    /// </summary>
    private readonly Dictionary<int, SM_CHALLENGE_INFO> challengeDatas = new Dictionary<int, SM_CHALLENGE_INFO>();
    /// <summary>
    /// Sprites for WEB_URL icons per template id; entries are only added through
    /// CreateSpriteByTexture2D.
    /// </summary>
    private readonly Dictionary<int, Sprite> streamingChallengeIcons = new Dictionary<int, Sprite>();

    /// <summary>
    /// Per-template PlayerPrefs key storing the last known availability as 1 or 0. The global
    /// notification key stays 1 until EnableChallengeNotification(false) clears it.
    /// </summary>
    private const string CHALLENGE_AVAILABLE_FORMAT = "CHALLENGE_AVAILABLE_{0}";
    private const string CHALLENGE_NOTIFICATION_KEY = "CHALLENGE_NOTIFICATION";
    private const string CHALLENGE_WEBICON_FORMAT = "challenge_webicon_{0}.png";

    public bool HasBeenLeveledUp { get { return leveledUp; } }

    public event Action OnClaimRewardCompletedEvent;
    public event Action NotEnoughShellsPopupEvent;
    public event Action RefreshChallengeInfoViewEvent;
    public event Action<SM_CHALLENGE_INFO> StartedChallengeEvent;
    public event Action<SM_CHALLENGE_INFO> UpdateChallangesDataEvent;

    public event Action OnNewChallengeAvailabled;

    public IEnumerable<SM_CHALLENGE_INFO> GetChallengesData() {
        return challengeDatas.Values;
    }

    /// <summary>
    /// Returns the first stored challenge whose Joined is set, or the default value when none is
    /// joined.
    /// </summary>
    public SM_CHALLENGE_INFO GetJoinedChallenge() {
        return challengeDatas.Values.FirstOrDefault(data => data.Joined);
    }

    protected override void OnInitialized() {
        base.OnInitialized();

        firstPlaceText = LanguageManager.Instance.GetTextValue("First_Place");
        secondPlaceText = LanguageManager.Instance.GetTextValue("Second_Place");
        thirdPlaceText = LanguageManager.Instance.GetTextValue("Third_Place");
        challengeNameText = LanguageManager.Instance.GetTextValue("Challenge_Name");

        // Registers this instance with Server, which is what lets the [PacketListener] handlers
        // below receive their packets.
        Server.INSTANCE.RegisterPacketListeners(this);
    }

    public void JoinChallengeRequest(SM_CHALLENGE_INFO challengeData) {
        Server.INSTANCE.SendPacket(new CM_CHALLENGE_START {templateId = challengeData.TemplateId});
    }

    public void StartChallengeBattleRequest(sbyte challengeId, sbyte fishId, sbyte fishSkinId) {
        // Clears the saved battle region to -1 first. The fish selection, skin selection and play
        // request are then sent in that order, and the play request carries the player's
        // always-move and joystick settings.
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_REGION_ID, -1);
        Server.INSTANCE.SendPacket(new CM_SELECT_FISH { fishId = fishId });
        Server.INSTANCE.SendPacket(new CM_SELECT_SKIN { fishId = fishId, skinId = fishSkinId });
        Server.INSTANCE.SendPacket(new CM_PLAY_CHALLENGE {
            templateId = challengeId,
            alwaysMove = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE),
            isJoystick = MonoSingleton<ConfigService>.Instance.GetConfigEnum<MovementType>(ConfigNames.DEFAULT_CONTROLS) == MovementType.JOYSTICK,
        });
        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CHALLENGE, challengeId);
    }

    public void ClaimRewardRequest(short id) {
        Server.INSTANCE.SendPacket(new CM_CHALLENGE_CLAIM { templateId = id });

        // Requires id to have arrived through SM_CHALLENGE_INFO, because the indexer throws
        // KeyNotFoundException otherwise; by then the claim packet has already been sent.
        SM_CHALLENGE_INFO packet = challengeDatas[id];
        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.CHALLENGE_RESULT, string.Format(LEVEL_LIVES, packet.ChallengeName, packet.ChallengeLevel), packet.CurrentLives);
        // Reports progress as a fraction, so stage 3 of 5 is sent as 0.6.
        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.CHALLENGE_RESULT, string.Format(LEVEL_PROGRESS, packet.ChallengeName, packet.ChallengeLevel), packet.GetCurrentStage() / (float)packet.GetTotalStages());
    }

    public void RefreshChallengeInfoView() {
        if (RefreshChallengeInfoViewEvent != null) {
            RefreshChallengeInfoViewEvent();
        }
    }

    /// <summary>
    /// Shared by the SUCCESS and ALREADY_STARTED responses. A template that has not been received
    /// yet is ignored and no event is raised.
    /// </summary>
    private void StartChallenge(int templateId) {
        SM_CHALLENGE_INFO data;
        if (challengeDatas.TryGetValue(templateId, out data)) {
            if (StartedChallengeEvent != null) {
                StartedChallengeEvent(data);
            }
        }
    }

    private void OnClaimRewardCompleted() {
        if (OnClaimRewardCompletedEvent != null) {
            OnClaimRewardCompletedEvent();
        }
        // Unsubscribes itself, so the close handler added in OnClaimRewardResponse fires once per
        // successful claim.
        PopupController<FishBowlRewardPopupController>.Instance.OnFishBowlRewardPopupCloseEvent -= OnClaimRewardCompleted;
    }

    private string GetChallengeName(string challengeName) {
        return string.Format(challengeNameText, challengeName);
    }

    /// <summary>
    /// EAT_FISHES passes typeParameter as a plain number. The fishy, deep-sea and random types turn
    /// it into a place name. Every other type formats only totalBattles. totalBattles always comes
    /// last.
    /// </summary>
    private string GetChallengeMissionText(ChallengeIconType challengeType, SByte typeParameter, int totalBattles) {
        if (challengeType == ChallengeIconType.EAT_FISHES_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(challengeType.ToString()), typeParameter, totalBattles);
        } else if (challengeType == ChallengeIconType.FISHY_CHALLENGE_ICON ||
                        challengeType == ChallengeIconType.DEEP_SEA_CHALLENGE_ICON ||
                        challengeType == ChallengeIconType.RANDOM_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(challengeType.ToString()), LeaderboardPositionName(typeParameter), totalBattles);
        } else {
            return string.Format(LanguageManager.Instance.GetTextValue(challengeType.ToString()), totalBattles);
        }
    }

    /// <summary>
    /// The argument order varies by type. Deep-sea and puffed-up pass the place name and then
    /// lives, kill-streak passes lives only, eat-fishes passes lives and then the raw parameter,
    /// and the rest pass lives and then the place name.
    /// </summary>
    private string GetCardChallengeInfoButtonText(ChallengeIconType challengeType, SByte lives, SByte typeParameter) {
        if (challengeType == ChallengeIconType.DEEP_SEA_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), LeaderboardPositionName(typeParameter), lives);
        } else if (challengeType == ChallengeIconType.PUFFED_UP_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), LeaderboardPositionName(typeParameter), lives);
        } else if (challengeType == ChallengeIconType.KILL_STREAK_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives);
        } else if (challengeType == ChallengeIconType.EAT_FISHES_CHALLENGE_ICON) {
            return string.Format(LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives, typeParameter);
        } else {
            return string.Format(LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives, LeaderboardPositionName(typeParameter));
        }
    }

    /// <summary>
    /// Maps positions 1 to 3 to the cached texts. Any other value yields an empty string.
    /// </summary>
    private string LeaderboardPositionName(SByte position) {
        string positionName = string.Empty;
        switch (position) {
            case 1:
                positionName = firstPlaceText;
                break;
            case 2:
                positionName = secondPlaceText;
                break;
            case 3:
                positionName = thirdPlaceText;
                break;
        }

        return positionName;
    }

    #region Packet Listener Functions
    [PacketListener]
    private void OnReceivedChallengesInfo(SM_CHALLENGE_INFO packet) {
        UnityEngine.Debug.Log("[Challenge Service] OnReceivedChallengesInfo.");

        SM_CHALLENGE_INFO oldData;
        if (challengeDatas.TryGetValue(packet.templateId, out oldData)) {
            // Compared against the stored entry before it is replaced, so a packet at level 4 over
            // a stored level 3 counts as a level-up.
            leveledUp = packet.lvl > oldData.ChallengeLevel;

            // Refresh challengeDatas[packet.templateId]
            challengeDatas[packet.templateId] = packet;

            if (leveledUp) {
                PopupController<ChallengeLevelUpPopupController>.Instance.Show(packet);
                PopupController<ChallengeLevelUpPopupController>.Instance.QueueShow();
            }

            // Only known templates broadcast here; a template's first packet is stored without
            // raising UpdateChallangesDataEvent.
            BoardcastUpdateChallenge(packet);
        } else {
            challengeDatas.Add(packet.templateId, packet);
        }

        // new challenge open
        if (PlayerPrefs.GetInt(CHALLENGE_NOTIFICATION_KEY, 0) == 1 || (packet.Available && PlayerPrefs.GetInt(string.Format(CHALLENGE_AVAILABLE_FORMAT, packet.templateId), 0) != 1)) {
            EnableChallengeNotification(true);

            if (OnNewChallengeAvailabled != null) {
                OnNewChallengeAvailabled();
            }
        }

        // Saved after the check, so the next packet for the same template compares against this
        // one's availability.
        PlayerPrefs.SetInt(string.Format(CHALLENGE_AVAILABLE_FORMAT, packet.templateId), packet.Available ? 1 : 0);
    }

    [PacketListener]
    private void OnReceivedChallengeUpdateInfo(SM_CHALLENGE_UPDATE packet) {
        UnityEngine.Debug.Log("[Challenge Service] OnReceivedChallengeUpdateInfo.");

        SM_CHALLENGE_INFO challengeData;
        if (challengeDatas.TryGetValue(packet.templateId, out challengeData)) {
            // Updates the stored object itself, so any view already holding it sees the change.
            // Updates for unknown templates are dropped.
            challengeData.UpdatePacket(packet);

            BoardcastUpdateChallenge(challengeData);
        }
    }

    [PacketListener]
    private void OnReceivedChallengeStartResponse(SM_CHALLENGE_START_RESPONSE packet) {
        switch (packet.response) {
            case ChallengeStartResponse.SUCCESS: {
                    StartChallenge(packet.templateId);
                    BranoVex.Util.Debug.Log("OnReceivedChallengeStartResponse() -> SUCCESS");
                }
                break;

            case ChallengeStartResponse.ALREADY_STARTED: {
                    StartChallenge(packet.templateId);
                    BranoVex.Util.Debug.Log("OnReceivedChallengeStartResponse() -> ALREADY_STARTED");
                }
                break;

            // ERROR and INVALID below are only logged, and nothing is raised for the UI.
            case ChallengeStartResponse.NOT_ENOUGH_CURRNCY: {
                    if (NotEnoughShellsPopupEvent != null) {
                        NotEnoughShellsPopupEvent();
                    }
                    BranoVex.Util.Debug.Log("OnReceivedChallengeStartResponse() -> NOT_ENOUGH_CURRNCY");
                }
                break;

            case ChallengeStartResponse.ERROR: {
                    BranoVex.Util.Debug.LogWarningFormat("OnReceivedChallengeStartResponse() -> ERROR");
                }
                break;

            case ChallengeStartResponse.INVALID: {
                    BranoVex.Util.Debug.LogWarningFormat("OnReceivedChallengeStartResponse() -> INVALID");
                }
                break;
        }
    }
    #endregion Packet Listener Functions

    #region Send Packet Functions
    [PacketListener]
    private void OnClaimRewardResponse(SM_CHALLENGE_CLAIM_RESPONSE packet) {
        if (packet.response == ChallengeClaimResponse.SUCCESS) {
            // fishbowl render
            var rewardDatas = Singleton<FishBowlService>.Instance.GenerateFishBowlRewardData(packet.rewards, FishBowlRarity.CHALLENGE);

            // Paired with the self-removal in OnClaimRewardCompleted, so this handler runs once
            // for each popup close.
            PopupController<FishBowlRewardPopupController>.Instance.OnFishBowlRewardPopupCloseEvent += OnClaimRewardCompleted;

            PopupController<FishBowlRewardPopupController>.Instance.Apply(rewardDatas, FishBowlRarity.CHALLENGE, -1);
            PopupController<FishBowlRewardPopupController>.Instance.Show();
        } else {
            BranoVex.Util.Debug.LogWarningFormat("OnClaimRewardResponse() -> " + packet.response);
        }
    }
    #endregion Send Packet Functions

    private string GetChallengeTypeFormat(ChallengeIconType challengeIconType) {
        return string.Format(CHALLENGE_TYPE_INFO_KEY, challengeIconType);
    }

    public void EnableChallengeNotification(bool flag) {
        PlayerPrefs.SetInt(CHALLENGE_NOTIFICATION_KEY, flag ? 1 : 0);
    }

    public Sprite GetChallengeIcon(Int16 TemplateId, ChallengeIconType icon) {
        // Non-web icon types come straight from ResourcesService and are not cached here.
        if (icon != ChallengeIconType.WEB_URL) {
            BranoVex.Util.Debug.LogFormat("GetChallengeIcon( {0}, {1} )", TemplateId, icon);
            return Singleton<ResourcesService>.Instance.GetChallengeIcon(icon);
        }

        Sprite web = null;
        // When no sprite is cached, a download is queued and null is returned for now. Callers get
        // the sprite on a later call, after UpdateChallangesDataEvent announces it. Repeated calls
        // before the download finishes queue the template again.
        if (!streamingChallengeIcons.TryGetValue(TemplateId, out web) && web == null) {
            LoadIconFromWeb(TemplateId);
        }

        return web;
    }

    private Sprite LoadSpriteFromStreamingAssets(short templateId) {
        string challengeIconPath = Path.Combine(Application.streamingAssetsPath, string.Format(CHALLENGE_WEBICON_FORMAT, templateId));
        Sprite sprite = null;
        // LoadImage below resizes this 2x2 texture to the decoded image.
        Texture2D tex2d = new Texture2D(2, 2);
        bool loadImageSuccess = false;

        // A streamingAssetsPath given as a URL cannot be read through File, so it is loaded with
        // WWW and polled until isDone.
        if (challengeIconPath.Contains("://")) {
            WWW www = new WWW(challengeIconPath);
            while (!www.isDone) {
                // do nothing
            }

            if (string.IsNullOrEmpty(www.error) && www.texture != null) {
                tex2d = www.texture;
                loadImageSuccess = true;
            }
        } else {
            // ReadAllBytes throws if the file does not exist. LoadImage returns false when the
            // bytes do not decode.
            byte[] icon = File.ReadAllBytes(challengeIconPath);
            loadImageSuccess = tex2d.LoadImage(icon);
        }

        if (loadImageSuccess) {
            sprite = CreateSpriteByTexture2D(templateId, tex2d);
        }

        return sprite;
    }

    private void SaveIconToStreamingAssets(int templateId, Texture2D tex2d) {
    }

    private Queue<int> pendingLoadIcons = new Queue<int>();
    private Coroutine loadWebIconTask;
    /// <summary>
    /// Only one coroutine runs at a time. While loadWebIconTask is set, the running coroutine also
    /// drains ids enqueued after it started.
    /// </summary>
    private void LoadIconFromWeb(short templateId) {
        pendingLoadIcons.Enqueue(templateId);

        if (loadWebIconTask == null) {
            loadWebIconTask = MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(LoadWebIcon());
        }
    }

    private IEnumerator LoadWebIcon() {
        // Waits one frame, so ids queued in the same frame are already in the queue when draining
        // begins.
        yield return null;
        while (pendingLoadIcons.Count > 0) {
            int templateId = pendingLoadIcons.Dequeue();
            // skip icons already loaded, otherwise download by the challenge's url
            Sprite icon;
            // Ids queued more than once are skipped after the first download caches their sprite.
            if (!streamingChallengeIcons.TryGetValue(templateId, out icon)) {
                SM_CHALLENGE_INFO packet;
                if (challengeDatas.TryGetValue(templateId, out packet)) {
                    BranoVex.Util.Debug.LogFormat("Downloading challenge icon by url : {0}", packet.iconWebUrl);

                    WWW www = new WWW(packet.iconWebUrl);
                    while (!www.isDone) {
                        // Yields on the request each frame until it completes, keeping other work
                        // running during the download.
                        yield return www;
                    }

                    if (string.IsNullOrEmpty(www.error) && www.texture != null) {
                        SaveIconToStreamingAssets(templateId, www.texture);

                        icon = CreateSpriteByTexture2D(templateId, www.texture);

                        // Tells views to refresh, and their next GetChallengeIcon call then finds
                        // the cached sprite.
                        BoardcastUpdateChallenge(packet);
                    } else {
                        BranoVex.Util.Debug.LogFormat("LoadWebIcon Failed : Error:{0} | Texture:{1}", www.error, www.texture);
                    }
                } else {
                    BranoVex.Util.Debug.LogFormat("LoadWebIcon Failed : SM_CHALLENGE_INFO ( {0} ) not found", templateId);
                }
            } else {
                BranoVex.Util.Debug.LogFormat("LoadWebIcon Cancalled. Duplicated templateId : {0}", templateId);
            }
        }

        // Cleared once the queue is empty, so the next LoadIconFromWeb starts a new coroutine.
        loadWebIconTask = null;
        yield return null;
    }
    private Sprite CreateSpriteByTexture2D(int templateId, Texture2D tex2d) {
        // Uses the whole texture with a centered pivot.
        Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.one * 0.5f);
        // Dictionary.Add throws on a duplicate key, which is why callers check
        // streamingChallengeIcons first.
        streamingChallengeIcons.Add(templateId, sprite);

        return sprite;
    }

    private void BoardcastUpdateChallenge(SM_CHALLENGE_INFO challengeData) {
        if (UpdateChallangesDataEvent != null) {
            UpdateChallangesDataEvent(challengeData);
        }
    }

    public int GetLastChallengeTemplateId() {
        if (challengeDatas.Count > 0) {
            return challengeDatas.Values.Last().templateId;
        }
        // -1 means no challenge info has arrived yet.
        return -1;
    }
}

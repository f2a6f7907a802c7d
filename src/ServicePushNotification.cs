/*
 * Connects the game to the native notification plugin for two jobs. For remote push, it stores the
 * token the OS gives in PlayerPrefs and then sends a packet to the server that either carries the
 * token or clears it, depending on a config toggle. For local notifications, it schedules them
 * under caller-chosen aliases and keeps a map from each alias to the plugin's id. That map is
 * saved to PlayerPrefs after every schedule or cancel and reloaded on initialization, so an alias
 * can still be cancelled after a restart. Launches caused by a notification are reported to
 * analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EatMe.PushNotification;
using EatMe.Scripts.Util;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using EatMe.Analytics;
using EatMe.Config;
using Debug = BranoVex.Util.Debug;

/// <summary>
/// Push Notification service.  Client has two jobs with this service:
/// 1) Register and receive the tokenId provided by OS and register it to server
/// 2) Schedule local notifications for new messages
/// </summary>
public class ServicePushNotification : Singleton<ServicePushNotification>
{
    private const string LOCAL_NOTIFICATIONS_KEY = "LOCAL_NOTIFICATIONS";
    private const string PUSH_ID_KEY = "PUSH_NOTIFICATION_ID";
    /// <summary>
    /// Each entry is saved as "alias:id" and entries are joined by "|". For example, a map of daily
    /// to 17 and bonus to 42 is saved as "daily:17|bonus:42". LoadActiveNotifications splits on
    /// these same two characters.
    /// </summary>
    private const string LOCAL_NOTIFICATIONS_FORMAT = "{0}:{1}";
    private const string LOCAL_NOTIFICATIONS_SPLIT = "|";

    private VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties androidProperties =
        new VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties();

    private VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties iosProperties =
        new VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties();

    /// <summary>
    /// Maps each caller's alias to the id the plugin returned when scheduling. It is filled from
    /// PlayerPrefs on initialization and written back after each change.
    /// </summary>
    private readonly Dictionary<string, string> notificationAliasIdMap = new Dictionary<string, string>();

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Launches from local and from remote notifications both go to the same handler, which
        // sends one analytics event with the alert body.
        VoxelBusters.NativePlugins.NotificationService.DidLaunchWithLocalNotificationEvent += OnLaunchedWithNotificaiton;
        VoxelBusters.NativePlugins.NotificationService.DidLaunchWithRemoteNotificationEvent += OnLaunchedWithNotificaiton;
        VoxelBusters.NativePlugins.NotificationService.DidFinishRegisterForRemoteNotificationEvent +=
            OnReceivingId;
        NPBinding.NotificationService.RegisterNotificationTypes(
            VoxelBusters.NativePlugins.NotificationType.Alert |
            VoxelBusters.NativePlugins.NotificationType.Badge |
            VoxelBusters.NativePlugins.NotificationType.Sound);
        // The token arrives later through OnReceivingId, which was subscribed above.
        NPBinding.NotificationService.RegisterForRemoteNotifications();
        // Every scheduled notification shares this one Android properties object, so all of them
        // use the app's product name as their title.
        androidProperties.ContentTitle = Application.productName;
        LoadActiveNotifications();
        // Here a previously stored token is only logged. The server is contacted only from
        // OnReceivingId.
        if (PlayerPrefs.HasKey(PUSH_ID_KEY))
        {
            Debug.LogFormat("[Service Push Notification] PNID: {0}", GetPushNotificationId());
        }
    }

    private void LoadActiveNotifications()
    {
        String notificationsSerialized = PlayerPrefs.GetString(LOCAL_NOTIFICATIONS_KEY, string.Empty);
        if (!string.IsNullOrEmpty(notificationsSerialized))
        {
            var notificationsDeserialized =
                notificationsSerialized.Split(LOCAL_NOTIFICATIONS_SPLIT.ToCharArray())
                    .Select(kvp => kvp.Split(':'));
            foreach (var notificationAliasIdPair in notificationsDeserialized)
            {
                // The indexer is used, so if an alias appears twice the later id wins.
                notificationAliasIdMap[notificationAliasIdPair[0]] = notificationAliasIdPair[1];
            }
        }
    }

    private void SaveActiveNotifications()
    {
        if (notificationAliasIdMap.Count == 0)
        {
            // An empty map removes the key instead of saving an empty string. Loading treats a
            // missing key and an empty string the same way.
            PlayerPrefs.DeleteKey(LOCAL_NOTIFICATIONS_KEY);
        }
        else
        {
            SerializeNotificationIdMap();
        }
    }

    private void SerializeNotificationIdMap()
    {
        StringBuilder notifsSerializedBuilder = new StringBuilder();
        foreach (var kvp in notificationAliasIdMap)
        {
            // A separator is added only between entries, so the text never starts or ends with
            // "|".
            if (notifsSerializedBuilder.Length > 0)
            {
                notifsSerializedBuilder.Append(LOCAL_NOTIFICATIONS_SPLIT);
            }
            notifsSerializedBuilder.AppendFormat(LOCAL_NOTIFICATIONS_FORMAT, kvp.Key, kvp.Value);
        }
        Debug.LogFormat("Saving notification: {0}", notifsSerializedBuilder.ToString());
        PlayerPrefs.SetString(LOCAL_NOTIFICATIONS_KEY, notifsSerializedBuilder.ToString());
    }

    private void OnLaunchedWithNotificaiton(VoxelBusters.NativePlugins.CrossPlatformNotification notification)
    {
        Singleton<AnalyticsService>.Instance.SendEvent(AnalyticEvent.LAUNCHED_FROM_NOTIFICATION, notification.AlertBody);
    }

    private void RegisterForPushNotification()
    {
        var server = Server.INSTANCE;
        var packet = new CM_REGISTER_DEVICE_PUSH_NOTIFICATION();
        packet.pushNotificationRegId = GetPushNotificationId();
        server.SendPacket(packet);
    }

    private void DeregisterForPushNotification()
    {
        var server = Server.INSTANCE;
        var packet = new CM_REGISTER_DEVICE_PUSH_NOTIFICATION();
        // Deregistration is the same packet type as registration, sent with an empty id.
        packet.pushNotificationRegId = string.Empty;
        server.SendPacket(packet);
    }

    private string GetPushNotificationId()
    {
        return PlayerPrefs.GetString(PUSH_ID_KEY);
    }

    public void OnReceivingId(string id, string s)
    {
        Debug.Log("Successfully registered remote notification GCM id: " + id);
        // The token is saved before any packet is built, because RegisterForPushNotification reads
        // it back from PlayerPrefs.
        PlayerPrefs.SetString(PUSH_ID_KEY, id);

        // The config toggle is checked each time a token arrives, and it decides whether the
        // server gets the token or an empty id.
        if (MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TOGGLE_PUSH_NOTIFICATION))
            RegisterForPushNotification();
        else
            DeregisterForPushNotification();
    }

    public void ScheduleLocalNotificaiton(string alias, DateTime fireDateTime, LocalNotificationType localizedNotificationMsgKey)
    {
        // The enum value's name is used directly as the localization key.
        var message = LanguageManager.Instance.GetTextValue(localizedNotificationMsgKey.ToString());
        Debug.LogFormat("Scheduling local notification at {0} with message {1}", fireDateTime, message);
        string notId = NPBinding.NotificationService.ScheduleLocalNotification(
            new VoxelBusters.NativePlugins.CrossPlatformNotification
            {
                AlertBody = message,
                FireDate = fireDateTime,
                AndroidProperties = androidProperties,
                iOSProperties = iosProperties
            });
        // Scheduling an alias that is already in the map overwrites its stored id. The plugin
        // notification the old id pointed to is not cancelled here.
        notificationAliasIdMap[alias] = notId;
        SaveActiveNotifications();
    }

    public void CancelLocalNotification(string alias)
    {
        string idToCancel;
        // An alias that is not in the map does nothing and leaves PlayerPrefs unchanged.
        if (notificationAliasIdMap.TryGetValue(alias, out idToCancel))
        {
            Debug.LogFormat("Canceling local notification: {0}", idToCancel);
            NPBinding.NotificationService.CancelLocalNotification(idToCancel);
            notificationAliasIdMap.Remove(alias);
            SaveActiveNotifications();
        }
    }
}

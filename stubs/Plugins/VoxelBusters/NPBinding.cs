// Stand-in for VoxelBusters Native Plugins (VoxelBusters.NativePlugins and the global NPBinding):
// notifications, sharing and the UI helpers. This machine has no push service and no share
// sheet: registering for push gives no id unless a test's own call (ReportRegistered) hands one
// over, local notifications are held as scheduled (with an id) until cancelled but never fire,
// no notification ever arrives, and a share reports that the sheet was closed without sharing.
using System;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType
	{
		Badge = 1,
		Sound = 2,
		Alert = 4
	}

	public class CrossPlatformNotification
	{
		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
		}

		public class iOSSpecificProperties
		{
		}

		public string AlertBody { get; set; }

		public DateTime FireDate { get; set; }

		public AndroidSpecificProperties AndroidProperties { get; set; }

		public iOSSpecificProperties iOSProperties { get; set; }
	}

	public class NotificationService
	{
		private readonly Dictionary<string, CrossPlatformNotification> scheduled = new Dictionary<string, CrossPlatformNotification>();
		private int lastId;

		public static event Action<CrossPlatformNotification> DidLaunchWithLocalNotificationEvent;

		public static event Action<CrossPlatformNotification> DidLaunchWithRemoteNotificationEvent;

		public static event Action<string, string> DidFinishRegisterForRemoteNotificationEvent;

		public void RegisterNotificationTypes(NotificationType types)
		{
		}

		/// <summary>No push service here, so registration never finishes and no id is given.</summary>
		public void RegisterForRemoteNotifications()
		{
		}

		/// <summary>For tests only: the push service gives the device its id.</summary>
		public void ReportRegistered(string deviceToken)
		{
			if (DidFinishRegisterForRemoteNotificationEvent != null)
				DidFinishRegisterForRemoteNotificationEvent(deviceToken, null);
		}

		/// <summary>Holds the notification as scheduled and gives its id.</summary>
		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			string id = (++lastId).ToString();
			scheduled[id] = notification;
			return id;
		}

		public void CancelLocalNotification(string notificationID)
		{
			if (notificationID != null)
				scheduled.Remove(notificationID);
		}

		/// <summary>The local notifications scheduled and not cancelled.</summary>
		public CrossPlatformNotification[] ScheduledNotifications
		{
			get { return new List<CrossPlatformNotification>(scheduled.Values).ToArray(); }
		}
	}

	public enum eShareResult
	{
		CLOSED,
		COMPLETED
	}

	public class SocialShareSheet
	{
		private Texture2D image;

		public void AttachImage(Texture2D texture)
		{
			image = texture;
		}
	}

	public class Sharing
	{
		public delegate void SharingCompletion(eShareResult result);

		/// <summary>No share sheet here: the view closes at once and nothing is shared.</summary>
		public void ShowView(SocialShareSheet shareView, SharingCompletion onCompletion)
		{
			if (onCompletion != null)
				onCompletion(eShareResult.CLOSED);
		}
	}

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition()
		{
		}
	}
}

/// <summary>The entry point to the native features.</summary>
public class NPBinding
{
	private static readonly NotificationService notificationService = new NotificationService();
	private static readonly Sharing sharing = new Sharing();
	private static readonly VoxelBusters.NativePlugins.UI ui = new VoxelBusters.NativePlugins.UI();

	public static NotificationService NotificationService
	{
		get { return notificationService; }
	}

	public static Sharing Sharing
	{
		get { return sharing; }
	}

	public static VoxelBusters.NativePlugins.UI UI
	{
		get { return ui; }
	}
}

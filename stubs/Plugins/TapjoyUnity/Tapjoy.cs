// Stand-in for the Tapjoy SDK (TapjoyUnity): Tapjoy, TJPlacement and TJActionRequest. There is no
// Tapjoy service here: it never connects, no placement ever has content, a content request
// reports failure to OnRequestFailure, and nothing is shown, rewarded or tracked. Only a test's own
// calls make it connect (ReportConnected), give a placement content (ReportContent: requested, it
// is ready; shown, it is used up) or ask for a placement's reward (ReportReward).
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;

		public static event Action OnConnectFailure;

		public static event Action<string> OnSetUserIDFailure;

		/// <summary>For tests only: the SDK has connected to Tapjoy.</summary>
		public static void ReportConnected()
		{
			if (OnConnectSuccess != null)
				OnConnectSuccess();
		}

		public static void SetUserID(string userId)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
		}
	}

	public class TJActionRequest
	{
		public void Completed()
		{
		}
	}

	public class TJPlacement
	{
		/// <summary>What a content request is told: there is no Tapjoy service to ask.</summary>
		private const string NOT_CONNECTED = "Tapjoy is not connected";

		public static event Action<TJPlacement> OnRequestSuccess;

		public static event Action<TJPlacement, string> OnRequestFailure;

		public static event Action<TJPlacement> OnContentReady;

		public static event Action<TJPlacement> OnContentShow;

		public static event Action<TJPlacement> OnContentDismiss;

		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;

		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		/// <summary>Every placement created, and the names of those with content.</summary>
		private static readonly List<TJPlacement> placements = new List<TJPlacement>();
		private static readonly HashSet<string> content = new HashSet<string>();

		private readonly string name;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			TJPlacement placement = new TJPlacement(placementName);
			placements.Add(placement);
			return placement;
		}

		/// <summary>For tests only: Tapjoy has content for the placements of this name until it is shown.</summary>
		public static void ReportContent(string placementName)
		{
			content.Add(placementName);
		}

		/// <summary>For tests only: Tapjoy asks the game to give the reward of each placement of this name.</summary>
		public static void ReportReward(string placementName, string itemId, int quantity)
		{
			foreach (TJPlacement placement in placements.ToArray())
			{
				if (placement.name == placementName && OnRewardRequest != null)
					OnRewardRequest(placement, new TJActionRequest(), itemId, quantity);
			}
		}

		public string GetName()
		{
			return name;
		}

		public void RequestContent()
		{
			if (!IsContentAvailable())
			{
				if (OnRequestFailure != null)
					OnRequestFailure(this, NOT_CONNECTED);
				return;
			}
			if (OnRequestSuccess != null)
				OnRequestSuccess(this);
			if (OnContentReady != null)
				OnContentReady(this);
		}

		public bool IsContentAvailable()
		{
			return content.Contains(name);
		}

		public void ShowContent()
		{
			if (content.Remove(name) && OnContentShow != null)
				OnContentShow(this);
		}
	}
}

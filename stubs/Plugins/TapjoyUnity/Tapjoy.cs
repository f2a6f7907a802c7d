// Stand-in for the Tapjoy SDK (TapjoyUnity): Tapjoy, TJPlacement and TJActionRequest. There is no
// Tapjoy service here: it never connects, no placement ever has content, a content request
// reports failure to OnRequestFailure, and nothing is shown, rewarded or tracked.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;

		public static event Action OnConnectFailure;

		public static event Action<string> OnSetUserIDFailure;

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

		private readonly string name;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return name;
		}

		public void RequestContent()
		{
			if (OnRequestFailure != null)
				OnRequestFailure(this, NOT_CONNECTED);
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public void ShowContent()
		{
		}
	}
}

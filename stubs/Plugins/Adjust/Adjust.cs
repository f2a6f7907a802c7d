// Stand-in for the Adjust SDK (com.adjust.sdk). Nothing is tracked: start sends nothing, no
// attribution ever arrives and this machine has no Google advertising id to give.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}

	public class AdjustAttribution
	{
		public string network;
		public string campaign;
		public string adgroup;
		public string creative;
	}

	public class AdjustConfig
	{
		public Action<AdjustAttribution> attributionChangedDelegate;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
		}
	}

	/// <summary>The SDK's component, required on the object that starts it.</summary>
	public class Adjust : MonoBehaviour
	{
		public static void start(AdjustConfig adjustConfig)
		{
		}

		/// <summary>No advertising id here, so the callback is never called.</summary>
		public static void getGoogleAdId(Action<string> onDeviceIdsRead)
		{
		}
	}
}

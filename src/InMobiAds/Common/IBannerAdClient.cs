/*
 * Declares the contract for a platform banner ad client. Its methods create, configure, load and
 * destroy a banner, and its events report load success or failure, display, dismissal,
 * interaction, leaving the app and completed reward actions.
 */
using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
	/// <summary>
	/// Internal, so only code in the same assembly can implement or use it.
	/// </summary>
	internal interface IBannerAdClient
	{
		event EventHandler<EventArgs> OnAdLoadSucceeded;
		
		event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		
		event EventHandler<EventArgs> OnAdDisplayed;

		event EventHandler<EventArgs> OnAdDismissed;

		event EventHandler<AdInteractionEventArgs> OnAdInteraction;

		event EventHandler<EventArgs> OnUserLeftApplication;

		event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;
		
		void CreateBannerAd (string placementId, int width, int height, int position);

		void SetKeywords (string keywords);

		void SetEnableAutoRefresh (bool flag);

		void SetRefreshInterval (int interval);

		void LoadAd ();

		void DestroyBannerAd ();
	}
}

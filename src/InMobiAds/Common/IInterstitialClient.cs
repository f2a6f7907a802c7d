using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
	/*
	 * Platform specific interface that defines the basic methods of the ad object and the set of events that can be 
	 * returned by the functions.
	 */
	internal interface IInterstitialClient
	{
#region Event Handler declarations

		/*
		 * Event that notifies the client whether an ad is avialable for display for the given placementId or tag.
		 */
        event EventHandler<EventArgs> OnAdReceived;
		
		/*
		 * Event that is triggered when an ad has been successfully loaded
		 */
		event EventHandler<EventArgs> OnAdLoadSucceeded;
		
		/*
		 * Event that is triggered when the ad has failed to load. The event contains more information about the failed
		 * request.
		 */
		event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		
		/*
		 * Event that is triggered when the ad has failed to display
		 */
        event EventHandler<EventArgs> OnAdDisplayFailed;

		/*
		 * Event that is triggered just before an interstitial ad is going to be displayed. This event can be used to 
		 * pause ingame sound or other processes. 
		 */
        event EventHandler<EventArgs> OnAdWillDisplay;

		/*
		 * Event that is triggered when the Ad has successfully been displayed to the user.
		 */
		event EventHandler<EventArgs> OnAdDisplayed;

		/*
		 * Event that is triggered when the Ad has finished displaying and control has been returned to the application
		 * This could be triggered when the user has clicked a close button, hit a back button or the ad expired. The 
		 * developer must resume whatever process that was paused in OnAdWillDisplay event. 
		 */
		event EventHandler<EventArgs> OnAdDismissed;

		/*
		 * Event that is triggered when an ad has served a campaign that was interacted with. In most cases this is a
		 * clickthrough advertisement. If the ad resulted in an interaction that results in either an in-app browser 
		 * opening or the user to be sent to the device default browser or store. The callback is triggered before 
		 * either is executed 
		 */
		event EventHandler<AdInteractionEventArgs> OnAdInteraction;

		/*
		 * Event that is triggered when an ad has served a campaign that was interacted with and caused the user to
		 * navigate away from the current application to an external application or the default browser. 
		 *.
		 */
		event EventHandler<EventArgs> OnUserLeftApplication;

		/*
		 * Event that is triggered when ad has served a reward action campaign and the user has finished watching the 
		 * entire video and received a reward item to be given. 
		 */
		event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;
#endregion

		/*
		 * Interface method to create the ad object.
		 */
		void CreateInterstitialAd (string placementId);

		/// <summary>
		/// Requests an ad for the placement given to CreateInterstitialAd; the result arrives
		/// through OnAdLoadSucceeded or OnAdLoadFailed.
		/// </summary>
		void LoadAd ();

		/// <summary>
		/// Reports whether a loaded ad can be displayed now, so Show can be skipped when it can't.
		/// </summary>
		bool IsReady ();

		/// <summary>
		/// Displays the loaded ad. Expect OnAdWillDisplay, then OnAdDisplayed or OnAdDisplayFailed,
		/// and finally OnAdDismissed, where paused processes must resume.
		/// </summary>
		void Show ();

		/// <summary>
		/// Keywords are passed as one string, as in the banner client.
		/// </summary>
		void SetKeywords (string keywords);
	}
}

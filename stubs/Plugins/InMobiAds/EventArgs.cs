// Stand-in for the InMobi ads plug-in (InMobiAds.Api): the event argument types the vendored
// InMobiAds/Common interfaces in src/ name. No InMobi ad ever loads, so they are never raised.
using System;

namespace InMobiAds.Api
{
	public class AdLoadFailedEventArgs : EventArgs
	{
	}

	public class AdInteractionEventArgs : EventArgs
	{
	}

	public class AdRewardActionCompletedEventArgs : EventArgs
	{
	}
}

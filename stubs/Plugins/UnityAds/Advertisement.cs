// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad is ever ready, so a show request
// reports Failed to its result callback, unless a test's own call (ReportReady) puts an ad in a
// placement: shown, that ad plays until the test's FinishPlaying reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static readonly HashSet<string> s_Ready = new HashSet<string>();
		static Action<ShowResult> s_Playing;

		public static void Initialize(string gameId, bool testMode)
		{
		}

		public static bool IsReady()
		{
			return false;
		}

		public static bool IsReady(string placementId)
		{
			return s_Ready.Contains(placementId);
		}

		/// <summary>A ready ad plays (its result comes when it ends); with none, Failed at once.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
			if (s_Ready.Remove(placementId))
				s_Playing = callback;
			else if (callback != null)
				callback(ShowResult.Failed);
		}

		/// <summary>For tests only: the ad network has an ad for the placement, ready until shown.</summary>
		public static void ReportReady(string placementId)
		{
			s_Ready.Add(placementId);
		}

		/// <summary>For tests only: the ad playing is watched to its end; its result callback hears Finished.</summary>
		public static void FinishPlaying()
		{
			Action<ShowResult> callback = s_Playing;
			s_Playing = null;
			if (callback != null)
				callback(ShowResult.Finished);
		}
	}
}

// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB, AccessToken, the result types and
// HttpMethod. It answers as a device with no Facebook account: the SDK initializes, nobody is
// logged in, there is no access token, a login or Graph call reports an error to its callback,
// and nothing is shared, requested or logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST
	}

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public class AccessToken
	{
		/// <summary>The token of the logged-in user; null, since nobody is logged in.</summary>
		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FB
	{
		/// <summary>The answer every call that needs a Facebook session gets.</summary>
		private const string NOT_LOGGED_IN = "No Facebook account on this device";

		#region Result

		private class Result : ILoginResult, IGraphResult, IAppRequestResult
		{
			public string Error { get; set; }

			public IDictionary<string, object> ResultDictionary { get; set; }

			public string RawResult { get; set; }

			public bool Cancelled { get; set; }
		}

		private static Result Failed()
		{
			return new Result { Error = NOT_LOGGED_IN };
		}

		#endregion

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null)
				callback(Failed());
		}

		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null)
				callback(Failed());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			if (callback != null)
				callback(Failed());
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null)
				callback(Failed());
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription)
		{
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
		}
	}
}

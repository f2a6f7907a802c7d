/*
 * Serializable settings groups exposed by one BranoVexConfig component: auth and version,
 * Facebook, network endpoints, support contact and the Android plugin. AuthConfig picks the client
 * source from the running platform and builds a numeric version and a display string from its
 * version fields. NetworkConfig maps a ServerConnectionType to one of five per-environment URL
 * entries. Its getters treat None as the configured ConnectionType, and any type without a case
 * throws UnsupportedConnectionType.
 */
using System;
using BranoVex.AndroidPlugin;
using BranoVex.Network;
using BranoVex.Network.Packets;
using UnityEngine;
using Calleza.Enums;

namespace BranoVex.Config {

	[Serializable]
	public class AuthConfig {

		public bool AutoUpdateClientSource;
		public string TestAuthUserId;
		public bool UseTestAuthUserId;
		public string BundleID;
		public bool AutoLogin;
		public ClientSource ClientSource;
		public int ClientCommonVersion;
		public int MajorVersionCode;
		public int MinorVersionCode;
		public int HotfixVerionCode;
		public string Branch;
		public int BuildNumber;

		/// <summary>
		/// Ignores the serialized ClientSource field. Android yields GOOGLE_PLAY and every other
		/// platform, editors included, yields APPLE_STORE.
		/// </summary>
		public ClientSource clientSource
		{
			get
			{
				return (Application.platform == RuntimePlatform.Android)? ClientSource.GOOGLE_PLAY : ClientSource.APPLE_STORE;
			}
		}
		/// <summary>
		/// Example: major 2, minor 3, hotfix 4 gives 2000 + 300 + 40 = 2340. Versions stay distinct
		/// only while minor and hotfix are 0 to 9; minor 1 with hotfix 10 gives the same 200 as
		/// minor 2 with hotfix 0.
		/// </summary>
		public int ClientVersion
		{
			get
			{
				return ((MajorVersionCode * 1000) + (MinorVersionCode * 100) + HotfixVerionCode * 10);
			}
		}

		/// <summary>
		/// Example: 2, 3, 4 with branch "dev" and build 57 gives "2.3.4-dev-57".
		/// </summary>
		public string ClientVersionStr
		{
			get
			{
				return string.Format("{0}.{1}.{2}-{3}-{4}", MajorVersionCode, MinorVersionCode, HotfixVerionCode, Branch, BuildNumber);
			}
		}
		
	}

	[Serializable]
	public class FacebookConfig {
		public bool Enabled;
		public string[] Permissions = new string[] { "email", "publish_actions" };
		public string GameLocation;
		public string ImagesLocation;
		public string OpenGraphObjectsLocation;

		public string InviteTitle;
		public string InviteMessage;
		public string PostScreenShotMessage;
		public string PostScreenshotDescription;
	}

	public class BranoVexConfig : MonoBehaviour {
		public bool MultiTouchEnabled;
		public bool TutorialEnabled;
		public bool AddDebugInfoInProd;
		public NetworkConfig NetworkConfig;
		public FacebookConfig FacebookConfig;
		public AuthConfig AuthConfig;
		public SupportInfo SupportConfig;
		public CallezaAndroidConfig AndroidPluginConfig;
	}

	[Serializable]
	public class SupportInfo {
		public string DisplayName;
		public string PhoneNumber;
		public string EmailAddress;
	}

	[Serializable]
	public class NetworkConfig {
		public class UnsupportedConnectionType : Exception {

			public UnsupportedConnectionType() : base() { }
		}

		[Serializable]
		public class EnvUrls {
			public EnvUrl Local;
			public EnvUrl Dev;
			public EnvUrl QA;
			public EnvUrl Stage;
			public EnvUrl Production;
		}

		[Serializable]
		public class EnvUrl {
			public string authUrl;
			public string regionHost;
			public Calleza.Enums.EMAwsRegion defaultRegion;
			public bool forceDefaultRegion;
		}
		
		/// <summary>
		/// The environment used whenever a getter receives None.
		/// </summary>
		public ServerConnectionType ConnectionType;
		public EnvUrls EnvData;
		public PacketIdType PacketIdType;
		public bool EmulateLag;
		/// <summary>
		/// Compression is on unless the serialized value turns it off.
		/// </summary>
		public bool StreamCompression = true;

		/// <summary>
		/// None, which is also the default argument, falls back to ConnectionType. Any other value
		/// selects that environment directly.
		/// </summary>
		public string GetAuthURL(ServerConnectionType connectionType = ServerConnectionType.None) {
			if (connectionType == ServerConnectionType.None) {
				connectionType = ConnectionType;
			}
			return GetEnvUrl(connectionType).authUrl;

		}

		public string GetRegionHost(ServerConnectionType connectionType = ServerConnectionType.None) {
			if (connectionType == ServerConnectionType.None) {
				connectionType = ConnectionType;
			}
			return GetEnvUrl(connectionType).regionHost;

		}

		public sbyte GetDefaultRegion(ServerConnectionType connectionType = ServerConnectionType.None) {
			if (connectionType == ServerConnectionType.None) {
				connectionType = ConnectionType;
			}
			// The region enum is cast to sbyte, so its underlying values must fit in -128 to 127.
			return (sbyte)GetEnvUrl(connectionType).defaultRegion;

		}

		public bool GetForceDefaultRegion(ServerConnectionType connectionType = ServerConnectionType.None) {
			if (connectionType == ServerConnectionType.None) {
				connectionType = ConnectionType;
			}
			return GetEnvUrl(connectionType).forceDefaultRegion;
		}

		/// <summary>
		/// Maps DEV, QA, STAGE, PROD and LOCAL_TEST to their EnvUrls fields. The default case is
		/// written first but still catches only unmatched values, so calling this directly with
		/// None throws.
		/// </summary>
		public EnvUrl GetEnvUrl(ServerConnectionType connectionType) {

			switch(connectionType) {
			default:
				throw new UnsupportedConnectionType();
			case ServerConnectionType.DEV:
				return EnvData.Dev;

			case ServerConnectionType.QA:
				return EnvData.QA;

			case ServerConnectionType.STAGE:
				return EnvData.Stage;

			case ServerConnectionType.PROD:
				return EnvData.Production;

			case ServerConnectionType.LOCAL_TEST:
				return EnvData.Local;
			}
		}

	}
}

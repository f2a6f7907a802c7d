using System;
using System.Collections;
using System.Net;
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Config;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using UnityEngine.UI;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Network
{
    public class AuthServer
    {
        public event Action OnAuthSuccess;
        public event Action OnUpdateAvailable;
        public event Action OnForceUpdateRequired;
        public event Action<string, string> OnAuthFailed;

        public const string FAILURE_INVALID_RESPONSE = "INVALID_RESPONSE";
        public const string FAILURE_COULDNT_CONNECT = "COULDNT_CONNECT";
        public const string FAILURE_SERVER_SIDE_ERROR = "SERVER_SIDE_ERROR";
        public const string FAILURE_FORCE_UPDATE = "FORCE_UPDATE";

        private const string SUCCESS = "success";
        private const string ACCOUNT_ID = "account_id";
        private const string AUTH_TOKEN = "auth_token";
        private const string UPDATE = "update";
        private const string MASTER_SERVER_IP = "master_server_ip";
        private const string MASTER_SERVER_PORT = "master_server_port";
        private const string MASTER_SERVER_WS_PORT = "master_server_ws_port";
        
        private const string MASTER_SERVER_HOST = "master_server_host";
        private const string FORCE_UPDATE = "force_update";
        
        private int authTryCounter;
        private string savedKeyChainUser;
        
        public AuthServer()
        {
            savedKeyChainUser = string.Empty;
        }

        public bool Authed { get; private set; }
        public long AccountId { get; private set; }
        public string AuthToken { get; private set; }
        public string HostName { get; private set; }
        public int Port { get; private set; }
        public IPAddress IpAddress { get; private set; }

        public void ResetKeyChain()
        {
#if UNITY_IPHONE && !UNITY_EDITOR
            savedKeyChainUser = null;
            KeychainWrapper.INSTANCE.RemoveObject("user");
#endif
        }

        public void LoginGuest()
        {
            Debug.Log("#auth Attempting to login [to AuthServer] as Guest");
            string authURL = string.Format("{0}?device_id={1}&client_version={2}&client_source={3}&old_device_id={4}",
                ConfigService.Instance.Config.NetworkConfig.GetAuthURL(ServerConnectionType.None), GetDeviceId(),
                ConfigService.Instance.Config.AuthConfig.ClientVersion,
                ConfigService.Instance.Config.AuthConfig.clientSource, GetOldDeviceId());
            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(Authenticate(authURL));
        }

        public void LoginFacebook(string fbAuthToken)
        {
            Debug.Log("#auth Attempting to login [to AuthServer] as Facebook");
            string authURL = string.Format("{0}?device_id={1}&client_version={2}&fb_auth_token={3}&client_source={4}",
                ConfigService.Instance.Config.NetworkConfig.GetAuthURL(ServerConnectionType.None), GetDeviceId(),
                ConfigService.Instance.Config.AuthConfig.ClientVersion, fbAuthToken,
                ConfigService.Instance.Config.AuthConfig.clientSource);
            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(Authenticate(authURL));
        }

        public void LoginGameCenter(string accessToken)
        {
            Debug.Log("#auth Attempting to login [to AuthServer] with Game Center access token");
            string authURL = string.Format("{0}?device_id={1}&client_version={2}&game_center_access_token={3}&client_source={4}",
                ConfigService.Instance.Config.NetworkConfig.GetAuthURL(ServerConnectionType.None), GetDeviceId(),
                ConfigService.Instance.Config.AuthConfig.ClientVersion, accessToken,
                ConfigService.Instance.Config.AuthConfig.clientSource);

            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(Authenticate(authURL));
        }

        public void LoginGooglePlayGames(string accessToken, string userId)
        {
            Debug.Log("#auth Attempting to login [to AuthServer] with Google Play Games access token");
            string authURL = string.Format("{0}?device_id={1}&client_version={2}&client_source={4}&gpg_usr_id={5}&google_play_access_token={3}",
                ConfigService.Instance.Config.NetworkConfig.GetAuthURL(ServerConnectionType.None), GetDeviceId(),
                ConfigService.Instance.Config.AuthConfig.ClientVersion, accessToken,
                ConfigService.Instance.Config.AuthConfig.clientSource,userId);

            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(Authenticate(authURL));
        }

        public void ClearData()
        {
            Authed = false;
            AccountId = 0;
            AuthToken = String.Empty;
            HostName = null;
        }

        private IEnumerator Authenticate(string url)
        {
            ++authTryCounter;
            Debug.Log("#auth Authenticating [try no=" + authTryCounter + "] with url: " + url.Split('?')[0]);
            var www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("Error authenticating " + www.error);
                if (www.error.Contains("timed out"))
                {
                    OnAuthFailed(FAILURE_COULDNT_CONNECT, www.error);
                }                
                yield return new WaitForSeconds(2);                
                Debug.Log("#auth Retrying auth after failure");
                MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(Authenticate(url));
            }
            else
            {
                authTryCounter = 0;
                var response = www.text;
                Debug.Log("Auth response received, length " + (response == null ? 0 : response.Length));
                var dict = (Hashtable)GameAnalyticsSDK.Utilities.GA_MiniJSON.JsonDecode(response);
                if (IsResponseValid(dict))
                {
                    HandleValidResponse(dict);
                }
                else
                {
                    Debug.LogWarning("Invalid response from Auth server");
                    OnAuthFailed(FAILURE_INVALID_RESPONSE, string.Empty);
                }
            }
        }

        private void HandleValidResponse(Hashtable dict)
        {
            var success = (bool)dict[SUCCESS];
            if (success)
            {
                HandleAuthSuccess(dict);               
            }
            else
            {
                HandleAuthFailed(dict);
            }
        }

        private void HandleAuthSuccess(Hashtable dict)
        {
            AccountId = long.Parse((String)dict[ACCOUNT_ID]);
            AuthToken = (string)dict[AUTH_TOKEN];
            bool update = (bool)dict[UPDATE];

            Port = int.Parse(Application.platform == RuntimePlatform.WebGLPlayer || WebSocketWrapper.Instance.EnableWebSocket ?
                 (string)dict[MASTER_SERVER_WS_PORT] :(string) dict[MASTER_SERVER_PORT]);

            HostName = (String)dict[MASTER_SERVER_HOST];
            IpAddress = IPAddress.Parse((String)dict[MASTER_SERVER_IP]);
            Authed = true;

            Debug.Log("Successfully logged in account_id=" + AccountId + " update: " + update + " end point:" + HostName + " port " + Port);

            OnAuthSuccess();
            if (update)
            {
                OnUpdateAvailable();
            }
        }

        private void HandleAuthFailed(Hashtable dict)
        {
            if (dict.ContainsKey(FORCE_UPDATE) && (bool)dict[FORCE_UPDATE])
            {
                OnForceUpdateRequired();
            }
            else if (dict.ContainsKey("error") && !string.IsNullOrEmpty((String)dict["error"]))
            {
                String error = (String)dict["error"];
                Debug.LogWarning("Failed to authenticate: " + error);
                OnAuthFailed(FAILURE_SERVER_SIDE_ERROR, error);
            }
            else
            {
                OnAuthFailed("UNKNOWN", string.Empty);
            }
        }

        private bool IsResponseValid(Hashtable dict)
        {
            if (dict == null)
            {
                return false;
            }

            if (!dict.ContainsKey(SUCCESS))
            {
                return false;
            }

            try
            {
                var success = (bool)dict[SUCCESS];
                if (success)
                {
                    long accountId = long.Parse((String)dict[ACCOUNT_ID]);
                    string authToken = (string)dict[AUTH_TOKEN];
                    bool update = (bool)dict[UPDATE];
                    String masterServerIp = (String)dict[MASTER_SERVER_IP];
                    int masterServerPort = int.Parse((String)dict[MASTER_SERVER_PORT]);
                }
                else
                {
                    return dict.ContainsKey("error") || (dict.ContainsKey(FORCE_UPDATE) && (bool)dict[FORCE_UPDATE]);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("Error validating response " + e);
                return false;
            }

            return true;
        }

        public string GetDeviceId()
        {
            if (ConfigService.Instance.Config.AuthConfig.UseTestAuthUserId && Application.isEditor)
            {
                return ConfigService.Instance.Config.AuthConfig.TestAuthUserId;
            }

            return string.IsNullOrEmpty(savedKeyChainUser) ? SystemInfo.deviceUniqueIdentifier : savedKeyChainUser;
        }

        public string GetOldDeviceId()
        {
            if (ConfigService.Instance.Config.AuthConfig.UseTestAuthUserId && Application.isEditor)
            {
                return ConfigService.Instance.Config.AuthConfig.TestAuthUserId;
            }

            return string.IsNullOrEmpty(savedKeyChainUser) ? SystemInfo.deviceUniqueIdentifier : savedKeyChainUser;
        }
    }
}

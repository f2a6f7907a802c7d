/*
 * A singleton that owns the WebGL panel. On initialization it creates and initializes the panel
 * controller, subscribes to its login and mute events, shows the Facebook button and hides the
 * loading bar. Mute clicks toggle a local flag that drives both the panel icon and AudioService,
 * and Login chooses between a fresh login and a reconnect.
 */
using BranoVex.Auth;
using BranoVex.Util;
using UnityEngine;
using BranoVex.Network;
using Facebook.Unity;

namespace EatMe.WebGL
{
    public class WebGLService : Singleton<WebGLService>
    {
        WebGLPanelController panelController;

        /// <summary>
        /// The flag starts unmuted, so the first click sets it to true, shows the muted icon and
        /// silences all sound.
        /// </summary>
        bool isMute = false;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            panelController = new WebGLPanelController();
            panelController.Initialize();
            panelController.OnLoginFacebookClickedEvent += PopupLoginFacebook;
            panelController.OnMuteClickedEvent += OnRequestToggleMuteSound;
            panelController.SetFacebookButtonEnable(true);
            panelController.SetFacebookButtonActive(true);
            EatMe.Scripts.Util.MonoSingleton<LoadingView>.Instance.SetLoadingBarActive(false);
        }

        void OnRequestToggleMuteSound()
        {
            isMute = !isMute;
            panelController.SetSoundEnabled(!isMute);
            EatMe.Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.MuteAllSound(isMute);
        }

        public void Login()
        {
            // If the current Facebook token differs from the one the socket wrapper holds, a new
            // login through LoginService is needed; an equal token reconnects to the last master
            // server endpoint instead.
            if (AccessToken.CurrentAccessToken.TokenString != WebSocketWrapper.Instance.FacebookAccessToken)
            {
                EatMe.Scripts.Util.MonoSingleton<LoginService>.Instance.Login();
            }
            else
            {
                // already logged in reconnect to server
                Server.INSTANCE.GetMasterServerConnection().ConnectToLastEndPoint();
            }
        }

        public void PopupLoginFacebook()
        {
        }
    }
}

/*
 * The Unity view behind IWebGLPanelView turns button presses into plain C# events for the
 * controller, swaps the mute icon and the Facebook button state on request, and drives Facebook
 * login on WebGL. LoggedInFacebook hands off to WebGLService.Login when the SDK is ready.
 * Otherwise it reinitializes the SDK and polls every frame until the player is logged in, then
 * starts LoginService's Facebook setup.
 */
using BranoVex.Auth;
using BranoVex.Util;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Facebook.Unity;
using Debug = UnityEngine.Debug;

namespace EatMe.WebGL
{
    public class WebGLPanelView : MonoBehaviour, IWebGLPanelView
    {
        public Button LoginFacebookBtn;
        public Button MuteSoundBtn;
        public Image MuteIcon;

        public Sprite[] MuteSoundSprites;
        private bool isLoggedInFacebook;

        public event Action OnMuteClickedEvent;
        public event Action OnLoginFacebookClickedEvent;
        public event Action HideAnyVisibleGenericPopupEvent;

        private void Awake()
        {
            // Only the mute button is wired here; OnLoginFacebookClicked is public and has to be
            // invoked by some other caller.
            MuteSoundBtn.onClick.AddListener(OnMuteSoundBtnClicked);
        }

        void OnMuteSoundBtnClicked()
        {
            if (OnMuteClickedEvent != null)
                OnMuteClickedEvent();
        }

        public void OnLoginFacebookClicked()
        {
            if (OnLoginFacebookClickedEvent != null)
                OnLoginFacebookClickedEvent();
        }

        public void SetSoundEnabled(bool isEnabled)
        {
            // Index 0 is the sound-on sprite and index 1 the muted one, so the array needs at
            // least two entries.
            MuteIcon.sprite = isEnabled ? MuteSoundSprites[0] : MuteSoundSprites[1];
        }

        public void SetFacebookButtonEnable(bool isEnabled)
        {
            LoginFacebookBtn.interactable = isEnabled;
        }

        public void SetFacebookButtonActive(bool isActive)
        {
            LoginFacebookBtn.gameObject.SetActive(isActive);
        }

        public void LoggedInFacebook()
        {
            if (FB.IsInitialized == true)
            {
                Singleton<WebGLService>.Instance.Login();
            }
            else
            {
                // Need to initialize facebook SDK again on webgl
                FB.Init(() =>
                {
                    FB.ActivateApp();
                    Debug.Log("Facebook SDK: Initialized successfully!");
                });
                // The coroutine runs alongside FB.Init because both initialization and login
                // finish on some later, unknown frame.
                StartCoroutine(IsLoggedInFacebook());
            }
        }

        private IEnumerator IsLoggedInFacebook()
        {
            while (true)
            {
                if (FB.IsInitialized == true && FB.IsLoggedIn)
                {
                    Debug.Log("Facebook SDK: Logged In successfully!");
                    EatMe.Scripts.Util.MonoSingleton<LoginService>.Instance.InitializeFb();
                    yield break;
                }
                // The loop checks once per frame, and Unity stops it if this object is disabled or
                // destroyed before login succeeds.
                yield return null;
            }
        }
    }
}

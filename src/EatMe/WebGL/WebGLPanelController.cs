/*
 * Sits between the WebGL side panel view and its owner. Initialize hooks the view's mute and
 * Facebook-login clicks and re-raises them as the controller's own events, and the setters pass
 * sound and button state straight down to View. A static event lets code that holds no controller
 * reference show or hide the Facebook button through OnSetFacebookButtonActiveEvent.
 */
using System;
using UnityEngine;
using BranoVex.Util;
using BranoVex.Auth;

namespace EatMe.WebGL
{
    public class WebGLPanelController : Controller<IWebGLPanelView>
    {
        protected override string parentViewTag { get { return "Canvas"; } }

        public static event Action<bool> SetFacebookButtonActiveEvent;
        public event Action OnMuteClickedEvent;
        public event Action OnLoginFacebookClickedEvent;

        public override void Initialize()
        {
            base.Initialize();
            View.OnMuteClickedEvent += OnMuteClicked;
            View.OnLoginFacebookClickedEvent += OnLoginFacebookClicked;
            // Nothing in this class unsubscribes, so every controller that has run Initialize
            // keeps answering the static event.
            SetFacebookButtonActiveEvent += SetFacebookButtonActive;
            SetFacebookButtonActive(true);
        }

        void OnLoginFacebookClicked()
        {
            if (OnLoginFacebookClickedEvent != null)
                OnLoginFacebookClickedEvent();
        }

        void OnMuteClicked()
        {
            if (OnMuteClickedEvent != null)
                OnMuteClickedEvent();
        }

        public void SetSoundEnabled(bool isEnabled)
        {
            View.SetSoundEnabled(isEnabled);
        }

        public void SetFacebookButtonEnable(bool isEnabled)
        {
            View.SetFacebookButtonEnable(isEnabled);
        }

        public void SetFacebookButtonActive(bool isActive)
        {
            View.SetFacebookButtonActive(isActive);
        }

        public static void OnSetFacebookButtonActiveEvent(bool isActive)
        {
            if (SetFacebookButtonActiveEvent != null)
                SetFacebookButtonActiveEvent(isActive);
        }
    }
}

using System;
using BranoVex.Util;

namespace EatMe.WebGL
{
    /// <summary>
    /// The panel a WebGL build shows beside the game: mute and Facebook login.
    /// </summary>
    public interface IWebGLPanelView : IView
    {
        event Action OnMuteClickedEvent;
        event Action OnLoginFacebookClickedEvent;

        void SetSoundEnabled(bool isEnabled);

        void SetFacebookButtonEnable(bool isEnabled);

        void SetFacebookButtonActive(bool isActive);
    }
}

/*
 * View contract that takes public profile and stats packets and can refresh itself. It raises
 * events for closing, for starting an edit and for submitting a new name string.
 */
using System;
using Calleza.Packets;
using BranoVex.Util;

namespace EatMe.Profile
{
    public interface IProfilePopupView : IView
    {
        void SetProfileData(EMPublicPlayerInfoPD publicProfileInfo, EatMePlayerStatsPD playerStats);
        void Refresh();
        event Action OnRequestClose;
        event Action EditButtonClicked;
        event Action<string> NameEditSubmitted;
    }
}

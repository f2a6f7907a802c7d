/*
 * Contract for a fish-bowl popup view. A template configures it and refreshes its unlock
 * countdown, and events report unlock, force-open, close, video and tutorial-readiness requests.
 */
using System;
using BranoVex.Util;
using EatMe.Tutorial;

namespace EatMe.FishBowl
{
    public interface IFishBowlPopupView : IView, IGetLobbyTutorialAction
    {
        void SetupView(FishBowlPopupTemplate template);

        /// <summary>
        /// Takes the whole template again, not just a remaining-seconds value.
        /// </summary>
        void OnUpdateUnlockTimeLeftSec(FishBowlPopupTemplate template);
        void HidePopup();

        event Action OnRequestForceOpen;
        event Action OnRequestUnlock;
        event Action OnRequestClose;
        event Action OnReadyForLobbyTutorial;
        event Action OnRequestWatchVideoEvent;
    }
}

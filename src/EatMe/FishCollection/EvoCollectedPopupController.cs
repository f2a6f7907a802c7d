/*
 * Shows the evolution-collected popup with a level-up sound and the fish's data, and hides it when
 * the view asks to close. For the puffer fish, it also opens the evolution tutorial after hiding.
 */
using UnityEngine;

using BranoVex.Util;

using EatMe.Character;
using EatMe.FishCollection;

using P = EatMe.Popup;


namespace EatMe.FishCollection
{
    public class EvoCollectedPopupController : BranoVex.Util.PopupViewController<EvoCollectedPopupController, EvoCollectedPopupView>
    {
        /// <summary>
        /// Remembered from Show so the close handler can pick the follow-up popup.
        /// </summary>
        private FishType fishType;
        protected override void Awake()
        {
            base.Awake();
            // Subscribed once in Awake. The view raises this event only after its close delay has
            // passed.
            View.OnRequestCloseEvent += OnRequestClose;
        }

        public void Show(sbyte type, sbyte evo, int skin = 0)
        {
            fishType = (FishType)type;
            EatMe.Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySound(Sound.Levelup);
            View.UpdateFishSetData((FishType)type, evo, skin);
            Show();
        }

        private void OnRequestClose()
        {
            Hide();

            if (fishType == FishType.PufferFish)
            {
                // Puffer Tutorial - Evolution 팝업까지 닫으면 튜토리얼 시작
                PopupController<EatMe.Tutorial.EvolutionTutorialPopupController>.Instance.ShowPopup(false);
            }
        }
    }
}

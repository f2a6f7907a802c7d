/*
 * Opens the evolution tutorial popup. Showing it bumps the show counter and resets the
 * no-evolution counter in ConfigService, then plays the view with the fish set from
 * GetCollectedFish(0). When joinGame is true, a loading screen starts before the popup, and
 * closing the popup asks LobbyService to join a game; otherwise closing only hides it.
 */
using UnityEngine;
using BranoVex.Util;
using EatMe.FishCollection;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.UI;

namespace EatMe.Tutorial
{
	public class EvolutionTutorialPopupController : PopupViewController<EvolutionTutorialPopupController, IEvolutionTutorialPopupView>
	{
		bool IsJoinGameNeeded;

		protected override void Awake()
		{
			base.Awake();

			this.View.OnRequestClosePopupEvent += OnRequestClose;
		}

		public void ShowPopup(bool joinGame)
		{
			IsJoinGameNeeded = joinGame;
			MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.SHOW_EVO_TUTORIAL_COUNT);
            MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.HAVENT_EVO_IN_GAME_COUNT);

            if (IsJoinGameNeeded)
            {
                Singleton<LoadingController>.Instance.StartLoading();
            }

			base.Show();
            View.Show(Singleton<FishCollectionService>.Instance.GetCollectedFish(0));
		}

		void OnRequestClose()
		{
            if (IsJoinGameNeeded)
            {
                Singleton<LobbyService>.Instance.OnRequestJoinGame();
            }

            Hide();
		}
	}
}

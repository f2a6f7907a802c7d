/*
 * Keeps the movement view visible and active only in the TABLE game state. On initialization it
 * applies the current state, then subscribes to later changes. Reset requests are forwarded to the
 * view.
 */
using Calleza.Enums;
using BranoVex.Util;
using EatMe.Movement;
using EatMe.GameState;
using EatMe.Character;
using EatMe.Scripts.Util;

namespace EatMe.UI.Game
{
    public class GameMovementController : SingletonController<GameMovementController, GameMovementView>
    {
        protected override void OnInitialized ()
        {
            base.OnInitialized ();
            OnGameStateUpdated (Singleton<GameStateService>.Instance.CurrentState);
            Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
            // Moves the view to the start of its sibling list, so it is drawn before the UI
            // elements that follow it.
            View.transform.SetAsFirstSibling ();
        }

        protected void OnGameStateUpdated (Calleza.Enums.GameState state)
        {
            SetActive (state == Calleza.Enums.GameState.TABLE);
        }

        public void ResetMovementControl ()
        {
            View.ResetMovementView ();
        }

        public void SetActive (bool flag)
        {
            View.SetActive (flag);
        }
    }
}

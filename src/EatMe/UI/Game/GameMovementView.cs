/*
 * Shows or hides movement input by setting the canvas group's alpha, raycast blocking and
 * interactivity together, then calls Enable or Disable on MovementControls to match; reset is
 * forwarded to ResetControl.
 */
using BranoVex.Util;
using UnityEngine;
using EatMe.Movement;

namespace EatMe.UI.Game
{
    public class GameMovementView : MonoBehaviour, IView
    {

        public MovementControls movementControl;
        public TapControls tapControl;

        public CanvasGroup canvasGroup;

        public void SetActive (bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.blocksRaycasts = flag;
            canvasGroup.interactable = flag;
            if (flag)
                movementControl.Enable ();
            else 
                movementControl.Disable ();
        }

        public void ResetMovementView ()
        {
            movementControl.ResetControl ();
        }
    }
}

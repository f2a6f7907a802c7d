using UnityEngine;

namespace EatMe.Movement
{
    /// <summary>
    /// Tap-to-move input: the screen point being held. MovementControls turns it into a direction
    /// from the player's fish.
    /// </summary>
    public class TapControls : MonoBehaviour
    {
        /// <summary>
        /// Screen position of the held left mouse button, which is also the first touch on a touch
        /// screen; Vector2.zero when nothing is held.
        /// </summary>
        public Vector2 GetCurrentTouchPosition()
        {
            return Input.GetMouseButton(0) ? (Vector2)Input.mousePosition : Vector2.zero;
        }
    }
}

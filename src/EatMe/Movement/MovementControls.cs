/*
 * Turns player input into movement requests for the world service on each frame while the player
 * is alive. Input comes from either an on-screen joystick or tap positions, depending on
 * configuration; WebGL always uses taps. Update reads the active source into
 * lastMovementDirection. It then sends either a stop (zero direction) or a target point projected
 * from the camera center along that direction. Game-state changes and Enable/Disable switch which
 * control object is active. In joystick mode, a click is a single tap (an egg request after a
 * short wait) or a double tap (a split request).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Movement;
using UnityEngine;
using EatMe.Util;
using BranoVex.Util;
using EatMe.GameState;
using EatMe.Character;
using EatMe.Popup;
using EatMe.Scripts.Util;
using UnityEngine.EventSystems;
using EatMe.Config;
using EatMe.UI.Game;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Movement
{
    public class MovementControls : MonoSingleton<MovementControls>, IPointerClickHandler
    {

        /// <summary>
        /// Seconds a zero joystick direction must last before a stop is sent; also the window after
        /// the last centre-tap frame in which a pointer release clears the direction.
        /// </summary>
        const float WAIT_TIME_TO_STOP = 0.5f;
        /// <summary>
        /// Set on the first click of a possible double tap and reset to MinValue by a double tap or
        /// ResetControl.
        /// </summary>
        DateTime lastClickTime = DateTime.MinValue;

        UltimateJoystick joystick;
        Vector2 lastMovementDirection;

        /// <summary>
        /// Evaluates to null when CharacterManager has no controller for this player, so callers
        /// that read position need one to exist.
        /// </summary>
        Transform MyPlayer { get { EatMe.Character.CharacterController controller = CharacterManager.Instance.MyCharacterController; return controller != null ? controller.gameObject.transform : null; } }

        Vector2 lastTouchPosition;
        Vector2 touchPosition = Vector2.zero;
        Vector3 centerToRayStart = Vector3.zero;
        /// <summary>
        /// Cleared and refilled on every LineCircleIntersection call; only its first entry is ever
        /// returned.
        /// </summary>
        readonly List<Vector3> hitPoints = new List<Vector3>();
        /// <summary>
        /// Scratch values of the quadratic in LineCircleIntersection, overwritten on each call.
        /// </summary>
        float a, b, c, discriminant, t1, t2;
        /// <summary>
        /// MinValue means no stop is pending; the first zero-direction joystick frame stamps it and
        /// any non-zero direction clears it.
        /// </summary>
        DateTime requestStopTime = DateTime.MinValue;
        /// <summary>
        /// Non-null while a single-tap wait is running; a click that arrives during that wait is
        /// treated as a double tap.
        /// </summary>
        Coroutine singleTap;
        TapControls tapControls;

        /// <summary>
        /// Time.time of the latest frame with the joystick held while isCentreTap is set;
        /// OnPointerUp measures the release against it.
        /// </summary>
        float centerTapTime = 0;
        bool isCentreTap = false;

        public override void Disable ()
        {
            base.Disable ();
            joystick.gameObject.SetActive (false);
        }

        public override void Enable ()
        {
            base.Enable ();
            // Re-reads configuration so the active control and joystick anchor match current
            // settings, then drops any stale direction.
            UpdateControlObjects (GetCurrentMovementType ());
            ResetControl ();

        }


        protected void Awake ()
        {
            // Expects an object tagged Joystick whose first child carries the UltimateJoystick
            // component.
            joystick = GameObject.FindGameObjectWithTag (EatMe.Util.Tags.Joystick).transform.GetChild (0).GetComponent<UltimateJoystick> ();
            joystick.gameObject.SetActive (false);
            tapControls = FindObjectOfType<TapControls> ();
            // Joystick releases are routed to OnPointerUp for the centre-tap stop check.
            joystick.OnPointerUpEvent += OnPointerUp;
        }

        void Start ()
        {
            // Subscribed here and removed in OnDestroy, so the handler lives exactly as long as
            // this component.
            Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
        }

        void OnDestroy ()
        {
            Singleton<GameStateService>.Instance.OnGameStateUpdated -= OnGameStateUpdated;
        }

        void OnGameStateUpdated (Calleza.Enums.GameState state)
        {
            // States other than these three leave the controls as they are.
            switch (state) {
                case Calleza.Enums.GameState.LOBBY:
                    joystick.gameObject.SetActive (false);
                    break;
                case Calleza.Enums.GameState.OFFLINE:
                    joystick.gameObject.SetActive (false);
                    break;
                case Calleza.Enums.GameState.TABLE:
                    UpdateControlObjects (GetCurrentMovementType ());
                    break;
            }
        }


        // Update is called once per frame
        void Update ()
        {

            // While the player is dead nothing is read or sent, so lastMovementDirection keeps its
            // value until the next alive frame.
            if (MonoSingleton<WorldService>.Instance.IsPlayerAlive) {
                UpdateCurrentMovementDirection ();
                SendCurrentMovementDirection ();
            }
        }

        public void ResetControl ()
        {
            lastTouchPosition = Vector2.zero;
            lastMovementDirection = Vector2.zero;
            lastClickTime = DateTime.MinValue;
            joystick.ResetPosition ();

            // With FIXED_JOYSTICK set to true the joystick stays at its anchor instead of
            // following the touch.
            joystick.touchBasedPositioning = !MonoSingleton<ConfigService>.Instance.GetConfigBool (ConfigNames.FIXED_JOYSTICK);
        }

        void UpdateCurrentMovementDirection ()
        {

            // The movement type is re-read from configuration on every frame; types other than
            // these two update nothing.
            switch (GetCurrentMovementType ()) {
                case MovementType.JOYSTICK:
                    UpdateJoystickDirection ();
                    break;
                case MovementType.TAP:
                    UpdateTapDirection ();
                    break;
            }
        }

        void UpdateControlObjects (MovementType movement)
        {
            // At most one of the two control objects is active; a type that is neither JOYSTICK
            // nor TAP hides both.
            joystick.gameObject.SetActive (movement == MovementType.JOYSTICK);

            tapControls.gameObject.SetActive (movement == MovementType.TAP);
            if (movement == MovementType.JOYSTICK)
                UpdateJoyStickPosition (GetButtonPositionType ());
        }

        void UpdateJoyStickPosition (ButtonPositionType position)
        {
            joystick.anchor = position == ButtonPositionType.RIGHT ? UltimateJoystick.Anchor.Right : UltimateJoystick.Anchor.Left;
        }

        void UpdateTapDirection ()
        {
            touchPosition = tapControls.GetCurrentTouchPosition ();
            // A zero touch position means no current touch, so the previous direction is kept and
            // the player keeps heading the same way.
            if (touchPosition != Vector2.zero) {
                if (Application.platform != RuntimePlatform.WebGLPlayer && Camera.main != null)
                    lastTouchPosition = Camera.main.ScreenToWorldPoint (touchPosition);

                lastMovementDirection = GetDirectionForMovement (touchPosition);
                if (Camera.main != null) {
                    lastTouchPosition = Camera.main.ScreenToWorldPoint (touchPosition);
                    lastMovementDirection = GetDirectionForMovement (touchPosition);

                }

            }
        }

        /// <summary>
        /// Returns a unit vector from the player toward the touch, e.g. touch at world (3,4) with
        /// the player at the origin gives atan2(4,3)≈0.927 rad and direction (0.6,0.8); requires
        /// MyPlayer to be non-null.
        /// </summary>
        Vector2 GetDirectionForMovement (Vector2 touchPos)
        {
            if (Camera.main != null) {
                Vector3 touchPosLocal = Camera.main.ScreenToWorldPoint (touchPos);
                float angle = Mathf.Atan2 (touchPosLocal.y - MyPlayer.position.y, touchPosLocal.x - MyPlayer.position.x);
                Vector2 direction = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle));
                return direction;
            }
            return Vector2.zero;
        }

        Vector3 GetDirectionFromPlayer (Vector3 position)
        {
            return position - MyPlayer.position;
        }

        void UpdateJoystickDirection ()
        {
            if (joystick.isPointerDown) {
                // While held, a centred joystick (zero position) keeps the previous direction
                // instead of stopping.
                lastMovementDirection = joystick.JoystickPosition.Equals (Vector2.zero) ? lastMovementDirection : joystick.JoystickPosition;
                if (isCentreTap) {
                    centerTapTime = Time.time;
                }
            } else
                lastMovementDirection = IsAlwaysMoveOn () ? lastMovementDirection : joystick.JoystickPosition;
        }

        void OnPointerUp ()
        {
            // A release within WAIT_TIME_TO_STOP of the last centre-tap frame stops movement.
            if (isCentreTap && ((Time.time - centerTapTime) < WAIT_TIME_TO_STOP)) {
                lastMovementDirection = Vector2.zero;
            }
        }

        void SendCurrentMovementDirection ()
        {


            switch (GetCurrentMovementType ()) {
                case MovementType.JOYSTICK:
                    // Stops are debounced: the first zero frame only stamps requestStopTime, and
                    // once 0.5 s have passed UpdateDirection(zero) is sent on every frame, e.g.
                    // stamped at t=0, sent from t=0.5 onward.
                    if (lastMovementDirection == Vector2.zero) {
                        if (requestStopTime == DateTime.MinValue) {
                            requestStopTime = DateTime.Now;
                        } else if ((DateTime.Now - requestStopTime).TotalSeconds >= WAIT_TIME_TO_STOP) {
                            MonoSingleton<WorldService>.Instance.UpdateDirection (lastMovementDirection);
                        }
                    } else {
                        requestStopTime = DateTime.MinValue;
                        // Any non-zero direction cancels a pending stop and sends a target point
                        // instead.
                        MonoSingleton<WorldService>.Instance.UpdateMoveTowardPoint (GetPositionFromMoveDirection (lastMovementDirection));
                    }
                    break;
                case MovementType.TAP:
                    // Tap mode sends a stop at once, with no debounce.
                    if (lastMovementDirection == Vector2.zero)
                        MonoSingleton<WorldService>.Instance.UpdateDirection (lastMovementDirection);
                    else
                        MonoSingleton<WorldService>.Instance.UpdateMoveTowardPoint (GetPositionFromMoveDirection (lastMovementDirection));
                    break;
            }
        }


        #region obtain config logic

        public MovementType GetCurrentMovementType ()
        {
            // WebGL ignores the DEFAULT_CONTROLS setting.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
                return MovementType.TAP;
            return ConfigService.Instance.GetConfigEnum<MovementType> (ConfigNames.DEFAULT_CONTROLS);
        }

        bool IsAlwaysMoveOn ()
        {
            return ConfigService.Instance.GetConfigBool (ConfigNames.DEFAULT_ALWAYS_MOVE);
        }

        ButtonPositionType GetButtonPositionType ()
        {
            return ConfigService.Instance.GetConfigEnum<ButtonPositionType> (ConfigNames.DEFAULT_BUTTON_POSITION);
        }

        #endregion

        Vector2 GetPositionFromMoveDirection (Vector2 direction)
        {

            if (!direction.Equals (Vector2.zero) && Camera.main != null) {
                Vector2 result;
                // The value passed as the radius is twice the orthographic half-height, e.g. size
                // 5 gives 10.
                float diameter = Camera.main.orthographicSize * 2;
                Vector2 center = new Vector2 (Camera.main.transform.position.x, Camera.main.transform.position.y);
                // With direction (1,0), camera at (0,0) and size 5, the intersection returns
                // (10,0), a point 10 units out along the direction.
                result = LineCircleIntersection (center, diameter, direction);
                return result;

            }
            return Vector2.zero;
        }

       
        #region IPointerClickHandler implementation

        public void OnPointerClick (PointerEventData eventData)
        {
            // Clicks do nothing in tap mode.
            if (GetCurrentMovementType () == MovementType.JOYSTICK) {
                Debug.Log ("pointer click: " + eventData.clickCount +" time: "+ eventData.clickTime);
                if (singleTap == null) {
                    lastClickTime = DateTime.Now;
                    singleTap = StartCoroutine (StartSingleTap ());
                } else {
                    // A second click inside the 0.35 s window cancels the pending single tap, so
                    // only the split is requested.
                    StopCoroutine (singleTap);
                    singleTap = null;
                    Debug.LogWarning ("Double tap! " + (DateTime.Now - lastClickTime).TotalMilliseconds);
                    lastClickTime = DateTime.MinValue;
                    MonoSingleton<WorldService>.Instance.RequestSplit ();
                }

            }
        }

        IEnumerator StartSingleTap ()
        {
            // This wait defines the double-tap window; the egg request is made only if no second
            // click cancels the coroutine.
            yield return new WaitForSeconds (0.35f);
            Debug.LogWarning ("Single tap!");
            if (MonoSingleton<WorldService>.Instance.IsValidPoopEggRequest())
                MonoSingleton<WorldService>.Instance.RequestEggPoop ();
            // Cleared so the next click starts a new single-tap wait.
            singleTap = null;
        }

        #endregion

        /// <summary>
        /// Solves a·t²+b·t+c=0 for points center+directionRay·t on the circle; with a zero offset
        /// vector, a=|d|², b=0 and c=-r², so for d=(1,0) and r=10, t1=-10 and t2=10, and only t2 is
        /// kept.
        /// </summary>
        Vector2 LineCircleIntersection (Vector2 center, float radius, Vector2 directionRay)
        {
            centerToRayStart = center - center;

            a = Vector3.Dot (directionRay, directionRay);
            b = 2 * Vector3.Dot (centerToRayStart, directionRay);
            c = Vector3.Dot (centerToRayStart, centerToRayStart) - radius * radius;

            discriminant = b * b - 4 * a * c;
            discriminant = Mathf.Sqrt (discriminant);

            t1 = (-b - discriminant) / (2 * a);
            t2 = (-b + discriminant) / (2 * a);


            if (t1 >= 0 && t2 >= 0) {
                hitPoints.Clear ();
                hitPoints.Add (center + (directionRay * t1));
                hitPoints.Add (center + (directionRay * t2));
            } else {
                hitPoints.Clear ();
                if (t1 >= 0) {
                    hitPoints.Add (center + (directionRay * t1));
                } else if (t2 >= 0) {
                    hitPoints.Add (center + (directionRay * t2));
                }

            }
            // With two non-negative roots, this is the one with the smaller t.
            return hitPoints [0];
        }

    }
}

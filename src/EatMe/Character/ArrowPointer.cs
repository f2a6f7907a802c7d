using UnityEngine;
using EatMe.Scripts.Util;
using EatMe.Util;
using EatMe.Config;
using System.Collections;

namespace EatMe.Character {
    /// <summary>
    /// Script for displaying arrow pointer image above each character. Handle method for each UltimateJoystick events (Pointer Up / Pointer Down).
    /// </summary>
    public class ArrowPointer : MonoBehaviour {
        /// <summary>
        /// Cener of arrow (Rotate)
        /// </summary>
        [SerializeField, Header("UI References")]
        private Transform arrowCenter;

        /// <summary>
        /// Reference to Arrow Sprite image.
        /// </summary>
        [SerializeField]
        private SpriteRenderer arrowSprite;

        /// <summary>
        /// Speed of arrow image that will move forward.
        /// </summary>
        [SerializeField, Header("Basic Properties")]
        private float moveForwardSpeed;

        /// <summary>
        /// Time during which arrow image will move forward.
        /// </summary>
        [SerializeField]
        private float moveForwardTime;

        /// <summary>
        /// Speed of fade in alpha channel to 100% when moving under the Joystick. Close to zero is instant, 1.0 is 1 second.
        /// </summary>
        [SerializeField, Header("Effect Properties")]
        private float fadeInSpeed;

        /// <summary>
        /// Speed of fade out alpha channel to 0% when Lifting finger from Joystick. Close to zero is instant, 1.0 is 1 second.
        /// </summary>
        [SerializeField]
        private float fadeOutSpeed;

        /// <summary>
        /// Should arrow pointer image be visible/active.
        /// </summary>
        bool IsArrowActive;

        /// <summary>
        /// Flag if ArrowPointer has been initialized.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Default color of the arrow sprite.
        /// </summary>
        private Color defaultColor;

        /// <summary>
        /// Fade color (alpha channel = 0%).
        /// </summary>
        private Color fadeoutColor;

        /// <summary>
        /// Direction set by joystick and used to rotate the arrow.
        /// </summary>
        private Vector3 direction;

        /// <summary>
        /// Reference to the transform of the fish to determine the position of the Arrow.
        /// </summary>
        private Transform fishScaler;

        /// <summary>
        /// Refernce to Ultimate Joystick. Used to get joystick position.
        /// </summary>
        private UltimateJoystick ultimateJoystick;

        /// <summary>
        /// Refenece to the fish that owns the arrow pointer.
        /// </summary>
        private CharacterController myFish;

        /// <summary>
        /// Base offset of the arrow from the arrow center, before half the fish's x scale is added.
        /// </summary>
        private const int DISTANCE_FROM_CENTER = 6;
        private const float TWEEN_COLOR_TIME_IN_SEC = 1f;

        /// <summary>
        /// Simple getter for intialized.
        /// </summary>
        public bool Initialized {
            get {
                return initialized;
            }
        }

        private void Awake() {
            myFish = GetComponent<CharacterController>();
            // The arrow stays hidden and Update stays off until Initialize succeeds.
            enabled = arrowSprite.enabled = false;
        }

        /// <summary>
        /// Initialize script when fish is activated only after fish has been intialized.
        /// </summary>
        /// <param name="fishScale">Parent's scale reference.</param>
        public void Initialize(Transform fishScale) {
            // Initialize only once after activation
            if (!initialized) {
                enabled = true;
                // Expects the tagged joystick object to exist and to have at least one child; if
                // it is missing, this throws before the null checks below.
                ultimateJoystick = GameObject.FindGameObjectWithTag(Tags.Joystick).transform.GetChild(0).GetComponent<UltimateJoystick>();
                if (arrowCenter != null && arrowSprite != null && ultimateJoystick != null) {
                    fishScaler = fishScale;
                    defaultColor = arrowSprite.color;
                    fadeoutColor = defaultColor;
                    fadeoutColor.a = 0f;

                    // Start event listening from joystick only after objct has been activated.
                    ultimateJoystick.OnPointerUpEvent += OnJoystickPointerUp;
                    ultimateJoystick.OnPointerDownEvent += OnJoystickPointerDown;
                    // Initialized is set only when every reference was found, so a failed attempt
                    // can be retried by calling Initialize again.
                    initialized = true;
                    // Matches the current touch state, so an arrow created while the finger is
                    // already down shows at once.
                    IsArrowActive = ultimateJoystick.isPointerDown;
                } else {
                    // It is not an exception but warning just be sure that nothing is missing.
                    if (!arrowCenter || !arrowSprite) {
                        Debug.LogWarning("ArrowPointer->Initialize() - Arrow sprite or his transform is null.");
                    } else if (ultimateJoystick == null) {
                        Debug.LogWarning("ArrowPointer->Initialize() - Could not find UltimateJoystick component.");
                    }
                }
            }
        }

        public void OnDestroy() {
            // When object is disabled ensure that any stale Update()'s don't occur...
            IsArrowActive = arrowSprite.enabled = enabled = false;

            if (ultimateJoystick != null) {
                ultimateJoystick.OnPointerUpEvent -= OnJoystickPointerUp;
                ultimateJoystick.OnPointerDownEvent -= OnJoystickPointerDown;
            }

            // Reset so that Initialize could subscribe again without adding the handlers twice.
            initialized = false;
        }

        void Update() {
            if (ultimateJoystick != null) {
                direction = ultimateJoystick.JoystickPosition;
                // A zero direction keeps the last rotation, so the arrow keeps pointing where it
                // was aimed after release.
                if (direction != Vector3.zero) {
                    float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                    arrowCenter.rotation = Quaternion.Euler(0, 0, angle);
                }

                // Placing pointer image 
                if (ultimateJoystick.isPointerDown) {
                    // Keeps the arrow clear of the fish as it grows; for example, a localScale.x
                    // of 4 gives a distance of 6 + 2 = 8.
                    float distance = DISTANCE_FROM_CENTER + fishScaler.localScale.x / 2f;
                    arrowSprite.transform.localPosition = new Vector2(distance, 0);
                }

                // All three conditions must hold, so the arrow shows only for the local player's
                // fish, only while it is touched, and only when the config flag is on.
                if (myFish != null && CharacterManager.Instance.MyCharacterController != null) {
                    arrowSprite.enabled = IsArrowActive && // If arrow is enabled. (touch on joystick base)
                        myFish.EaterId == CharacterManager.Instance.MyCharacterController.EaterId && // If the fish is mine.
                        ConfigService.Instance.GetConfigBool(ConfigNames.MOVEMENT_ARROW); // The joystick arrow feature is enabled.
                }
            }
        }

        private void OnJoystickPointerUp() {
            // Stops any running fade and forward move, so a new fade never fights an old one over
            // the color or position.
            StopAllCoroutines();
            // The speed field is read as the inverse of the duration; a speed of 0 falls back to 1
            // second. For example, a speed of 2 gives a 0.5 second fade.
            StartCoroutine(TweenColor(arrowSprite.color, fadeoutColor, fadeOutSpeed != 0 ? 1 / fadeOutSpeed : TWEEN_COLOR_TIME_IN_SEC));
            // IsArrowActive is not cleared here, so the sprite stays enabled while it fades out
            // and moves forward.
            StartCoroutine(MoveForwardArrowPointerImage());
        }

        private void OnJoystickPointerDown() {
            IsArrowActive = true;
            StopAllCoroutines();
            // Fades from the current color rather than from transparent, so a fade-out that is cut
            // short reverses smoothly.
            StartCoroutine(TweenColor(arrowSprite.color, defaultColor, fadeInSpeed != 0 ? 1 / fadeInSpeed : TWEEN_COLOR_TIME_IN_SEC));
        }


        /// <summary>
        /// Move arrow pointer image forwad when lift a finger.
        /// </summary>
        IEnumerator MoveForwardArrowPointerImage() {
            float timer = 0;
            while (timer < moveForwardTime) {
                timer += Time.deltaTime;
                // The position is reset only while the pointer is down, so each release moves the
                // arrow onward from that spot by about moveForwardSpeed * moveForwardTime.
                arrowSprite.transform.localPosition += new Vector3(1, 0, 0) * moveForwardSpeed * Time.deltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Tween color from/to specified parameters.
        /// </summary>
        /// <param name="colorFrom">Start color.</param>
        /// <param name="colorTo">End color.</param>
        /// <param name="sec">Duration of change in seconds.</param>
        IEnumerator TweenColor(Color colorFrom, Color colorTo, float sec) {
            float timer = 0;
            float ratio = 0;
            while (timer < sec) {
                timer += Time.deltaTime;
                // The ratio can go past 1 on the last frame; Color.Lerp clamps it, and the line
                // after the loop sets the exact end color.
                ratio = timer / sec;
                arrowSprite.color = Color.Lerp(colorFrom, colorTo, ratio);
                yield return null;
            }
            // With sec at 0 or below, the loop never runs and the color jumps straight to colorTo.
            arrowSprite.color = colorTo;
        }
    }
}

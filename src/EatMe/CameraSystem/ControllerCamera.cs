using EatMe.Scripts.Util;
using UnityEngine;
using CharacterController = EatMe.Character.CharacterController;

namespace EatMe.CameraSystem
{
    /// <summary>
    /// Drives the game camera: keeps it over the followed fish (my fish, or my eater while
    /// spectating), shakes it when my fish is eaten and zooms in while my fish is about to die.
    /// </summary>
    public class ControllerCamera : MonoSingleton<ControllerCamera>
    {
        /// <summary>
        /// Largest shake offset, in world units.
        /// </summary>
        private const float SHAKE_AMOUNT = 0.3f;
        /// <summary>
        /// The about-to-die view shows this fraction of the normal view size.
        /// </summary>
        private const float ZOOM_IN_RATIO = 0.75f;

        private CharacterController followedCharacter;
        private float shakeEndTime;
        private Vector3 shakeOffset;
        private float normalSize;
        private bool isZoomedIn;

        /// <summary>
        /// The world's main camera; GameLoader replaces it when another region's world is loaded.
        /// </summary>
        public Camera GameCamera { get { return Camera.main; } }

        public void FollowCharacter(CharacterController character)
        {
            followedCharacter = character;
        }

        public void UnfollowCharacter()
        {
            followedCharacter = null;
        }

        public bool IsFollowoingCharacter(CharacterController character)
        {
            return followedCharacter != null && followedCharacter == character;
        }

        public void ShakeCamera(int durationInMs)
        {
            shakeEndTime = Time.time + durationInMs / 1000f;
        }

        /// <summary>
        /// Zooming in remembers the normal size, so zooming out restores it.
        /// </summary>
        public void ZoomInAboutToDie(bool zoomIn)
        {
            if (GameCamera == null || zoomIn == isZoomedIn)
            {
                return;
            }

            isZoomedIn = zoomIn;
            if (zoomIn)
            {
                normalSize = GameCamera.orthographicSize;
                GameCamera.orthographicSize = normalSize * ZOOM_IN_RATIO;
            }
            else
            {
                GameCamera.orthographicSize = normalSize;
            }
        }

        /// <summary>
        /// Runs after the fish have moved in FixedUpdate/Update, so the camera shows this frame's
        /// positions. The camera keeps its own depth.
        /// </summary>
        void LateUpdate()
        {
            if (GameCamera == null)
            {
                return;
            }

            // The last frame's shake is taken out first, so shaking never moves the camera away.
            Vector3 position = GameCamera.transform.position - shakeOffset;
            if (followedCharacter != null && followedCharacter.IsAlive)
            {
                position.x = followedCharacter.transform.position.x;
                position.y = followedCharacter.transform.position.y;
            }

            shakeOffset = Time.time < shakeEndTime ? (Vector3)(Random.insideUnitCircle * SHAKE_AMOUNT) : Vector3.zero;
            GameCamera.transform.position = position + shakeOffset;
        }
    }
}

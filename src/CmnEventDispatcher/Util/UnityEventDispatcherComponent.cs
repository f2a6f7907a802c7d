/*
 * MonoBehaviour that forwards Unity lifecycle callbacks to the global dispatcher as events.
 * Update, LateUpdate and FixedUpdate each reuse one event instance every call. Start, pause and
 * quit build a new event each time, and the pause event carries the paused flag.
 */
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using UnityEngine;

namespace CmnEventDispatcher.Util
{
    public class UnityEventDispatcherComponent : MonoBehaviour
    {
        private bool isPaused = false;

        private readonly BranoVex.EventDispatcher.EventDispatcher ed = GlobalEventDispatcher.GED;
        /// <summary>
        /// Created once and broadcast on every call, so listeners receive the same object each
        /// frame.
        /// </summary>
        private UnityUpdateEvent updateEvent = new UnityUpdateEvent();
        private UnityFixedUpdateEvent fixedUpdate = new UnityFixedUpdateEvent();
        private UnityLateUpdateEvent lateUpdateEvent = new UnityLateUpdateEvent();

        private void Start()
        {
            ed.BroadcastEvent(new UnityStartEvent());
        }

        private void Update()
        {
            ed.BroadcastEvent(updateEvent);
        }

        private void LateUpdate()
        {
            ed.BroadcastEvent(lateUpdateEvent);
        }

        private void FixedUpdate()
        {
            ed.BroadcastEvent(fixedUpdate);
        }

        private void OnApplicationPause(bool isPaused)
        {
            this.isPaused = isPaused;
            // A new event per pause or resume, carrying the flag Unity passed in.
            ed.BroadcastEvent(new UnityApplicationPauseEvent()
            {
                IsPaused = isPaused
            });
        }

        private void OnApplicationQuit()
        {
            ed.BroadcastEvent(new UnityApplicationQuitEvent());
        }
    }
}

/*
 * Dispatched event carrying whether the application is currently paused.
 */
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    public struct UnityApplicationPauseEvent : DispatchedEvent
    {
        public bool IsPaused;
    }
}

/*
 * Dispatched event carrying whether the application currently has focus.
 */
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    public struct UnityApplicationFocusEvent : DispatchedEvent
    {
        public bool IsFocused;
    }
}

namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    /// <summary>
    /// Sent when the application quits.
    /// </summary>
    public struct UnityApplicationQuitEvent : DispatchedEvent
    {
    }
}

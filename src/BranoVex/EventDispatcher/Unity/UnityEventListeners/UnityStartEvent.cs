namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    /// <summary>
    /// Sent once, when the dispatcher component starts.
    /// </summary>
    public struct UnityStartEvent : DispatchedEvent
    {
    }
}

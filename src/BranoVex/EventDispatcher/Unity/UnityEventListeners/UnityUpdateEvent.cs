namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    /// <summary>
    /// Sent every frame from Update.
    /// </summary>
    public struct UnityUpdateEvent : DispatchedEvent
    {
    }
}

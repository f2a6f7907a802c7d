namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    /// <summary>
    /// Sent every frame from LateUpdate.
    /// </summary>
    public struct UnityLateUpdateEvent : DispatchedEvent
    {
    }
}

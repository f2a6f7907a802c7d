namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
    /// <summary>
    /// Sent every physics step from FixedUpdate.
    /// </summary>
    public struct UnityFixedUpdateEvent : DispatchedEvent
    {
    }
}

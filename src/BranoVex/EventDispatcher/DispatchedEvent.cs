namespace BranoVex.EventDispatcher
{
    /// <summary>
    /// An event the EventDispatcher delivers to the [EventListener] methods that take its type.
    /// </summary>
    public interface DispatchedEvent
    {
    }
}

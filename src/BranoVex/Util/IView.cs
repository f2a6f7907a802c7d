namespace BranoVex.Util
{
    /// <summary>
    /// Marks a view component that a controller loads and drives.
    /// </summary>
    public interface IView
    {
    }
}

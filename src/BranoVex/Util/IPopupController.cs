namespace BranoVex.Util
{
    /// <summary>
    /// A popup as PopupManager queues, stacks and closes it.
    /// </summary>
    public interface IPopupController
    {
        bool isPopupShown { get; }

        void Show();

        void Hide();

        void OnAndroidBackButtonClicked();
    }
}

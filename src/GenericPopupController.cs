/*
 * Offers one-button message popups and two-button question popups over GenericPopupView, filling
 * in localized default labels, and hides the popup whenever the view asks to close.
 */
using BranoVex.Util;

public class GenericPopupController : PopupViewController<GenericPopupController, GenericPopupView>
{
    protected override void Awake()
    {
        base.Awake();
        View.OnRequestClosePopupEvent += OnRequestClosePopup;
    }

    public void ShowMessage (string title, string msg, string ok = "", System.Action action=null) {
        // A null or empty ok label falls back to the localized Button_Ok text.
        ShowPopup(title, msg, new GenericButtonData{ color = ButtonColor.GREEN, text = string.IsNullOrEmpty(ok) ? SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok"):ok, callback = action}, null, null);
    }

    public void ShowQuestion(string title, string msg, string yes = "", string no = "", System.Action yesCallback = null, System.Action noCallback = null) {
        // Yes goes on the green left button and No on the red middle button, and the right slot
        // stays empty.
        this.ShowPopup(title, msg, 
            new GenericButtonData{ color = ButtonColor.GREEN, text = string.IsNullOrEmpty(yes) ? SmartLocalization.LanguageManager.Instance.GetTextValue("Yes"):yes, callback = yesCallback},
            new GenericButtonData{ color = ButtonColor.RED, text = string.IsNullOrEmpty(no) ? SmartLocalization.LanguageManager.Instance.GetTextValue("No"):no, callback = noCallback},
            null
        );
    }

    public void ShowPopup(string title, string msg, GenericButtonData left, GenericButtonData middle, GenericButtonData right, bool isQueue = false)
    {
        // The view is filled before showing; with isQueue the popup goes through QueueShow instead
        // of Show.
        View.DisplayPopup(title, msg, left, middle, right);
        if (isQueue)
        {
            QueueShow();
        }
        else {
            Show();
        }
    }

    void OnRequestClosePopup()
    {
        Hide();
    }
}

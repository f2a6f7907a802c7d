/*
 * Shows and hides the disconnection popup and logs each change; Hide does nothing unless the popup
 * is shown.
 */
using BranoVex.Util;

public class DisconnectPopupController : PopupViewController<DisconnectPopupController, DisconnectPopupView> 
{
	public override void Show()
	{
		base.Show();
		Debug.Log("Show disconnection popup");
	}

	public override void Hide()
	{
		if (isPopupShown)
		{
			base.Hide();
			Debug.Log("Hide disconnection popup");
		}
	}
	
}

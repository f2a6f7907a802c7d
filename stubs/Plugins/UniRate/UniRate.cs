// Stand-in for the UniRate rating plug-in (UniRate and UniRatePlugin). There is no store app to
// rate here: no prompt is shown, no rate page opens and the user's answer events never fire.
using System;

public class UniRate
{
	private static UniRate instance;

	public static UniRate Instance
	{
		get
		{
			if (instance == null)
				instance = new UniRate();
			return instance;
		}
	}

	public event Action OnUserAttemptToRate;

	public event Action OnUserDeclinedToRate;

	public event Action OnUserWantReminderToRate;
}

public static class UniRatePlugin
{
	public static void InitUniRateAndroid()
	{
	}

	public static void OpenAndroidRatePage(string url)
	{
	}

	public static void ShowPrompt(string title, string message, string rateButton, string cancelButton, string remindButton)
	{
	}
}

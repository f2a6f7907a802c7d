// Stand-in for the UniRate rating plug-in (UniRate and UniRatePlugin). There is no store app to
// rate here and nobody to answer: a prompt or rate page is only counted or noted (for tests to
// read), and the user's answer events never fire.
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
	/// <summary>How many rating prompts were asked for.</summary>
	public static int PromptsShown { get; private set; }

	/// <summary>The store page last asked to open, or null.</summary>
	public static string OpenedRatePage { get; private set; }

	public static void InitUniRateAndroid()
	{
	}

	public static void OpenAndroidRatePage(string url)
	{
		OpenedRatePage = url;
	}

	public static void ShowPrompt(string title, string message, string rateButton, string cancelButton, string remindButton)
	{
		PromptsShown++;
	}
}

/*
 * Fills a reward popup's title, message and OK label with localized text, with one entry point for
 * a plain reward and one for an achievement reward; clicking OK hides the popup.
 */
using BranoVex.Util;
using UnityEngine.UI;

[System.Obsolete]
public class ControllerPopupGainReward : PopupController<ControllerPopupGainReward> 
{
	public Text TextMessage;
	public Text TextTitle;
	public Text TextOK;
	public Button ButtonOK;
	
	protected override void Awake()
	{
		// The OK button's only listener here is Hide.
		ButtonOK.onClick.AddListener(Hide);
		
		base.Awake();
	}
	
	public void ShowGainRewardPopup(int reward)
	{
		Localization();
		// The reward is the localized template's first format argument, so a reward of 50 fills
		// that slot with 50.
		TextMessage.text = string.Format (SmartLocalization.LanguageManager.Instance.GetTextValue ("GainRewardPopupMessage"), reward);
	}

	public void ShowAchievementRewardPopup(int completedAchievement, int reward)
	{
		TextTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GenericAcheivementReward_Title");
		TextMessage.text = string.Format (SmartLocalization.LanguageManager.Instance.GetTextValue ("GenericAcheivementReward_Message"), completedAchievement, reward);
		TextOK.text = SmartLocalization.LanguageManager.Instance.GetTextValue ("Button_Ok");
	}

	private void Localization()
	{
		TextTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GainRewardPopupTitle");
		TextOK.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok");
	}
}

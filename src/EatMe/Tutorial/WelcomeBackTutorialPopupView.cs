/*
 * Runs a four-step welcome back tutorial. Showing the popup starts step 0, and each OK press
 * advances one step, passes it to every page and sets a localized title such as
 * WELCOME_BACK_TUT_TITLE_2. A press on step 3 raises OnTutorialFinished. After each step change
 * the OK button stays hidden until a page reports that its animation has completed.
 */
using UnityEngine;

namespace EatMe.Tutorial
{
	public class WelcomeBackTutorialPopupView: EatMe.Util.BasicView
	{		
		public UnityEngine.UI.Text titleText;
		public UnityEngine.UI.Text okText;
		public UnityEngine.UI.Button okBtn;
		public WelcomeBackTutorialPage[] pages;
		
		public event System.Action OnTutorialFinished;
		
		private const string TITLE_KEY_FORMAT = "WELCOME_BACK_TUT_TITLE_{0}";
		private int currentStep = -1;

		void Awake()
		{
			okBtn.onClick.AddListener(OnRequestNextStep);
			okText.text = this.GetLocalization ("OK");
			System.Array.ForEach(pages, (page) => {
				page.OnPageAnimationCompleted += OnPageAnimationCompleted;
			});
		}
		
		private void UpdateViewByStep(int step)
		{
			// Repeating the current step does nothing, so pages are not restarted.
			if(currentStep != step)
			{
				currentStep = step;
				
				System.Array.ForEach(pages, (page) => {
					page.StartTutorial(currentStep);
				});
				
				titleText.text = this.GetLocalization(string.Format(TITLE_KEY_FORMAT, currentStep));
				
				okBtn.gameObject.SetActive(false);
			}
		}
		
		private void OnPageAnimationCompleted()
		{
			okBtn.gameObject.SetActive(true);
		}
		
		void OnRequestNextStep()
		{			
			const int steps = 3;
			if(currentStep < steps)
				UpdateViewByStep(currentStep + 1);
			else if(this.OnTutorialFinished != null)
				this.OnTutorialFinished();
		}
		
		public override void SetActive (bool flag)
		{
			base.SetActive (flag);
			// Hiding resets the step to -1, which every page also receives, so the next show
			// starts again at 0.
			UpdateViewByStep(flag ? 0 : -1);
		}
	}
}

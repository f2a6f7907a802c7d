/*
 * Plays a four-page animated evolution tutorial and reports when the player closes it. Show hands
 * the fish set to the progress bar and starts ShowPage, which runs the pages in order. Each page
 * is followed by a fixed pause and then a pause that a click can cut short, and the OK button
 * appears only after the last page. Clicking OK raises OnRequestClosePopupEvent. Hide stops the
 * sequence and destroys any running iTween components.
 */
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine;
using EatMe.FishCollection;
using BranoVex.Util;
using System;
using EatMe.Scripts.Util;
using EatMe.Character;
using BranoVex.Audio;
using EatMe.UI;

namespace EatMe.Tutorial
{
	public class EvolutionTutorialPopupView : MonoBehaviour, IEvolutionTutorialPopupView
	{
		#region Component Field

		public Text TitleText;

		public Transform fishIconPos1;
		public Transform fishIconPos2;
		public Transform fishIconPos3;
		public FishIcon fishIcon;

		public GameObject Page2_EqualEvolution;
		public RectTransform Page2_Equal;
		public RectTransform Page2_Items;
		public RectTransform Page3_Food;

		public Button OkBtn;
		#endregion

		#region Variable Field

		const string TITLE_FORMAT = "EvolutionTutorial_{0}";

		const float FORCE_BREAK_DURUTION = 0.5f;
		const float SKIPABLE_BREAK_DURATION = 2.5f;

		public Vector2 EqualPosXFromTo;
		public Vector2 ItemsPosXFromTo;

		public EvolutionProgressBarView evoProgressBar;
		public CanvasGroup evoProgressBarCanvasGroup;

		#endregion

		public event Action OnRequestClosePopupEvent;

		void Awake()
		{
			OkBtn.onClick.AddListener(OnOkClicked);
		}

		void OnOkClicked()
		{
            if (OnRequestClosePopupEvent != null)
            {
                OnRequestClosePopupEvent();
				fishIcon.UnloadFishIcon();
            }
		}

		IEnumerator ShowPage()
		{
			Page1();
			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);
			yield return StartCoroutine(TapOrWaitForSecond(SKIPABLE_BREAK_DURATION));

			yield return StartCoroutine(Page2());
			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);
			yield return StartCoroutine(TapOrWaitForSecond(SKIPABLE_BREAK_DURATION));

			yield return StartCoroutine(Page3());
			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);
			yield return StartCoroutine(TapOrWaitForSecond(SKIPABLE_BREAK_DURATION));

			Page4();
			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);
			yield return StartCoroutine(TapOrWaitForSecond(SKIPABLE_BREAK_DURATION));

			ShowOKButton(true);
		}

		/// <summary>
		/// Returns after sec seconds of summed frame time, or on the first frame the left mouse
		/// button goes down, whichever comes first. Together with the fixed 0.5 s wait before it,
		/// this gives each page between 0.5 s and 3 s of pause.
		/// </summary>
		IEnumerator TapOrWaitForSecond(float sec)
		{
			float timer = 0;
			while (timer < sec)
			{
				if (Input.GetMouseButtonDown(0))
					break;

				timer += Time.deltaTime;
				yield return null;
			}
		}

		/// <summary>
		/// Every page starts from this state: OK hidden, the page 2 and page 3 panels off, and the
		/// progress bar invisible and emptied, so nothing from the previous page carries over.
		/// </summary>
		void ResetPage()
		{
			ShowOKButton(false);

			Page2_EqualEvolution.SetActive(false);
			Page3_Food.gameObject.SetActive(false);

			evoProgressBarCanvasGroup.alpha = 0;
			evoProgressBar.ResetProgressBar();
		}

		void Page1()
		{
			ResetPage();

			UpdateText(1);
			fishIcon.SetFish(FishType.Piranha, 1);
			fishIcon.transform.localPosition = fishIconPos1.localPosition;
			fishIcon.transform.localScale = fishIconPos1.localScale;
		}

		IEnumerator Page2()
		{
			ResetPage();
			UpdateText(2);
			
			// Both panels are placed at their start x before being activated, so they later slide
			// from the .x to the .y values of EqualPosXFromTo and ItemsPosXFromTo.
			Page2_Equal.anchoredPosition = new Vector2(EqualPosXFromTo.x, 0);
			Page2_Items.anchoredPosition = new Vector2(ItemsPosXFromTo.x, 0);

			Page2_EqualEvolution.SetActive(true);

			fishIcon.SetFish(FishType.Piranha, 1);
			iTween.MoveTo(fishIcon.gameObject,
			              iTween.Hash("position", fishIconPos2.localPosition
			                          , "islocal", true
			                          , "easetype", iTween.EaseType.easeOutBack));
			iTween.ScaleTo(fishIcon.gameObject,
			               iTween.Hash("scale", fishIconPos2.localScale
			                           , "easetype", iTween.EaseType.easeOutBack));

			// SKIPABLE_BREAK_DURATION - 1.5f is 1 s, which lets the icon tween play before the
			// equal sign slides in; the items follow 0.5 s later.
			yield return new WaitForSeconds(SKIPABLE_BREAK_DURATION - 1.5f);

			iTween.MoveTo(Page2_Equal.gameObject, iTween.Hash("x", EqualPosXFromTo.y, "islocal", true));

			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);

			iTween.MoveTo(Page2_Items.gameObject, iTween.Hash("x", ItemsPosXFromTo.y, "islocal", true));

			yield return new WaitForSeconds(FORCE_BREAK_DURUTION);
		}

		IEnumerator Page3()
		{
			ResetPage();

			UpdateText(3);
			fishIcon.SetFish(FishType.Piranha, 0);

			Page3_Food.gameObject.SetActive(true);
			// The food strip starts one width to the right. The later tween moves it to one width
			// to the left over 4 s at constant speed, so it crosses the fish while the eating loop
			// runs.
			Page3_Food.anchoredPosition = new Vector2(Page3_Food.rect.width, 0);

			evoProgressBarCanvasGroup.alpha = 1;

			iTween.MoveTo(fishIcon.gameObject,
			              iTween.Hash("position", fishIconPos3.localPosition
			                          , "islocal", true));
			iTween.ScaleTo(fishIcon.gameObject,
			               iTween.Hash("scale", fishIconPos3.localScale));

			yield return new WaitForSeconds(SKIPABLE_BREAK_DURATION - 1.5f);

			iTween.MoveTo(Page3_Food.gameObject, iTween.Hash("x", -Page3_Food.rect.width, "islocal", true, "time", 4, "easetype", iTween.EaseType.linear));

			yield return new WaitForSeconds(2f);

			// Four bites of 0.5 s each: the bar ratio goes 0, 1/3, 2/3, 1 and the scale grows by
			// 0.25 per bite, 1.0 in total, so the bar is full when the evolution plays.
			for (var count = 0; count < 4; count++){
				
				fishIcon.PlayEatAnimation();
				evoProgressBar.UpdateProgressBarByRatio(count / 3f);
				yield return new WaitForSeconds(0.25f);
				
				fishIcon.transform.localScale += Vector3.one * 0.25f;
				yield return new WaitForSeconds(0.25f);
			}
			
			MonoSingleton<AudioService>.Instance.PlaySound(Sound.Evo1);
			fishIcon.PlayEvoAnimation(1);
			yield return new WaitForSeconds(1f);
			
			// After the evolution the bar is hidden and the icon tweens back to the page 1
			// position and scale, ready for Page4.
			evoProgressBarCanvasGroup.alpha = 0;

			iTween.ScaleTo(fishIcon.gameObject,
			               iTween.Hash("scale", fishIconPos1.localScale, "easetype", iTween.EaseType.easeOutBack, "time", 0.5f));
			iTween.MoveTo(fishIcon.gameObject,
			              iTween.Hash("position", fishIconPos1.localPosition
			                          , "islocal", true));
		}

		void Page4()
		{
			ResetPage();

			UpdateText(4);
			fishIcon.SetFish(FishType.Piranha, 1);
		}

		void UpdateText(int page_id)
		{
			TitleText.text = LanguageManager.Instance.GetTextValue(string.Format(TITLE_FORMAT, page_id));
		}

		void ShowOKButton(bool flag)
		{
			OkBtn.gameObject.SetActive(flag);
		}

		#region IView
		public void Show(FishSet fishSet)
		{
			evoProgressBar.SetFishData(fishSet, true);
			StartCoroutine(ShowPage());
		}

		/// <summary>
		/// Stopping coroutines alone would leave iTween components still moving objects. Destroying
		/// those on this object and its active children freezes the animation where it is.
		/// </summary>
		public void Hide()
		{
			StopAllCoroutines();
			var tweenList = GetComponentsInChildren<iTween>();
			Array.ForEach(tweenList, delegate(iTween tween)
			{
				Destroy(tween);
			});
		}
		#endregion
	}
}

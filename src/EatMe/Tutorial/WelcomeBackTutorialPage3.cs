/*
 * Welcome-back page for page index 2. It spawns a fish bowl, then slides and fades in a new common
 * Piranha item card and its name, and reports completion. Awake fills the fixed texts once, and
 * SetActive loads the fish icon with the page or unloads it.
 */
using System.Collections;
using EatMe.Character;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameData;
using Calleza.Enums;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial {
	public class WelcomeBackTutorialPage3 : WelcomeBackTutorialPage {
		public FishBowlImageView fishBowl;
		public FishIcon fishIcon;
		public Text newText, itemNameText, itemRatityText;
		public Image ItemRarityImage;
		public Transform itemFrom, itemTo;
		public Transform nameFrom, nameTo;

		public Transform itemTransform, nameTransform;
		public CanvasGroup nameCanvasGroup;
		void Awake() {
			fishBowl.UpdateImage(FishBowlRarity.COMMON, -1);

			newText.text = GetLocalization("NEW");
			itemNameText.text = GetLocalization("FishSetName_Piranha");
			itemRatityText.text = GetLocalization(Rarity.COMMON.ToString());
			ItemRarityImage.sprite = Singleton<ResourcesService>.Instance.GetItemBGSprite(Rarity.COMMON);
		}

		public override void StartTutorial(int currentPage) {
			// Every page gets every index, so this page turns itself off for any index but 2.
			SetActive(currentPage == 2);

			if (currentPage == 2) {
				StartTutorial();
			}
		}

		public override void SetActive(bool flag) {
			base.SetActive(flag);

			if (flag) {
				fishIcon.SetFish(FishType.Piranha);
			}
			else {
				fishIcon.UnloadFishIcon();
			}
		}

		protected override IEnumerator StartAnimation() {
			// The reveal always starts from the from transforms, with the item hidden and the name
			// group off.
			itemTransform.localPosition = itemFrom.localPosition;
			itemTransform.localScale = itemFrom.localScale;
			nameTransform.localPosition = nameFrom.localPosition;
			itemTransform.gameObject.SetActive(false);
			SetCanvasGroupActive(nameCanvasGroup, false);
			fishBowl.Spawn(true);

			yield return new WaitForSeconds(0.75f);

			itemTransform.gameObject.SetActive(true);

			float timer = 0.0f;
			// The timer itself is the lerp fraction and the alpha, so the reveal lasts about 1 s.
			// With the waits, the page takes about 2.25 s.
			while (timer < 1.0f) {
				timer += Time.deltaTime;

				itemTransform.localPosition = Vector3.Lerp(itemFrom.localPosition, itemTo.localPosition, timer);
				itemTransform.localScale = Vector3.Lerp(itemFrom.localScale, itemTo.localScale, timer);
				nameTransform.localPosition = Vector3.Lerp(nameFrom.localPosition, nameTo.localPosition, timer);
				nameCanvasGroup.alpha = timer;
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			PageAnimationCompleted();
		}
	}
}

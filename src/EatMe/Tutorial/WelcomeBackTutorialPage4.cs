/*
 * Welcome-back page for page index 3. It fills the feed view with one fixed sample food item.
 * After 1 s it taps a finger every 0.5 s, adding pending feed points each time, until the item's
 * displayed amount reaches zero, then reports completion.
 */
using System.Collections;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameData;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Tutorial {
	public class WelcomeBackTutorialPage4 : WelcomeBackTutorialPage {
		public FishSetDetailsEvoGridView evoGrid;
		public FishSetDetailsFeedView feedView;
		public UnityEngine.UI.Image finger;
		FeedFoodItem itemData;

		void Awake() {
			itemData = new FeedFoodItem(new ItemInfo(new Calleza.Packets.SM_ITEM_INFO {
				templateId = 10010,
				amount = 5,
				rankPoints = 100
			}));
			evoGrid.UpdateFish(0);
			feedView.SetFishDetails(Singleton<FishCollectionService>.Instance.GetCollectedFish(0));
			feedView.UpdateFeedFoodItem(new FeedFoodItem[] { itemData });
		}

		void PendingFeedFood() {
			itemData.IncreaseFeedFood();
			feedView.FeedFoodForPending(itemData.PendingFeedRankPoints);
		}

		public override void StartTutorial(int currentPage) {
			SetActive(currentPage == 3);

			if (currentPage == 3) {
				StartTutorial();
			}
		}

		public override void SetActive(bool flag) {
			base.SetActive(flag);
			if (flag) {
				evoGrid.UpdateFish(0);
			}
			else {
				evoGrid.OnPopupHide();
			}
		}

		protected override IEnumerator StartAnimation() {
			// Restores the sample item so a replay starts with its full amount.
			itemData.Reset();
			yield return new WaitForSeconds(1.0f);
			// The loop ends only if IncreaseFeedFood lowers DisplayAmount to zero.
			while (itemData.DisplayAmount > 0) {
				finger.transform.localEulerAngles = Vector3.back * 20f;
				PendingFeedFood();
				yield return new WaitForSeconds(0.25f);
				finger.transform.localEulerAngles = Vector3.zero;
				yield return new WaitForSeconds(0.25f);
			}

			yield return null;
			PageAnimationCompleted();
		}

	}
}

/*
 * Runs a two-step split tutorial. In step 0 the player and computer fish groups slide together. In
 * step 1 the player's two fish split apart, and the leading one eats each computer fish in turn
 * and grows. Each step's reset method sets the layout that step needs, so a tap, which stops all
 * coroutines and tweens and moves on, can land mid-animation. Step 1 calls Next itself, and once
 * animationId reaches 2 Next raises OnRequestCloseEvent, so the popup closes without a tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Character;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial {
	public class SplitTutorialPopupView : MonoBehaviour, IView {
		public Button panelBtn, bgBtn;
		public Text HeaderText, FooterText;
		public CanvasGroup splitCanvas;
		public Image splitMask, splitGlow, splitHand;

		public FishIcon[] playerFishIcon, computerFishIcon;
		public Transform playerGroup, computerGroup;
		public Transform playerGroupStart, playerGroupEnd;
		public Transform computerGroupStart, computerGroupEnd;
		public Transform playerSplit_EatFish, playerSplit_StayBehide;
		public Transform playerRegroup;

		/// <summary>
		/// playerFishIcon needs at least two entries: index 0 eats and index 1 stays behind.
		/// </summary>
		FishIcon playerEatFish { get { return playerFishIcon[ 0 ]; } }
		FishIcon playerStayFish { get { return playerFishIcon[ 1 ]; } }

		const string SPLIT_TUTORIAL_HEADER_KEY_FORMAT = "SplitTutorial_Header_{0}";
		const string SPLIT_TUTORIAL_FOOTER_KEY_FORMAT = "SplitTutorial_Footer_{0}";

		int animationId = 0;
		public event Action OnRequestCloseEvent;

		void Awake() {
			panelBtn.onClick.AddListener(Skip);
			bgBtn.onClick.AddListener(Skip);

			Array.ForEach(playerFishIcon, (FishIcon fish) => {
				fish.SetFish(FishType.Piranha);
				fish.PlayAnimation();
			});
			Array.ForEach(computerFishIcon, (FishIcon fish) => {
				fish.SetFish(FishType.PufferFish);
				fish.PlayAnimation();
			});
		}

		public void ShowPopup() {
			animationId = 0;
			StartAnimation();
		}

		void OnRequestClose() {
			if (OnRequestCloseEvent != null) {
				OnRequestCloseEvent();
			}
		}
        
		void Skip() {
			StopAllAnimation();
			Next();
		}

		void StopAllAnimation() {
			StopAllCoroutines();
			var tweens = GetComponentsInChildren<iTween>();
			Array.ForEach(tweens, (iTween tween) => { DestroyImmediate(tween); });
		}

		void Next() {
			animationId++;
			if (animationId < 2)
				StartAnimation();
			else {
				OnRequestClose();
			}

		}
        
		void ResetAnimation() {
			splitCanvas.alpha = 0.0f;

			playerGroup.localPosition = playerGroupStart.localPosition;
			computerGroup.localPosition = computerGroupStart.localPosition;

			// Step 1 takes the player fish out of playerGroup, so each restart puts them back
			// under it at its origin.
			Array.ForEach(playerFishIcon, (FishIcon fish) => { 
				fish.transform.SetParent(playerGroup, false); 
				fish.transform.localPosition = Vector3.zero; 
			});
			// Brings back the computer fish that step 1 hid as they were eaten.
			Array.ForEach(computerFishIcon, (FishIcon fish) => { fish.gameObject.SetActive(true); });

			playerEatFish.transform.localScale = Vector3.one * 3.0f;
			playerStayFish.transform.localScale = Vector3.one * 2.0f;
		}

		void ResetAnimation2() {
			// Snaps both groups to where step 0 ends, in case a tap cut the slide short.
			playerGroup.transform.localPosition = playerGroupEnd.localPosition;
			computerGroup.transform.localPosition = computerGroupEnd.localPosition;

			splitCanvas.alpha = 1.0f;
			splitMask.fillAmount = 0;
			splitHand.enabled = false;
			splitHand.transform.localEulerAngles = Vector3.zero;
		}

		void StartAnimation() {
			HeaderText.text = LanguageManager.Instance.GetTextValue(string.Format(SPLIT_TUTORIAL_HEADER_KEY_FORMAT, animationId));
			FooterText.text = LanguageManager.Instance.GetTextValue(string.Format(SPLIT_TUTORIAL_FOOTER_KEY_FORMAT, animationId));

			//Set init position
			if (animationId == 0) {
				ResetAnimation();
				StartCoroutine(Phase1(3.0f));
			}
			else if (animationId == 1) {
				ResetAnimation2();
				StartCoroutine(Phase2(1.5f));
			}
		}

		IEnumerator Phase1(float time) {
			yield return new WaitForSeconds(1.0f);
			iTween.MoveTo(playerGroup.gameObject, iTween.Hash("islocal", true, "time", time, "easetype", iTween.EaseType.linear, "position", playerGroupEnd.localPosition));
			iTween.MoveTo(computerGroup.gameObject, iTween.Hash("islocal", true, "time", time, "easetype", iTween.EaseType.linear, "position", computerGroupEnd.localPosition));


			yield return new WaitForSeconds(time);
			Next();
		}

		IEnumerator Phase2(float time) {
			StartCoroutine(SplitHandAnimation());
			
			yield return new WaitForSeconds(1.25f);

			Array.ForEach(playerFishIcon, (FishIcon fish) => { 
				// SetParent without a worldPositionStays argument keeps each fish where it is on
				// screen, so it can move on its own instead of with the group.
				fish.transform.SetParent(playerGroup.parent);
			});

			// The eater takes the stay fish's scale, which is 2 after ResetAnimation, so its
			// growth starts from the same size.
			playerEatFish.transform.localScale = playerStayFish.transform.localScale;

			iTween.MoveTo(playerStayFish.gameObject, iTween.Hash("islocal", true, "time", time, "easetype", iTween.EaseType.linear, "position", playerSplit_StayBehide.localPosition));
			iTween.MoveTo(playerEatFish.gameObject, iTween.Hash("islocal", true, "time", time, "easetype", iTween.EaseType.linear, "position", playerSplit_EatFish.localPosition));

			StartCoroutine(EatFishAnimation(time));

			yield return new WaitForSeconds(time);
			Next();
		}

		IEnumerator SplitHandAnimation() {
			yield return new WaitForSeconds(1.0f);
			splitHand.enabled = true;
			splitGlow.enabled = true;
			yield return new WaitForSeconds(0.25f);
			splitGlow.enabled = false;
			splitHand.transform.localEulerAngles = Vector3.forward * 40.0f;
			StartCoroutine(SplitMaskAnimation(3.0f));
			yield return new WaitForSeconds(0.5f);
			splitHand.transform.localEulerAngles = Vector3.zero;
			splitHand.enabled = false;
		}

		IEnumerator SplitMaskAnimation(float time) {
			float timer = 0.0f;
			float ratio = 0.0f;

			while (timer < time) {
				timer += Time.deltaTime;
				ratio = timer / time;

				splitMask.fillAmount = 1.0f - ratio;

				yield return null;
			}
		}

		/// <summary>
		/// The eating starts halfway through the split move. For each fish: eat, 0.1 s, hide the
		/// fish and grow by 10 percent, then pause 0.1 s after the second fish and time × 0.1 after
		/// the others. With time 1.5 and two fish, the scale goes 2, 2.2, 2.42 and finishes 1.2 s
		/// after the move starts, before Next at 1.5 s.
		/// </summary>
		IEnumerator EatFishAnimation(float time) {
			yield return new WaitForSeconds(time / 2.0f);

			for (int i = 0; i < computerFishIcon.Length; ++i) {
				playerEatFish.PlayEatAnimation();
				yield return new WaitForSeconds(0.1f);

				computerFishIcon[ i ].gameObject.SetActive(false);
				playerEatFish.transform.localScale *= 1.1f;

				yield return new WaitForSeconds(i == 1 ? 0.1f : time * 0.1f);
			}
		}
	}
}

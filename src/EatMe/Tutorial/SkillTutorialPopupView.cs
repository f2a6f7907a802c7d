/*
 * Runs a four-step skill tutorial. A player fish and a computer fish move side by side, the player
 * uses a skill that sends poo into the computer fish, and the computer fish is flipped and moves
 * back. StartAnimation sets the footer for animationId and runs that step's reset method and phase
 * coroutine. Phases 0 to 2 call Next when they end, but phase 3 does not, so the last step stays
 * until a tap. A tap on either button stops every coroutine and tween and moves on, and stepping
 * past step 3 raises OnRequestCloseEvent.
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
	public class SkillTutorialPopupView : MonoBehaviour, IView {
		enum TransformName {
			PlayerStart,
			PlayerEnd,
			ComputerStart,
			ComputerEnd,
			PooStart,
			PooEnd
		}

		public Button panelBtn, bgBtn;
		public CanvasGroup skillImage;
		public Image skillGlow, skillMask, skillHand;
		public Transform animationTransform;
		public Text footer;
		public FishIcon player, computer;
		public Image poo;

		public event Action OnRequestCloseEvent;
		int animationId = 0;

		const int MAX_ANIMATION_ID = 4;
		const string FOOTER_KEY_FORMAT = "SkillTutoial_Footer_{0}";
		Dictionary<TransformName, Transform> transDict;

		void Awake() {
			transDict = new Dictionary<TransformName, Transform>();
			// Each child of animationTransform must be named exactly after a TransformName member
			// and appear once; otherwise Enum.Parse or Dictionary.Add throws here.
			for (int i = 0; i < animationTransform.childCount; ++i) {
				Transform target = animationTransform.GetChild(i);
				transDict.Add((TransformName)Enum.Parse(typeof(TransformName), target.name), target);
			}

			player.SetFish(FishType.Piranha);
			computer.SetFish(FishType.Shark);
			panelBtn.onClick.AddListener(Skip);
			bgBtn.onClick.AddListener(Skip);
		}

		public void ShowPopup() {
			animationId = 0;
			StartAnimation();
		}

		void StopAllAnimation() {
			StopAllCoroutines();
			var tweens = GetComponentsInChildren<iTween>();
			// Objects stop wherever their tween was cut off; the reset methods for steps 0 and 2
			// snap them back into place.
			Array.ForEach(tweens, (iTween tween) => { DestroyImmediate(tween); });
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

		void Next() {
			animationId++;
			if (animationId < MAX_ANIMATION_ID) {
				StartAnimation();
			}
			else {
				OnRequestClose();
			}
		}

		void StartAnimation() {
			// Footer keys run from suffix 0 to 3, one per step.
			footer.text = LanguageManager.Instance.GetTextValue(string.Format(FOOTER_KEY_FORMAT, animationId));

			//Set init position
			if (animationId == 0) {
				ResetAnimation();
				StartCoroutine(Phase1());

			}
			//Move to side by side
			else if (animationId == 1) {
				ResetAnimation2();
				StartCoroutine(Phase2(3.0f));

			}
			//Spit poo
			else if (animationId == 2) {
				ResetAnimation3();
				StartCoroutine(Phase3(1.0f));

			}
			//Move back
			else if (animationId == 3) {
				ResetAnimation4();
				StartCoroutine(Phase4(3.0f));

			}
		}


		void ResetAnimation() {
			skillHand.enabled = false;
			skillGlow.enabled = false;
			skillMask.fillAmount = 0;

			poo.enabled = false;

			player.transform.localPosition = transDict[TransformName.PlayerStart].localPosition;

			computer.transform.localPosition = transDict[TransformName.ComputerStart].localPosition;
			computer.transform.localScale = transDict[TransformName.ComputerStart].localScale;
		}

		void ResetAnimation2() {
			skillGlow.enabled = true;
		}

		void ResetAnimation3() {
			// Sets the end positions directly, so a tap that cut step 1's move short still starts
			// step 2 in the right place.
			player.transform.localPosition = transDict[TransformName.PlayerEnd].localPosition;

			computer.transform.localPosition = transDict[TransformName.ComputerEnd].localPosition;

			poo.transform.localPosition = transDict[TransformName.PooStart].localPosition;
		}

		void ResetAnimation4() {
			poo.enabled = false;
			// The negative x scale mirrors the computer fish before it moves back to its start.
			computer.transform.localScale = new Vector3(-3.0f, 3.0f, 3.0f);
		}

		void MoveTo(Transform target, TransformName toKey, float time) {
			iTween.MoveTo(target.gameObject, iTween.Hash("islocal", true, "time", time, "easetype", iTween.EaseType.linear, "position", transDict[toKey].localPosition));
		}

		IEnumerator Phase1() {
			yield return new WaitForSeconds(1.0f);
			Next();
		}

		IEnumerator Phase2(float time) {
			MoveTo(player.transform, TransformName.PlayerEnd, time);
			MoveTo(computer.transform, TransformName.ComputerEnd, time);

			yield return new WaitForSeconds(time);
			yield return null;
			Next();
		}

		/// <summary>
		/// With time 1, the hand appears at 1 s, and at 1.25 s the player eats and the poo flies
		/// out. At 2.15 s the computer eats and the poo hides, and at 2.25 s the computer's scale
		/// is restored and the step advances. The mask drain the hand started keeps running into
		/// step 3 unless a tap stops it.
		/// </summary>
		IEnumerator Phase3(float time) {
			StartCoroutine(SkillHandAnimation());

			yield return new WaitForSeconds(1.25f);

			player.PlayEatAnimation();
			MoveTo(poo.transform, TransformName.PooEnd, time);
			poo.enabled = true;

			yield return new WaitForSeconds(time * 0.9f);

			computer.PlayEatAnimation();
			poo.enabled = false;

			yield return new WaitForSeconds(time * 0.1f);

			computer.transform.localScale = Vector3.one * 3.0f;

			Next();
		}

		/// <summary>
		/// Ends after the move without calling Next, so leaving this step takes a tap.
		/// </summary>
		IEnumerator Phase4(float time) {
			MoveTo(computer.transform, TransformName.ComputerStart, time);

			yield return new WaitForSeconds(time);
		}

		IEnumerator SkillHandAnimation() {
			yield return new WaitForSeconds(1.0f);
			skillHand.enabled = true;
			skillGlow.enabled = true;
			yield return new WaitForSeconds(0.25f);
			skillGlow.enabled = false;
			skillHand.transform.localEulerAngles = Vector3.forward * 40.0f;
			// Not awaited: the mask drains over 3 s while the hand resets 0.5 s later.
			StartCoroutine(SkillMaskAnimation(3.0f));
			yield return new WaitForSeconds(0.5f);
			skillHand.transform.localEulerAngles = Vector3.zero;
			skillHand.enabled = false;
		}

		IEnumerator SkillMaskAnimation(float time) {
			float timer = 0.0f;
			float ratio = 0.0f;

			while (timer < time) {
				timer += Time.deltaTime;
				ratio = timer / time;

				skillMask.fillAmount = 1.0f - ratio;

				yield return null;
			}
		}
	}
}

using System;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial {
	/// <summary>
	/// One page of the basic rules, drawn in the prefab; a tap on the panel or the background closes
	/// it.
	/// </summary>
	public class FundamentalRulesPopupView : MonoBehaviour, IView {
		public Button panelBtn, bgBtn;

		public event Action OnRequestCloseEvent;

		void Awake() {
			panelBtn.onClick.AddListener(OnRequestClose);
			bgBtn.onClick.AddListener(OnRequestClose);
		}

		void OnRequestClose() {
			if (OnRequestCloseEvent != null) {
				OnRequestCloseEvent();
			}
		}
	}
}

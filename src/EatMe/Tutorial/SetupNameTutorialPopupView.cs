/*
 * SetName fills the field, and on confirm OnRequestSetNameEvent gets the field's text as typed;
 * the controller listening stores the name and closes the popup.
 */
using System;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial {
	/// <summary>
	/// A name field and a confirm button.
	/// </summary>
	public class SetupNameTutorialPopupView : MonoBehaviour, IView {
		public InputField nameField;
		public Button confirmBtn;

		public event Action<string> OnRequestSetNameEvent;

		void Awake() {
			confirmBtn.onClick.AddListener(OnConfirmClicked);
		}

		public void SetName(string name) {
			nameField.text = name;
		}

		void OnConfirmClicked() {
			if (OnRequestSetNameEvent != null) {
				OnRequestSetNameEvent(nameField.text);
			}
		}
	}
}

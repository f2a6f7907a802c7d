/*
 * Popup controller base that, in Awake after the base setup, looks up the V view component on the
 * same GameObject and keeps it in View for subclasses.
 */
using EatMe.Scripts.Util;
using UnityEngine;

namespace BranoVex.Util
{
	public abstract class PopupViewController<T, V> : PopupController<T>
		where T : MonoSingleton<T>, IPopupController
		where V : IView
	{
		protected PopupViewController()
		{
		}

		protected V View { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			View = GetComponent<V>();
		}

		public override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
		}

	}
}

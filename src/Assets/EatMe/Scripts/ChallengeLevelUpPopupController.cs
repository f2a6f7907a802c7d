/*
 * Drives the challenge level-up popup: Show(data) only fills the view, the parameterless Show also
 * starts its animation, and once the view raises AnimationCompleted the popup hides itself.
 */
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.EatMe.Scripts
{
	public class ChallengeLevelUpPopupController : PopupViewController<ChallengeLevelUpPopupController, ChallengeLevelUpPopupView>
	{
		protected override void Awake()
		{
			base.Awake();
		}

		void Start()
		{
			View.Show();
			View.AnimationCompleted += OnAnimationCompleted;
		}

		void OnAnimationCompleted()
		{
			Debug.Log("[Challenge Level Up Popup] OnAnimationCompleted.");
			Hide();
		}
		
		public override void Show()
		{
			base.Show();
			
			Playback();
		}

		public void Playback()
		{
			View.Play();
		}
		
		/// <summary>
		/// Only fills the view; it neither shows the popup nor starts playback.
		/// </summary>
		public void Show(SM_CHALLENGE_INFO data)
		{
			View.UpdateView(data);
		}
	}
}

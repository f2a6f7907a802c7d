/*
 * Wraps an IBubbleMsgView: each public method forwards straight to the view, and the view's OK
 * click is re-raised as OnOkButtonClicked. Both constructors call Initialize to hook that click,
 * and the data constructor then applies the bubble settings through Init.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.UI.Bubble
{
	public class BubbleMsgController:Controller<IBubbleMsgView>
	{
		public BubbleMsgController ()
		{
			Initialize();
		}
		
		public BubbleMsgController (BubbleMsgViewData data)
		{
			Initialize();
			Init(data);
		}
		
		private void OnOkClicked()
		{
			if(OnOkButtonClicked != null)
				OnOkButtonClicked();
		}
	
		
		#region Overrided Members
		
		public override void Initialize ()
		{
			base.Initialize ();
			View.OnOkButtonClicked += OnOkClicked;
		}
		
		#endregion
		#region Public Members
		
		/// <summary>
		/// Applies size, flips, pointing target and fish visibility from the data in one call.
		/// </summary>
		public void Init(BubbleMsgViewData data)
		{
			View.Init(data);
		}
		
		public void Show(bool flag)
		{
			View.Show(flag);
		}
		
		public void SetText(string text)
		{
			View.SetText(text);
		}
		
		public void SetParent(Transform parent)
		{
			View.SetParent(parent);
		}
		
		public void BringToFront()
		{
			View.BringToFront();
		}
		
		public void SetFishAndButtonVisible(bool flag)
		{
			View.SetFishAndButtonVisible(flag);
		}
		
		public void SetPointingTransform(Transform trm)
		{
			View.SetPointingTransform(trm);
		}
		
		public void SetLocalPosition(Vector3 local)
		{
			View.SetLocalPosition(local);
		}
		
		#endregion
		#region Public Events
		
		public event System.Action OnOkButtonClicked;
		
		#endregion
	}
}

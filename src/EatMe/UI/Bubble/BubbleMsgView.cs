/*
 * Draws a speech bubble that can point at a transform, mirror horizontally or vertically, resize
 * to its text and optionally show a fish and an OK button. Awake caches the authored size, shadow
 * offset and scales. On every Update, in edit mode as well, the bubble follows its target and
 * repositions the fish and the button. Flips are stored as the sign of the background's scale, and
 * text changes resize the bubble at the end of the frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

using BranoVex.Util;

namespace EatMe.UI.Bubble
{
	[ExecuteInEditMode]
	public class BubbleMsgView:MonoBehaviour, IView, IBubbleMsgView
	{
		public Transform pointTarget;
		public Transform topPosition;
		public Transform fishPos;
		public Transform btnPosNormal;
		public Transform btnPosFlip;
		public RectTransform bubble;
		public RectTransform bubbleBackground;
		public RectTransform msgTextRectTransform;
		public Text msgText;
		public Shadow shadow;
		public Image fishImage;
		public Button okBtn;
		public Text okText;
		public Image bubbleImage;
		
		public Sprite brownBubble;
		public Sprite whiteBubble;
		
		[SerializeField]
		protected Vector2 defaultSize = new Vector2(200,100);
		[SerializeField]
		protected Vector2 defaultShadow;
		[SerializeField]
		protected string bubbleText = "Bubble Msg";
		[SerializeField]
		protected bool flipXByEditor;
		[SerializeField]
		protected bool flipYByEditor;
		[SerializeField]
		protected bool showFishByEditor;
		/// <summary>
		/// Flip state comes from the sign of the cached background scale, not from the serialized
		/// flags.
		/// </summary>
		protected bool isFlipY { get { return bgScale.y < 0; } }
		protected bool isFlipX { get { return bgScale.x < 0; } }
		
		[SerializeField]
		protected Transform target;
		protected Vector3 fishImageScale = Vector3.one;
		protected Vector3 bgScale;
		protected Vector2 shadowDistance;
		
		public event System.Action OnOkButtonClicked;
		
		#region Unity Events
		
		void Awake()
		{
			bubble = GetComponent<RectTransform>();
			bgScale = bubbleBackground.transform.localScale;
			defaultSize = bubble.sizeDelta;
			shadowDistance = defaultShadow = shadow.effectDistance;
			fishImageScale = fishImage.transform.localScale;
			
			okBtn.onClick.AddListener(OnOkClicked);
			okText.text = LanguageManager.Instance.GetTextValue ("Default_Ok");
			SetFishAndButtonVisible(false);
		}
		
		private void OnOkClicked()
		{
			if(OnOkButtonClicked != null)
				OnOkButtonClicked();
		}
		
		void Update()
		{
			if(target)
				SetPointingPosition(target.position);
			
			UpdatePosiston();
		}
		
		private void UpdatePosiston()
		{
			// The fish faces against the background's X flip: bgScale.x of 1 gives a fish scale x
			// of -1.
			fishImageScale.x = bgScale.x * -1;
			fishImage.transform.position = fishPos.position;
			fishImage.transform.localScale = fishImageScale;
			// When the bubble is flipped vertically, the button moves to its alternative anchor.
			okBtn.transform.position = (isFlipY) ? btnPosFlip.position : btnPosNormal.position;
		}
		
		private void UpdateBackgroundScale()
		{
			var textLen = new Vector2(msgTextRectTransform.rect.width,msgTextRectTransform.rect.height);
			// Height is the text height plus 60, but at least 100: a text height of 30 gives 100,
			// and 80 gives 140.
			bubble.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(100, textLen.y + 60));
			// Re-reads the current scale and reapplies both flips so the background and shadow
			// agree with it.
			bgScale = bubbleBackground.transform.localScale;
			SetFlipX(isFlipX);
			SetFlipY(isFlipY);
			msgText.transform.position = topPosition.position;
			// When flipped vertically, the text is moved up by its height minus 10.
			if(isFlipY) msgText.transform.localPosition += (Vector3.up * (textLen.y - 10));
		}
		
		private void SetFlipX(bool flag)
		{
			flipXByEditor = flag;
			bgScale.x = flag ? -1 : 1;
			bubbleBackground.transform.localScale = (bgScale);
			// Mirrors the shadow offset together with the background so the shadow falls on the
			// matching side.
			shadowDistance.x = defaultShadow.x * (flag ? -1 : 1);
			shadow.effectDistance = shadowDistance;
		}
		
		private void SetFlipY(bool flag)
		{
			flipYByEditor = flag;
			bgScale.y = flag ? -1 : 1;
			bubbleBackground.transform.localScale = (bgScale);
			shadowDistance.y = defaultShadow.y * (flag ? -1 : 1);
			shadow.effectDistance = shadowDistance;
		}
		
		#endregion
		
		#region Helpers
		
		private void SetSize(Vector2 size)
		{
			defaultSize = size;
			bubble.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
			bubble.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		}
		
		private void SetPointingPosition(Vector3 worldPosition)
		{
			// Keeps the offset between the bubble and pointTarget, so pointTarget rather than the
			// bubble's own position lands on worldPosition.
			var diff = transform.position - pointTarget.position;
			transform.position = worldPosition + diff;
		}
		
		private IEnumerator UpdateBGScaleInNextFrame()
		{
			// Waits for the end of the frame so the text rect has been laid out with the new text
			// before its height is read.
			yield return new WaitForEndOfFrame();
			UpdateBackgroundScale();
		}
		
		#endregion
		
		void OnEnable()
		{
			StartCoroutine(UpdateBGScaleInNextFrame());
		}
		
		#region IBubbleMsgView
		
		public void Init(BubbleMsgViewData data)
		{
			SetSize(data.DefaultSize);
			SetFlipX(data.FlipX);
			SetFlipY(data.FlipY);
			SetPointingTransform(data.PointingTarget);
			SetFishAndButtonVisible(data.ShowFish);
		}
		
		public void Show(bool flag)
		{
			gameObject.SetActive(flag);
			// Snaps to the current target again after activation.
			SetPointingTransform(target);
		}
		
		public void SetText(string text)
		{
			bubbleText =  text;
			msgText.text = text;
			// Coroutines cannot start on an inactive object; an inactive bubble is resized by
			// OnEnable once it is shown.
			if(gameObject.activeInHierarchy)
				StartCoroutine(UpdateBGScaleInNextFrame());
		}
		
		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}
		
		public void BringToFront()
		{
			transform.SetAsLastSibling();
		}
		
		public void SetFishAndButtonVisible(bool showFish)
		{
			showFishByEditor = showFish;
			fishImage.gameObject.SetActive(showFish);
			okBtn.gameObject.SetActive(showFish);
			// A white bubble is used with the fish and button, a brown one without them.
			bubbleImage.sprite = showFish ? whiteBubble : brownBubble;
		}
		
		public void SetPointingTransform(Transform trans)
		{
			// A null target stops Update from following anything.
			target = trans;
            if (target != null)
            {
    			SetPointingPosition(target.position);
            }
		}
		
		public void SetLocalPosition(Vector3 local)
		{
			transform.localPosition = local;
		}
		
		#endregion
	}
}

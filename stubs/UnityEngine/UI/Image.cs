// Stand-in for the Unity engine: UnityEngine.UI.Image. Holds its sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		private Sprite m_Sprite;

		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		/// <summary>Fill of a filled image, kept between 0 and 1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rect to the sprite's rect, in pixels.</summary>
		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (m_Sprite == null || rt == null)
				return;
			Rect r = m_Sprite.rect;
			rt.sizeDelta = new Vector2(r.width, r.height);
		}
	}
}

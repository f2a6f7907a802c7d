// Stand-in for TMPro (TextMesh Pro): TMP_Text and TextMeshProUGUI. They hold their text and the
// Graphic values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_text = string.Empty;

		/// <summary>The string shown, rich-text and sprite tags included.</summary>
		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}

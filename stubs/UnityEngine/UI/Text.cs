// Stand-in for the Unity engine: UnityEngine.UI.Text. Holds its string; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

		/// <summary>The string shown; null is kept as an empty string.</summary>
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}
	}
}

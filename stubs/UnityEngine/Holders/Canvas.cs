// Stand-in for the Unity engine: Canvas, CanvasGroup and RenderMode. They hold their values;
// nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
	}

	/// <summary>
	/// Fades and locks a whole UI subtree: Selectables under a group with interactable off do
	/// not react to clicks.
	/// </summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_Alpha = 1f;

		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private bool m_BlocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}
}

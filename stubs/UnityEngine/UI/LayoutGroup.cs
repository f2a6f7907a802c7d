// Stand-in for the Unity engine: UnityEngine.UI layout groups. They hold their settings;
// children are not laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField]
		private RectOffset m_Padding = new RectOffset();

		/// <summary>
		/// Setters here only store the value, unlike Unity, where changing padding, spacing or
		/// cellSize also marks the layout for rebuilding.
		/// </summary>
		public RectOffset padding
		{
			get { return m_Padding; }
			set { m_Padding = value; }
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField]
		private float m_Spacing;

		/// <summary>Space between neighbouring children.</summary>
		public float spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField]
		private Vector2 m_CellSize = new Vector2(100f, 100f);

		[SerializeField]
		private Vector2 m_Spacing = Vector2.zero;

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}
	}
}

// Stand-in for the Unity engine: UnityEngine.RectTransform, a transform with a rectangle laid out against its parent's.
// It holds anchors, pivot, size and position; the local position follows from them as in the engine.
namespace UnityEngine
{
	/// <summary>
	/// Derives the size and local position from the parent's rectangle: the size is the parent's
	/// size times the anchor span plus sizeDelta, and the local position is the anchor point inside
	/// the parent's rect, weighted by the pivot, plus anchoredPosition. Without a RectTransform
	/// parent, the parent size and the anchor point both count as zero.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public enum Edge
		{
			Left,
			Right,
			Top,
			Bottom
		}

		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchoredPosition;
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return m_AnchoredPosition; }
			set { m_AnchoredPosition = value; }
		}

		public Vector3 anchoredPosition3D
		{
			get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
			set
			{
				m_AnchoredPosition = new Vector2(value.x, value.y);
				m_LocalPosition.z = value.z;
			}
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		// The rectangle in local space: size from the parent's rectangle, anchors and sizeDelta; origin at the pivot.
		public Rect rect
		{
			get
			{
				Vector2 size = Size;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		Vector2 ParentSize
		{
			get
			{
				RectTransform parentRect = m_Parent as RectTransform;
				return (object)parentRect != null ? parentRect.Size : Vector2.zero;
			}
		}

		Vector2 Size
		{
			get { return Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta; }
		}

		// Where anchoredPosition is measured from, in the parent's local space.
		Vector2 AnchorReference
		{
			get
			{
				RectTransform parentRect = m_Parent as RectTransform;
				if ((object)parentRect == null)
					return Vector2.zero;
				Rect r = parentRect.rect;
				Vector2 a = new Vector2(
					m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x,
					m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
				return r.min + Vector2.Scale(r.size, a);
			}
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 p = AnchorReference + m_AnchoredPosition;
			return new Vector3(p.x, p.y, m_LocalPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
			m_LocalPosition.z = value.z;
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 parentSize = ParentSize;
			m_SizeDelta[i] = size - parentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
		}

		internal override void CopyLocalValues(Transform source)
		{
			base.CopyLocalValues(source);
			RectTransform other = source as RectTransform;
			if ((object)other == null)
				return;
			m_AnchorMin = other.m_AnchorMin;
			m_AnchorMax = other.m_AnchorMax;
			m_AnchoredPosition = other.m_AnchoredPosition;
			m_SizeDelta = other.m_SizeDelta;
			m_Pivot = other.m_Pivot;
		}
	}
}

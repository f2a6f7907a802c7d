// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect. Nothing is laid out or dragged: it
// holds its content, settings, velocity and scroll position; a change of position raises
// onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		private RectTransform m_Content;

		[SerializeField]
		private bool m_Horizontal = true;

		[SerializeField]
		private bool m_Inertia = true;

		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		[NonSerialized]
		private Vector2 m_Velocity;

		private Vector2 m_NormalizedPosition;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool inertia
		{
			get { return m_Inertia; }
			set { m_Inertia = value; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		/// <summary>0 is the left end and 1 the right end of the content.</summary>
		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set
			{
				if (m_NormalizedPosition.x == value)
					return;
				m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y);
				m_OnValueChanged.Invoke(m_NormalizedPosition);
			}
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}
	}
}

// Stand-in for the Unity engine: UnityEngine.UI.Selectable and ColorBlock. Holds interactable,
// target graphic and colours; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		[SerializeField]
		private Color m_NormalColor;

		[SerializeField]
		private Color m_DisabledColor;

		public Color normalColor
		{
			get { return m_NormalColor; }
			set { m_NormalColor = value; }
		}

		public Color disabledColor
		{
			get { return m_DisabledColor; }
			set { m_DisabledColor = value; }
		}

		/// <summary>White when normal, a half-transparent light grey when disabled.</summary>
		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock block = new ColorBlock();
				block.m_NormalColor = Color.white;
				block.m_DisabledColor = new Color(0.784f, 0.784f, 0.784f, 0.5f);
				return block;
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private Graphic m_TargetGraphic;

		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set { m_TargetGraphic = value; }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		/// <summary>
		/// Interactable when its own flag is set and no CanvasGroup above it (or on it) turns
		/// interaction off.
		/// </summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
					return false;
			}
			return true;
		}

		/// <summary>Makes this object the event system's current selection.</summary>
		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}

// Stand-in for the Unity engine: UnityEngine.UI.Graphic and MaskableGraphic. They hold their
// values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		[SerializeField]
		private bool m_RaycastTarget = true;

		[SerializeField]
		private Material m_Material;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public virtual Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		/// <summary>The RectTransform of the object (its transform, as for every UI object).</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>
		/// Fades the rendered alpha; the colour itself is left alone. Nothing is rendered, so
		/// there is nothing to fade.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
		}

		/// <summary>Makes the graphic its content's natural size; the base has no content.</summary>
		public virtual void SetNativeSize()
		{
		}

		/// <summary>Marks layout and mesh for rebuilding; nothing is rebuilt here.</summary>
		public virtual void SetAllDirty()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}

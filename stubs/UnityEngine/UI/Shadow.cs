// Stand-in for the Unity engine: UnityEngine.UI.BaseMeshEffect and Shadow. They hold their
// settings; no mesh is made.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);

		/// <summary>Offset of the shadow from the graphic.</summary>
		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set { m_EffectDistance = value; }
		}
	}
}

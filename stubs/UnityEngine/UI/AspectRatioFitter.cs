// Stand-in for the Unity engine: UnityEngine.UI.AspectRatioFitter. Holds its ratio; nothing is fitted.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class AspectRatioFitter : UIBehaviour
	{
		[SerializeField]
		private float m_AspectRatio = 1f;

		/// <summary>Width divided by height.</summary>
		public float aspectRatio
		{
			get { return m_AspectRatio; }
			set { m_AspectRatio = value; }
		}
	}
}

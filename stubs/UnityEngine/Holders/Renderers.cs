// Stand-in for the Unity engine: Renderer, SpriteRenderer, MeshRenderer, TrailRenderer and
// LineRenderer. They hold their values; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;

		/// <summary>Whether the object is drawn (a renderer is not a Behaviour, it has its own flag).</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public int sortingOrder { get; set; }

		public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		public bool flipX { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		/// <summary>How long, in seconds, a point of the trail lasts.</summary>
		public float time { get; set; } = 5f;

		public float startWidth { get; set; } = 1f;
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[2];

		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, System.Math.Max(0, value)); }
		}

		/// <summary>Sets one point of the line; the index must be below positionCount.</summary>
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}
}

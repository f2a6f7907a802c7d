// Stand-in for the Unity engine: 2D colliders and LayerMask. Colliders hold their shape; no
// physics is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public struct LayerMask
	{
		// Layers 0-7 are the engine's; the project's own layers (8-31) are numbered in the order
		// their names are first asked for.
		private static readonly List<string> layerNames = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		/// <summary>The index of a named layer, or -1 when all 32 layers are taken.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (layerNames)
			{
				int index = layerNames.IndexOf(layerName);
				if (index >= 0)
					return index;
				if (layerNames.Count >= 32)
					return -1;
				layerNames.Add(layerName);
				return layerNames.Count - 1;
			}
		}
	}
}

// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the parallax and numeric-boundaries
// extensions the game configures. They hold their settings; no camera is moved here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	[Serializable]
	public class ProCamera2DParallaxLayer
	{
		/// <summary>The camera that renders this layer.</summary>
		public Transform CameraTransform;

		/// <summary>How fast the layer follows the main camera (1: at the same speed).</summary>
		public float Speed = 1f;
	}

	public class ProCamera2DParallax : MonoBehaviour
	{
		public List<ProCamera2DParallaxLayer> ParallaxLayers = new List<ProCamera2DParallaxLayer>();
	}

	public class ProCamera2DNumericBoundaries : MonoBehaviour
	{
		public float LeftBoundary;
		public float RightBoundary;
		public float BottomBoundary;
	}
}

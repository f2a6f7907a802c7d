// Stand-in for the Unity engine: UnityEngine.Random, seeded from the clock like the engine.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		// Integer range: max is exclusive.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			lock (s_Random)
				return s_Random.Next(min, max);
		}

		// Float range: max is inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get
			{
				lock (s_Random)
					return (float)s_Random.NextDouble();
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * Mathf.PI;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}
	}
}

// Stand-in for the Unity engine: UnityEngine.Profiling.Profiler. Nothing is profiled.

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static int maxNumberOfSamplesPerFrame { get; set; }
	}
}

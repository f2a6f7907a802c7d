// Stand-in for the Unity engine: UnityEngine.ParticleSystem. No particles are simulated: the
// system is alive from Play until Stop.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[System.NonSerialized]
		private bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		/// <summary>Emits particles at once; there is nothing to show them.</summary>
		public void Emit(int count)
		{
		}

		/// <summary>True while the system plays (no particle outlives it here).</summary>
		public bool IsAlive()
		{
			return playing;
		}
	}
}

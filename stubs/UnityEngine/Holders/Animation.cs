// Stand-in for the Unity engine: UnityEngine.Animation (legacy animation). Nothing moves; it
// remembers whether it was told to play.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		[System.NonSerialized]
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>Plays the default clip until Stop.</summary>
		public bool Play()
		{
			playing = true;
			return true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}

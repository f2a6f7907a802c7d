// Stand-in for the Unity engine: UnityEngine.Audio.AudioMixerGroup, an output a source is routed to.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		internal AudioMixerGroup()
		{
		}
	}
}

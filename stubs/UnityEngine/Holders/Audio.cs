// Stand-in for the Unity engine: AudioSource and AudioClip. No sound is made: a source plays its
// clip for the clip's length (scaled by pitch) in game time, or until stopped when looping.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip()
		{
		}

		/// <summary>Length in seconds; a clip without sound data is 0 long.</summary>
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		[NonSerialized]
		private bool playing;
		[NonSerialized]
		private float playStart;
		[NonSerialized]
		private float oneShotEnd = float.NegativeInfinity;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public bool mute { get; set; }

		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		/// <summary>True while the clip (or a one-shot) is still sounding.</summary>
		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotEnd)
					return true;
				if (!playing || clip == null)
					return false;
				if (loop)
					return true;
				return Time.time - playStart < Duration(clip);
			}
		}

		private float Duration(AudioClip audioClip)
		{
			return m_Pitch == 0f ? float.PositiveInfinity : audioClip.length / Mathf.Abs(m_Pitch);
		}

		/// <summary>Starts the clip from the beginning.</summary>
		public void Play()
		{
			playing = clip != null;
			playStart = Time.time;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = float.NegativeInfinity;
		}

		/// <summary>Plays a clip over whatever is playing, without changing clip.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				return;
			oneShotEnd = Mathf.Max(oneShotEnd, Time.time + Duration(clip));
		}
	}
}

// Stand-in for the Spine runtime (namespace Spine, the API before 3.6): Skeleton, AnimationState and
// TrackEntry. A skeleton holds its skin and colour; an animation state holds the animation playing
// on each track and the ones queued after it. No skeleton data is loaded, so an animation's duration
// is unknown: a non-looping animation completes (raising TrackEntry.Complete) on the next frame the
// state is updated, and the next queued animation then starts. A looping one plays until replaced.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public delegate void CompleteEventHandler(AnimationState state, int trackIndex, int loopCount);

	public class Skeleton
	{
		private string skinName;
		private Color color = Color.white;

		public Skeleton(string skinName)
		{
			this.skinName = skinName;
		}

		public void SetSkin(string skinName)
		{
			this.skinName = skinName;
		}

		/// <summary>Puts bones and slots back to the setup pose; nothing is posed here.</summary>
		public void SetToSetupPose()
		{
		}

		public void UpdateWorldTransform()
		{
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public Color GetColor()
		{
			return color;
		}
	}

	public class TrackEntry
	{
		internal readonly string animationName;
		internal readonly bool loop;
		internal readonly float delay;
		internal float time;
		internal bool completed;

		internal TrackEntry(string animationName, bool loop, float delay)
		{
			this.animationName = animationName;
			this.loop = loop;
			this.delay = delay;
		}

		public event CompleteEventHandler Complete;

		internal void OnComplete(AnimationState state, int trackIndex)
		{
			completed = true;
			if (Complete != null)
				Complete(state, trackIndex, 1);
		}
	}

	public class AnimationState
	{
		private readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
		private readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

		/// <summary>Plays the animation on the track now, dropping what was playing or queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(animationName, loop, 0f);
			current[trackIndex] = entry;
			queued.Remove(trackIndex);
			return entry;
		}

		/// <summary>Queues the animation to play after the track's current one (at once if the track is empty).</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if (!current.ContainsKey(trackIndex))
				return SetAnimation(trackIndex, animationName, loop);

			TrackEntry entry = new TrackEntry(animationName, loop, delay);
			Queue<TrackEntry> queue;
			if (!queued.TryGetValue(trackIndex, out queue))
				queued[trackIndex] = queue = new Queue<TrackEntry>();
			queue.Enqueue(entry);
			return entry;
		}

		/// <summary>Advances every track by the frame's time (called by the skeleton components each frame).</summary>
		public void Update(float delta)
		{
			foreach (int trackIndex in new List<int>(current.Keys))
			{
				TrackEntry entry;
				if (!current.TryGetValue(trackIndex, out entry))
					continue;

				entry.time += delta;
				if (!entry.loop && !entry.completed)
					entry.OnComplete(this, trackIndex);

				// A Complete handler may have set another animation on this track.
				Queue<TrackEntry> queue;
				if (current[trackIndex] == entry && queued.TryGetValue(trackIndex, out queue)
					&& (entry.completed || entry.loop) && entry.time >= queue.Peek().delay)
				{
					current[trackIndex] = queue.Dequeue();
					if (queue.Count == 0)
						queued.Remove(trackIndex);
				}
			}
		}
	}
}

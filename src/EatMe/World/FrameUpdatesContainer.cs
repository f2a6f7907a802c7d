/*
 * Stores per-frame world updates keyed by frame number in ascending order and recycles them.
 * Removed or cleared entries go into a pool, and GetOrCreateWorldFrameUpdate reuses a pooled
 * object, resetting it to the new frame, before it allocates a fresh one. Lookups return null for
 * absent frames, and the two ForEach methods walk the entries oldest-first or newest-first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EatMe.World
{
    public class FrameUpdatesContainer
    {
        SortedDictionary<long, WorldFrameUpdate> frameUpdates = new SortedDictionary<long, WorldFrameUpdate>();
        Queue<WorldFrameUpdate> pooledFrameUpdates = new Queue<WorldFrameUpdate>();

        public WorldFrameUpdate GetOrCreateWorldFrameUpdate(long frame)
        {
            WorldFrameUpdate frameUpdate = null;
            if (frameUpdates.ContainsKey(frame))
            {
                frameUpdate = frameUpdates[frame];
            }
            else
            {
                // Reset runs on both pooled and new objects, so a reused entry carries nothing
                // over from its previous frame.
                frameUpdate = pooledFrameUpdates.Count > 0 ? pooledFrameUpdates.Dequeue() : new WorldFrameUpdate(frame);
                frameUpdate.Reset(frame);
                frameUpdates[frame] = frameUpdate;
            }
            return frameUpdate;
        }

        public WorldFrameUpdate GetHighest(long maxFrame)
        {
            WorldFrameUpdate frameUpdate = null;
            frameUpdates.TryGetValue(maxFrame, out frameUpdate);
            if (frameUpdate == null)
                frameUpdate = frameUpdates.Values.Last<WorldFrameUpdate>();
            return frameUpdate;
        }

        public WorldFrameUpdate Get(long frame)
        {
            WorldFrameUpdate frameUpdate = null;
            if (frameUpdates.ContainsKey(frame))
            {
                frameUpdate = frameUpdates[frame];
            }
            return frameUpdate;
        }

        public void Remove(long frame)
        {
            // The frame must be present, because the indexer throws KeyNotFoundException before
            // anything is pooled.
            pooledFrameUpdates.Enqueue(frameUpdates[frame]);
            frameUpdates.Remove(frame);
        }

        public void ForEach(Action<long, WorldFrameUpdate> action)
        {
            // The action must not add or remove frames, since changing a SortedDictionary while it
            // is being enumerated throws.
            foreach (var keyValue in frameUpdates)
            {
                action(keyValue.Key, keyValue.Value);
            }
        }

        public void ForEachReversed(Action<long, WorldFrameUpdate> action)
        {
            foreach (var keyValue in frameUpdates.Reverse())
            {
                action(keyValue.Key, keyValue.Value);
            }
        }

        public void Clear()
        {
            foreach (var frameUpdate in frameUpdates.Values)
            {
                pooledFrameUpdates.Enqueue(frameUpdate);
            }
            frameUpdates.Clear();
        }
    }
}

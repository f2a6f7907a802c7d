/*
 * Collects every server packet that applies to one world frame, with single packets in plain
 * fields and repeatable events in lists. Instances are pooled by FrameUpdatesContainer, so Reset,
 * not the constructor, is what prepares an object for a new frame.
 */
using Calleza.Packets;
using System.Collections.Generic;

namespace EatMe.World
{
    public class WorldFrameUpdate
    {
        public SM_WORLD_FRAME_UPDATE UpdateData;
        public List<SM_EATER_TRAPPED>  EaterTrappedActions;
        public List<SM_EATER_SPLIT> EaterSplitActions;
        public List<SM_RESUME_MOVEMENT> ResumeMovement;
        public List<SM_SPAWN_FISH_EGG>  SpawnNewFishEggs;
        public List<SM_EATER_SPAWNED> SpawnNewEater;
        public List<SM_EATER_LEFT> EaterLeft;
        public List<SM_SPAWN_SPECIAL_OBJECT> SpawnNewSpecialObjects;
        public List<SM_EATER_EVOLVED> Evolved;
        [System.Obsolete]
        public SM_GAME_OVER GameOver;
        public List<SM_SKILL_CAST> SkillCast;
        public SM_ABNORMAL_STATE_UPDATES SkillStateUpdates;
        public SM_DEATH_MATCH_END DeathMatchEnd;
        public SM_SOLAR_FLARE SolarFlare;

        public long frame {get; private set;}

        /// <summary>
        /// Only the frame is set here; every list stays null until something outside this class
        /// assigns it.
        /// </summary>
        public WorldFrameUpdate(long frame)
        {
            this.frame = frame;
        }

        public void Reset(long frame)
        {
            // Reset keeps the list instances and empties them in place so their storage is reused.
            // The single-packet fields, including the obsolete GameOver, go back to null.
            this.frame = frame;
            this.UpdateData = null;
            this.GameOver = null;
            this.SkillStateUpdates = null;
            this.DeathMatchEnd = null;
            this.SolarFlare = null;

            ClearList<SM_EATER_TRAPPED>(this.EaterTrappedActions);
            ClearList<SM_EATER_SPLIT>(this.EaterSplitActions);
            ClearList<SM_RESUME_MOVEMENT>(this.ResumeMovement);
            ClearList<SM_SPAWN_FISH_EGG>(this.SpawnNewFishEggs);
            ClearList<SM_EATER_SPAWNED>(this.SpawnNewEater);
            ClearList<SM_EATER_LEFT>(this.EaterLeft);
            ClearList<SM_SPAWN_SPECIAL_OBJECT>(this.SpawnNewSpecialObjects);
            ClearList<SM_EATER_EVOLVED>(this.Evolved);
            ClearList<SM_SKILL_CAST>(this.SkillCast);
        }

        private void ClearList<T>(List<T> list)
        {
            // A list that was never assigned is still null, so it is skipped instead of throwing.
            if (list != null)
            {
                list.Clear();
            }
        }
    }
}

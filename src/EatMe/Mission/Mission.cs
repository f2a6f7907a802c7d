/*
 * Client-side state of one daily, weekly or quest task, built from an SM_DAILY_TASK_INFO packet
 * plus localized name, description and tooltip text. Identity and reward fields are fixed at
 * construction. Progress, maximum and the new flag change through UpdateMission, and the other
 * mark methods each set a single flag. Progress doubles as the claim marker: MarkComplete sets it
 * to -1, which HasClaimed detects.
 */
namespace EatMe.Mission
{
    using Calleza.Enums;
    using Calleza.Packets;

    public class Mission
    {
        public readonly int TaskId;
        private const sbyte CLAIMED_PROGRESS_VALUE = -1;
        /// <summary>
        /// A FishId of -1 means the mission is not tied to one fish.
        /// </summary>
        private const sbyte IS_NOT_FISH_SPECIFIC_MISSION= -1;

        public readonly DailyTaskPeriod Period;
        public readonly DailyTaskType Type;
        public readonly string TaskName;
        public readonly FishBowlTemplate Reward;
        public readonly sbyte FishId;
        public readonly string TaskDescription;
        public readonly string ToolTipText;
        
        public int Progress { get; private set; }
        public int MaxProgress { get; private set; }
        public bool Completed => Progress >= MaxProgress;
        public bool IsFishSpecific => FishId != IS_NOT_FISH_SPECIFIC_MISSION;
        public bool HasClaimed => Progress == CLAIMED_PROGRESS_VALUE;
        public bool IsNew { get; private set; }
        /// <summary>
        /// True for the four fixed task ids declared below.
        /// </summary>
        public bool IsTutorialQuest => IsCompleteEvoTutorialQuest || IsProvingGrounds1 || IsProvingGrounds2 || IsBuySkinQuest;
        public bool IsCompleteEvoTutorialQuest => this.TaskId == TUTORIAL_QUEST_ID_1;
        public bool IsProvingGrounds1 => this.TaskId == TUTORIAL_QUEST_ID_2;
        public bool IsProvingGrounds2 => this.TaskId == TUTORIAL_QUEST_ID_3;
        public bool IsBuySkinQuest => this.TaskId == BUY_SKIN_QUEST;

        private const int TUTORIAL_QUEST_ID_3 = 322;
        private const int TUTORIAL_QUEST_ID_2 = 501;
        private const int TUTORIAL_QUEST_ID_1 = 502;
        private const int BUY_SKIN_QUEST = 320;
        public bool IsShownQuestComplete { get; private set; }

        public Mission(SM_DAILY_TASK_INFO taskInfo, string taskName, string taskDescription, string toolTipText, bool isNew) 
        {
            TaskId = taskInfo.taskId;
            Period = taskInfo.period;
            Type = taskInfo.type;
            Reward = taskInfo.reward;
            
            TaskName = taskName;
            TaskDescription = taskDescription;
            this.ToolTipText = toolTipText;

            Progress = taskInfo.progress;
            MaxProgress = taskInfo.maxProgress;
            FishId = taskInfo.fishId;

            // A mission that arrives already complete is never flagged new; for example, progress
            // 5 of 5 with isNew true gives IsNew false.
            IsNew = isNew && !Completed;
        }

        /// <summary>
        /// Tasks whose period is NONE count as quest missions.
        /// </summary>
        public bool IsQuestMission => this.Period == DailyTaskPeriod.NONE;

        /// <summary>
        /// Copies only the changing state from a fresh instance; the id, texts, reward and
        /// IsShownQuestComplete stay as they are.
        /// </summary>
        public void UpdateMission(Mission mission) {
            Progress = mission.Progress;
            MaxProgress = mission.MaxProgress;
            IsNew = mission.IsNew;
        }
       
        internal void MarkComplete() {
            Progress = CLAIMED_PROGRESS_VALUE;
        }

        public void UnmarkNew() {
            IsNew = false;
        }

        public void MarkShownQuestCompletePopup() {
            this.IsShownQuestComplete = true;
        }

        /// <summary>
        /// Compact id text for logs, tagged once progress has reached the maximum.
        /// </summary>
        public string DebugString {
            get {
                if (Completed)
                    return $"{this.TaskId}(Completed)";
                return $"{this.TaskId}";
            }
        }
    }
}

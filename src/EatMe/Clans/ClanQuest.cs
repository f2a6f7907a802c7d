using System;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;

namespace EatMe.Clans
{
    /// <summary>
    /// The quest held by one clan quest slot, built from SM_CLAN_QUEST_INFO and advanced by
    /// SM_CLAN_QUEST_UPDATE.
    /// </summary>
    public class ClanQuest
    {
        public sbyte slotId;
        public string name;
        public ClanQuestType type;
        public FishBowlTemplate reward;
        public int progress;
        public int maxProgress;

        /// <summary>
        /// Raised with the slot id after every change.
        /// </summary>
        public event Action<sbyte> OnQuestUpdated;

        /// <summary>
        /// The localized text of the quest type is a format string taking the target, e.g.
        /// "Eat {0} fishes" with a max progress of 50.
        /// </summary>
        private const string DESCRIPTION_KEY_FORMAT = "ClanQuest_{0}";

        public string Description
        {
            get { return string.Format(LanguageManager.Instance.GetTextValue(string.Format(DESCRIPTION_KEY_FORMAT, type)), maxProgress); }
        }

        /// <summary>
        /// A quest nobody in the clan has advanced yet counts as new.
        /// </summary>
        public bool IsNew
        {
            get { return progress == 0; }
        }

        public void SetQuestInfo(SM_CLAN_QUEST_INFO packet)
        {
            slotId = packet.slotId;
            name = packet.name;
            type = packet.type;
            reward = packet.reward;
            maxProgress = packet.maxProgress;
            progress = packet.progress;

            BoardcastUpdate();
        }

        public void UpdateQuest(SM_CLAN_QUEST_UPDATE packet)
        {
            progress = packet.progress;

            BoardcastUpdate();
        }

        private void BoardcastUpdate()
        {
            if (OnQuestUpdated != null)
            {
                OnQuestUpdated(slotId);
            }
        }
    }
}

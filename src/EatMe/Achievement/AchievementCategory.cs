using System.Collections.Generic;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Achievement
{
    /// <summary>
    /// The achievements of one type; a value reported for the type goes to each of them.
    /// </summary>
    public class AchievementCategory
    {
        public AchievementType type;
        public List<AchievementData> achievementDataList = new List<AchievementData>();

        public void ReportAchievement(int value)
        {
            achievementDataList.ForEach(data => data.Report(value));
        }

        public void RevealHiddenAchievements()
        {
            achievementDataList.ForEach(data => data.Reveal());
        }

        public void OnAchievementCompleted(AchievementData data)
        {
            Debug.LogFormat("[Achievement] {0} completed ({1})", data.enumId, type);
        }
    }
}

/*
 * Four tutorial quests valued 0 to 3, from PROVING_GROUNDS_I to BUY_SKIN.
 */
namespace EatMe.Tutorial
{
    public enum TutorialQuestType
    {
        PROVING_GROUNDS_I,
        PROVING_GROUNDS_II,
        COMPLETE_EVO,
        BUY_SKIN
    }
}

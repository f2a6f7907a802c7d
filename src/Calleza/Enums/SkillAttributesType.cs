/*
 * Skill attribute kinds: COOLDOWN 0, FOODCOST 1, SPLIT 2.
 */
namespace Calleza.Enums
{
    public enum SkillAttributesType
    {
        COOLDOWN,
        FOODCOST,
        SPLIT
    }
}

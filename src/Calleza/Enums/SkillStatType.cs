namespace Calleza.Enums
{
    /// <summary>
    /// @desc Skill stat types edited by @see CmpEvolution.BehaviorHandler
    /// </summary>
    public enum SkillStatType
    {
        /// <summary>
        /// DMG is 0, so a default stat reads as damage, not NONE.
        /// </summary>
        DMG,
        EFFECT_RANGE,
        EFFECT_TIME,
        SPEED,
        SIZE,
        CHARGING_TIME,
        DISTANCE,
        RESERVED2,
        RESERVED3,
        RESERVED4,
        RESERVED5,
        RESERVED6,
        RESERVED7,
        RESERVED8,
        RESERVED9,
        /// <summary>
        /// NONE is explicitly 15, right after RESERVED9 at 14, so filling reserved slots never
        /// reaches it.
        /// </summary>
        NONE = 15,
    }
}

/*
 * Bonus kinds carry explicit values, so their numbers hold if members move. NONE is 0, the default
 * of an unset BonusType.
 */
namespace Calleza.Enums
{
    public enum BonusType
    {
        NONE            = 0,
        SPEED_BOOST     = 1,
        TURN_BOOST      = 2,
        SPLIT_BOOST     = 3,
        EVO_1_FC_REDUCTION = 4,
        EVO_2_FC_REDUCTION = 5,
        SOUND_FX_UPGRADE = 6,
        RESPAWN_TIME_REDUCTION = 7,
        RESPAWN_SIZE_SAVE = 8
    }
}

/*
 * Icons for event items, named after in-game objects such as pearls of several colours.
 */
namespace Calleza.Enums
{
    public enum EventIconType
    {
        AIR_TANK,
        BATTERY,
        CLOWN_NOSE,
        CORAL,
        FLIPPERS,
        GOGGLES,
        JELLO_PUDDING,
        PEARL_BLACK,
        PEARL_BLUE,
        PEARL_GOLDEN,
        PEARL_ORANGE,
        PEARL_PURPLE,
        PEARL_RED,
        PEARL_WHITE,
        PROPELLER,
        /// <summary>
        /// Numbering continues from PROPELLER at 14, so RESERVED_1 is 15 and RESERVED_10 is 24.
        /// </summary>
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
    }
}

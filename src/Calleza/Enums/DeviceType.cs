/*
 * Client device platforms: ANDROID 0, IOS 1, FLASH_WEB 2, then RESERVED_1 to RESERVED_10 at 3–12.
 */
namespace Calleza.Enums
{
    public enum DeviceType
    {
        ANDROID,
        IOS,
        FLASH_WEB,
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

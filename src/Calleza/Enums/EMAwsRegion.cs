/*
 * AWS regions, with UNDEFINED at 0 so a default-initialized value names no region.
 */
namespace Calleza.Enums
{
    public enum EMAwsRegion
    {
        UNDEFINED,
        /// <summary>
        /// Regions take 1 through 9 (AP_SOUTHEAST_1 to SA_EAST_1); RESERVED_1 to RESERVED_15 follow
        /// at 10–24.
        /// </summary>
        AP_SOUTHEAST_1,
        AP_SOUTHEAST_2,
        AP_SOUTH_1,
        AP_NORTHEAST_2,
        EU_WEST_1,
        EU_CENTRAL_1,
        US_WEST_2,
        US_EAST_1,
        SA_EAST_1,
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
        RESERVED_11,
        RESERVED_12,
        RESERVED_13,
        RESERVED_14,
        RESERVED_15,
    }
}

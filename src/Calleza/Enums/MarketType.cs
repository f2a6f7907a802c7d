/*
 * Payment markets and in-game stores a purchase can go through, from GOOGLE_APP_STORE 0 to
 * DAILY_PREMIUM_STORE 9.
 */
namespace Calleza.Enums
{
    public enum MarketType
    {
        GOOGLE_APP_STORE,
        APPLE_APP_STORE,
        DIRECPAY,
        BOKUPAY,
        FACEBOOK,
        UC_WEB,
        POKKT,
        PREMIUM_CURRENCY_STORE,
        DAILY_CHIPS_STORE,
        DAILY_PREMIUM_STORE,
        /// <summary>
        /// RESERVED_1 to RESERVED_10 take 10–19.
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

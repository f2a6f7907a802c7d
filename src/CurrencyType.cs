/// <summary>
/// Currency a price or reward is paid in. The value of COIN (0) and DIAMOND (1) is also the
/// TextMesh Pro sprite index drawn after a game-currency price.
/// </summary>
public enum CurrencyType
{
    COIN,
    DIAMOND,
    REAL_MONEY,
    SC,
    RC,
    // The shop's names for the two game currencies; declared last so ToString keeps DIAMOND and COIN.
    PREMIUM_CURRENCY = DIAMOND,
    REGULAR_CURRENCY = COIN
}

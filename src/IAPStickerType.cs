/// <summary>
/// Sticker drawn on a store product: hot, best value, or the plain one.
/// </summary>
public enum IAPStickerType
{
    HOT,
    BEST,
    DEFAULT
}

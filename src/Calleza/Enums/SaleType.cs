/*
 * Sale scope with explicit values: one PRODUCT_ID 0, or all packs of a kind 1–4.
 */
namespace Calleza.Enums
{
    public enum SaleType
    {
        PRODUCT_ID = 0,
        ALL_CHIPS_PACKS = 1,
        ALL_GOLD_PACKS = 2,
        ALL_CHEST_PACKS = 3,
        ALL_SKIN_PACKS = 4,
    }
}

/// <summary>
/// Marks a view that shows one shop offer.
/// </summary>
public interface IShopItemView
{
}

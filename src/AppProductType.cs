/// <summary>
/// Store product of the old purchase popup; the lower-cased name ends its product id. The game
/// names no product of this kind.
/// </summary>
public enum AppProductType
{
}

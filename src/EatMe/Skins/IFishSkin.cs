/*
 * Contract for anything that switches its skin from an sbyte skin id.
 */
namespace EatMe.Skins
{
	public interface IFishSkin
	{
		void SetSkinType(sbyte skinId);
	}
}

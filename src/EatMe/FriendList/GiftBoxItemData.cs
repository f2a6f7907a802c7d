namespace EatMe.FriendList
{
	/// <summary>
	/// One gift in the gift-box popup.
	/// </summary>
	public class GiftBoxItemData
	{
	}
}

using UnityEngine;
using EatMe.Util;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan Non-Affiliation View, which is shown when the player is eligible for clan creation or joining
    /// </summary>
	public class ClanNonAffiliatedView : BasicView
    {
    }
}

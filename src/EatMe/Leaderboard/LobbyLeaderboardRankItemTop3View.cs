/*
 * Rank item for the top three places that keeps the base row behaviour but does nothing in its
 * colour-setup and badge-icon hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EatMe.Trophy;
using BranoVex.Util;
using EatMe.Profile;

namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardRankItemTop3View : LobbyLeaderboardRankItemView
    {

        protected override void InitRankItemColors(bool isPlayer)
        {
        }

        protected override void SetBadgeIconEnable(bool isEnable)
        {
            
        }
    }
}

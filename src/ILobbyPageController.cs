using Calleza.Enums;
using UnityEngine;

/// <summary>
/// One page of the lobby (battle, leaderboard, shop, fish, friends, clans, challenges), switched
/// by LobbyPagesController.
/// </summary>
public interface ILobbyPageController
{
    PageType pageType { get; }

    Transform ViewTransform { get; }

    void ShowPage(bool flag);
}

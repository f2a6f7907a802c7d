using System;
using BranoVex.CustomScrollview;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.FishCollection
{
    /// <summary>
    /// One fish set card of the fish page carousel; the events carry the card's fish id, or the
    /// list index it asks to show.
    /// </summary>
    public interface IFishSetView : IView, ICustomScrollviewItem
    {
        event Action<int> OnRequestFishSetInfoPopupEvent;
        event Action<int> OnRequestSelectFishSetEvent;
        event Action<int> OnRequestUpdateFishSetByIndexEvent;

        void SetParent(Transform parent);
        void UpdateFishSetController(FishSet fishSet);
        void ShowLobby(bool flag);
        void ShowPage();
    }
}

/*
 * Contract for one fish card: it raises select and use requests, and callers switch it between
 * collected and uncollected states.
 */
using BranoVex;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EatMe.FishCollection {
    public interface IFishCardView : IView{
        event System.Action OnRequestSelectFish;
        event System.Action OnRequestUseFish;
        void SetHasNotCollectedState(byte fishId);
        /// <summary>
        /// Callers that omit showIsUsed get true.
        /// </summary>
        void SetHasCollectedState(FishSet fishSet, bool hasEnoughCoin, bool showIsUsed = true);
        void SetAsChildToGrid(RectTransform grid);
        void SetUnselected();
    }
}

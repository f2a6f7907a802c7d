using System;
using EatMe.Tutorial;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.FishCollection
{
    /// <summary>
    /// The lobby's fish page as FishCollectionController drives it: the fish set carousel, the
    /// evolution panel of the centred fish and the top bar.
    /// </summary>
    public interface IFishCollectionView : IView, IGetLobbyTutorialAction
    {
        Transform ViewTransform { get; }
        /// <summary>
        /// Parent of the fish set cards.
        /// </summary>
        Transform FishSetParentTransform { get; }

        event Action<int> OnUpdateSelectedFishEvent;
        event Action<int> OnCenterItemMoveTweenCompletedEvent;
        /// <summary>
        /// Fish id and evolution index.
        /// </summary>
        event Action<sbyte, sbyte> OnEvloveFishIconClickedEvent;
        event Action OnBackClickedEvent;
        event Action<int> OnFeedClickedEvent;

        void SetActive(bool active);
        void SetParent(Transform parent);
        void SetGridActive(bool active);
        void SetSelectedFish(int fishId);
        bool IsItemAlreadyCenter(int fishId);
        void InitializeFishSetsScrollview();
        void UpdateTopBarEvolutionsCount(int collectedEvolutions, int totalEvolutions);
        void UpdateEvolutionPanelView(FishSet fishSet);
        void SetFishSetViewSelectButtonDimOut(bool dimout);
    }
}

/*
 * Contract for the view of one fish set. Callers push a FishSet in with a default evolution. The
 * view reports customize, skin, breeding, speedup, collect, model-selection, bonus, statistic and
 * close actions as events, most of them carrying an sbyte value.
 */
using System;
using BranoVex.Util;
using Calleza.Enums;
using EatMe.Tutorial;
using UnityEngine;
using EatMe.FishCollection;

namespace EatMe.FishBowl
{
    public interface IFishSetInfoView : IView, IGetLobbyTutorialAction
    {
        event Action OnCustomizeClickedEvent;
        event Action OnRequestClose;
        event Action<sbyte> OnClickSkin;
        event Action<sbyte> OnRequestStartBreedingEvent;
        event Action<sbyte> OnRequestSpeedupBreedingEvent;
        event Action<sbyte> OnSelectFishModelEvent;
        event Action<sbyte> OnRequestCollectEvent;
        event Action OnBonusClickedEvent;
        event Action OnStatiticClickedEvent;

        /// <summary>
        /// Callers can read and overwrite this selection, separately from the default passed to
        /// UpdateFishSetInfo.
        /// </summary>
        int SelectedEvolutionId { get; set; }

        void UpdateFishSetInfo(FishSet fishSetSet, int defaultSelectedEvolution);
    }
}

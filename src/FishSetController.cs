/*
 * Controller for one fish-set card. It places its view under a given parent, re-raises the view's
 * info-popup, select and update-by-index requests as its own events, and keeps the view in step
 * with the current FishSet by listening to its OnUpdated. viewParent is set before Initialize
 * runs, because LoadView uses it to parent the view.
 */
using System;
using EatMe.FishCollection;
using BranoVex.Util;
using UnityEngine;

public class FishSetController : Controller<IFishSetView>
{
    private Transform viewParent;
    public event Action<int> OnRequestFishSetInfoPopupEvent;
    public event Action<int> OnRequestSelectFishSetEvent;
    public event Action<int> OnRequestUpdateFishSetByIndexEvent;
    public FishSet FishSet { get; private set; }

    public FishSetController()
    {
    }

    public void Initialize(Transform parent)
    {
        viewParent = parent;
        Initialize();
    }

    internal override void LoadView()
    {
        base.LoadView();
        View.SetParent(viewParent);
        View.OnRequestFishSetInfoPopupEvent += OnRequestFishSetInfoPopup;
        View.OnRequestSelectFishSetEvent += OnRequestSelectFishSet;
        View.OnRequestUpdateFishSetByIndexEvent += OnRequestUpdateFishSetByInedx;
    }

    /// <summary>
    /// The old set is unsubscribed first, so only the current set can trigger redraws.
    /// </summary>
    public void UpdateFishCardDataController(FishSet fishSet)
    {
        if (FishSet != null)
        {
            FishSet.OnUpdated -= OnFishSetUpdated;
        }

        FishSet = fishSet;
        FishSet.OnUpdated += OnFishSetUpdated;
        View.UpdateFishSetController(FishSet);
    }

    public void ShowLobby(bool flag)
    {
        View.ShowLobby(flag);
    }

    public void ShowPage()
    {
        View.ShowPage();
    }

    #region Private Methods

    private void OnRequestFishSetInfoPopup(int fishId)
    {
        if (OnRequestFishSetInfoPopupEvent != null)
        {
            OnRequestFishSetInfoPopupEvent.Invoke(fishId);
        }
    }

    private void OnRequestSelectFishSet(int fishId)
    {
        if (OnRequestSelectFishSetEvent != null)
        {
            OnRequestSelectFishSetEvent.Invoke(fishId);
        }
    }

    private void OnRequestUpdateFishSetByInedx(int index)
    {
        if (OnRequestUpdateFishSetByIndexEvent != null)
        {
            OnRequestUpdateFishSetByIndexEvent.Invoke(index);
        }
    }

    /// <summary>
    /// Redraws the card whenever the bound fish set reports a change.
    /// </summary>
    private void OnFishSetUpdated()
    {
        View.UpdateFishSetController(FishSet);
    }

    #endregion Private Methods
}

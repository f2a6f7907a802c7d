/*
 * Drives one fish-set card in the lobby: name and rarity backdrop, level and rank-point bars, fish
 * icon and a select button. UpdateFishSetController stores the FishSet and then refreshes the
 * title, icon, rank bar and button in turn. Each refresh reads that stored set, so it must be
 * assigned first; only ShowPage checks for null. Clicks on the card or the info button raise the
 * info-popup event with ItemId, and the select button raises the select event. The select button
 * shows only while the card is the centre item and the fish is owned.
 */
using EatMe.Character;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using EatMe.UI;
using EatMe.FishCollection;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace EatMe.FishCollection
{
    /// <summary>
    /// Per-fish-type local offset for the icon, set in the inspector; UpdateFishIconView applies it
    /// only to owned fish.
    /// </summary>
    [Serializable]
    public class FishSetViewIconAdject
    {
        public FishType fishType;
        public Vector3 localPosAdjust;
    }
}

public class FishSetView : BasicView, IFishSetView, IGetLobbyTutorialAction
{
    public Image TitleRarityBG;
    public Text UnlockedFishNameText;
    public Text LockedFishNameText;
    public TextMeshProUGUI levelText;
    public Image levelProgressBarFill;
    public TextMeshProUGUI rankPointProgressBarText;
    public Image rankPointProgressBarFill;

    public CanvasGroup LockedTitleView;
    public CanvasGroup UnlockedTitleView;
    public CanvasGroup RankProgressBarView;

    public Sprite blue;
    public Sprite orange;
    public Sprite red;

    public FishIcon fishIcon;
    public Button selectBtn;
    public Button fishSetButton;
    public Button infoButton;

    public Sprite[] TitleRatitySprites;
    public Text SelectBtnText;
    public BubbleMsgViewData selectBtnTutData;

    public event Action<int> OnRequestFishSetInfoPopupEvent;
    public event Action<int> OnRequestSelectFishSetEvent;
    public event Action<int> OnRequestUpdateFishSetByIndexEvent;

    public FishSetViewIconAdject[] fishIconAdjusts;

    private const string COLLECT_TEXT_FORMAT = "{0} / {1}";

    private FishSet fishSet;
    /// <summary>
    /// Kept between calls so that the argument-less UpdateSelectButtonVisible, run on every data
    /// refresh, reuses the last centre state.
    /// </summary>
    private bool isCenter;

    /// <summary>
    /// Returns -1 while no fish set is assigned, so a click before the first update raises its
    /// event with -1.
    /// </summary>
    public int ItemId
    {
        get
        {
            return fishSet != null ? fishSet.FishId : -1;
        }
    }

    public int ItemIndex
    {
        get { return fishSet != null ? fishSet.FishIndex : -1; }
    }

    /// <summary>
    /// Reads and writes the alpha of the canvasGroup this view inherits, fading the whole card.
    /// </summary>
    public float Alpha
    {
        get { return canvasGroup.alpha; }
        set { canvasGroup.alpha = value; }
    }

    /// <summary>
    /// The card body and the info button both open the info popup. The select button starts hidden
    /// until centre and ownership state are known.
    /// </summary>
    void Awake()
    {
        selectBtn.onClick.AddListener(OnSelectClicked);
        fishSetButton.onClick.AddListener(OnFishSetClicked);
        infoButton.onClick.AddListener(OnFishSetClicked);
        SelectBtnText.text = GetLocalization("select");
        selectBtn.gameObject.SetActive(false);
    }

    void OnFishSetClicked()
    {
        if (OnRequestFishSetInfoPopupEvent != null)
            OnRequestFishSetInfoPopupEvent(ItemId);
    }

    void OnSelectClicked()
    {
        if (OnRequestSelectFishSetEvent != null)
            OnRequestSelectFishSetEvent(ItemId);
    }       

    protected void UpdateFishSetTitle()
    {
        UnlockedFishNameText.text = fishSet.Name;
        LockedFishNameText.text = fishSet.Name;
        // The rarity enum value is the array index, so TitleRatitySprites needs one sprite per
        // rarity in enum order; SetNativeSize then resizes the image to that sprite.
        TitleRarityBG.sprite = TitleRatitySprites[(int) fishSet.Rarity];
        TitleRarityBG.SetNativeSize();
        levelText.text = fishSet.Level.ToString();
        levelProgressBarFill.fillAmount = fishSet.GetExpRatio(fishSet.TotalExp);
        // Red when total exp has reached RankMaxExp, otherwise orange when near max level,
        // otherwise blue; red is checked first and wins.
        levelProgressBarFill.sprite = fishSet.TotalExp >= fishSet.RankMaxExp ? red :
                                        fishSet.IsNearMaxLevel(fishSet.Level) ? orange : blue;
        
        // Locked and unlocked titles are toggled in opposite directions, so exactly one is shown.
        SetCanvasGroupActive(LockedTitleView, !fishSet.OwnsFish);
        SetCanvasGroupActive(UnlockedTitleView, fishSet.OwnsFish);
    }

    protected void UpdateFishIconView()
    {
        fishIcon.SetFish(fishSet.FishType, 0, fishSet.ActiveSkinId);
        // Black when IsBlackNeeded, whatever the ownership; otherwise white for an owned fish and
        // gray for one not owned.
        fishIcon.SetColor(fishSet.IsBlackNeeded ? Color.black : fishSet.OwnsFish ? Color.white : Color.gray);
        // Ownership is part of the predicate, so an unowned fish never matches and its icon goes
        // back to Vector3.zero. With duplicate entries, the first one wins.
        var adjust = fishIconAdjusts.FirstOrDefault(adject => fishSet.OwnsFish && adject.fishType == fishSet.FishType);
        fishIcon.transform.localPosition = adjust != null ? adjust.localPosAdjust : Vector3.zero;
    }

    protected void UpdateFishRankProgressBar()
    {
        SetCanvasGroupActive(RankProgressBarView, fishSet.OwnsFish);

        rankPointProgressBarFill.fillAmount = fishSet.NormalizedRankPoint;
        // The percentage is floored from the fill amount, e.g. 0.756 shows "75%".
        rankPointProgressBarText.text = string.Format("{0}%", Mathf.FloorToInt(rankPointProgressBarFill.fillAmount * 100));
        // Red once total rank points reach the point cost of the rarity's highest rank, then
        // orange near max rank, else blue.
        rankPointProgressBarFill.sprite = fishSet.TotalRankPoints >= fishSet.GetRankInfo(fishSet.RarityMaxRank).pointsCost ? red :
                                            fishSet.IsNearMaxRank(fishSet.Rank) ? orange : blue;
    }

    public void UpdateFishSetController(FishSet fishSetSet)
    {
        fishSet = fishSetSet;
        UpdateFishSetTitle();
        UpdateFishIconView();
        UpdateFishRankProgressBar();
        // UpdateFishSetSelected ignores its flag and only re-evaluates the select button's
        // visibility.
        UpdateFishSetSelected(fishSet.Selected);
    }

    public void SetParent(Transform gameObject)
    {
        // Passing false keeps the local position, rotation and scale rather than the world
        // placement.
        transform.SetParent(gameObject, false);
    }

    protected void UpdateFishSetSelected(bool selected)
    {
        UpdateSelectButtonVisible();
    }

    public void RequestUpdateFishSetByIndex(int index)
    {
        // Skips the request when the index is already shown. With no set assigned, ItemIndex is
        // -1, so any other index is forwarded.
        if (ItemIndex != index && OnRequestUpdateFishSetByIndexEvent != null)
        {
            OnRequestUpdateFishSetByIndexEvent(index);
        }
    }

    public void UpdateSelectButtonVisible(bool isCenterItem)
    {
        isCenter = isCenterItem;
        UpdateSelectButtonVisible();
    }

    /// <summary>
    /// Hiding the lobby unloads the icon; showing it does nothing here, because ShowPage reloads
    /// the icon.
    /// </summary>
    public void ShowLobby(bool flag)
    {
        if (!flag)
        {
            fishIcon.UnloadFishIcon();
        }
    }

    public void ShowPage()
    {
        if (fishSet != null)
            UpdateFishIconView();
    }

    void UpdateSelectButtonVisible()
    {
        // Dereferences fishSet, so it needs a set to have been assigned.
        selectBtn.gameObject.SetActive(isCenter && fishSet.OwnsFish);
    }

    #region IGetLobbyTutorialAction implementation

    /// <summary>
    /// Tutorial step that forces a click on the select button, using the bubble data from the
    /// inspector.
    /// </summary>
    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, selectBtnTutData, state, selectBtn);
    }

    #endregion

    public void DimOutSelectButton(bool dimout)
    {
        // Tints the button's target graphic gray when dimmed and green otherwise.
        selectBtn.targetGraphic.color = dimout ? Color.gray : Color.green;
    }
}

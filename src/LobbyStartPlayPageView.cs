/*
 * Drives the lobby's start-play page. Awake wires the page's buttons, skin grid, dialog and popup
 * hooks, and builds one fish bowl slot view and controller per placeholder; after that most clicks
 * are raised again as the page's own events for an outside listener to handle. SetFish caches the
 * fish set and fills the icon, experience bar, level and skin grid. ShowPage replays that cached
 * set and the cached collection event packet each time the page opens, and hiding the page unloads
 * the fish icons. Tutorial code asks GetLobbyTutorialAction which control to highlight.
 */
using EatMe.Character;
using EatMe.Collection.Event;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.GameState;
using EatMe.Lobby;
using EatMe.Mission;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.UI.Bubble;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Audio;
using BranoVex.Auth;
using BranoVex.Util;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = BranoVex.Util.Debug;

/// <summary>
/// Implements IGetLobbyTutorialAction so tutorial code can ask this page, and through it the slots
/// and quest button, for the action tied to a tutorial state.
/// </summary>
public class LobbyStartPlayPageView : BasicView, IGetLobbyTutorialAction
{
    public FishBowlSlotView FishBowlSlotViewPrefab;

    // Fish
    public FishIcon fishIcon;
    public GameObject ProgressBarGroup;
    public Image fishExpFillAmount;
    public TextMeshProUGUI fishLevelText;

    public GameObject[] FishBowlSlotViewPlaceholders;

    // Buttons
    public FacebookButtonView FacebookButton;
    public Button fishParentButton;
    public Button playButton;
    public ShellButtonView FreeShellButton;
    public QuestButtonView QuestButton;
    public TapjoySaleButtonView SaleButton;
    public DailyRewardButtonView DailyRewardButton;

    // HappyHour
    public GameObject NormalPlayButton;
    public GameObject DoubleCoinDayPlayButton;

    // Tooltip
    public BubbleMsgViewData playBubbleData;
    public BubbleMsgViewData fishBubbleData;

    // Practice
    public GameObject playPratice;
    public GameObject praticeCountObject;
    public Text praticeText;
    public TextMeshProUGUI praticeCount;

    // Skins
    public FishSetInfoSkinPanelOptionView skinGridView;
    public Text tabToSelectText;
    public CanvasGroup skinBuyNowButtonView;
    public Button skinBuyNowButton;
    public Text skinBuyNowText;
    public TextMeshProUGUI skinBuyNowCostText;

    public CollectionEventDialogView collectionEventDialog;

    [SerializeField] private Animation giftBoxAnimation;

    /// <summary>
    /// One controller per placeholder, in the same order as fishBlowSlotViews, so index i in both
    /// arrays refers to the same slot.
    /// </summary>
    protected FishBowlSlotController[] fishBlowSlotControllers;
    protected FishBowlSlotView[] fishBlowSlotViews;

    public event Action OnPlayButtonClickedEvent;

    public event Action<bool> OnClickedConnectToFb;

    public event Action OnFishButtonClickedEvent;

    public event Action OnQuestClickedEvent;

    public event Action OnSaleClickedEvent;

    public event Action OnDailyRewardClickedEvent;

    public event Action OnGetFreeShellEvent;

    public event Action<sbyte> OnRequestBuySkinEvent;

    public event Action<sbyte> OnRequestEquipSkinEvent;

    public event Action OnRequestCollectionInfoPopupEvent;

    /// <summary>
    /// Reads through fishSet, so it can only be used after SetFish has stored a set.
    /// </summary>
    private FishType fishType => fishSet.FishType;
    private FishSet fishSet;

    private Vector3 giftBoxStartPosition;

    /// <summary>
    /// The skin the Buy Now button will request. SetFish resets it to the active skin, and
    /// OnSelectSkin sets it to a previewed skin the player does not own.
    /// </summary>
    private sbyte selectedSkinId;

    /// <summary>
    /// Set once the delayed eat sound has been queued, so later loading-finished events play
    /// nothing.
    /// </summary>
    private bool isFishSoundPlayed;
    /// <summary>
    /// The last packet given to SetCollectionEvent, kept so ShowPage and the timer can apply it
    /// again. Null means there is no event.
    /// </summary>
    private SM_EVENT_INFO collectionEventPacket;

    private void Awake()
    {
        this.tabToSelectText.text = GetLocalization("TAP_TO_SELECT");
        this.skinBuyNowText.text = GetLocalization("BuyNow");

        this.playButton.onClick.AddListener(OnPlayButtonClicked);
        this.fishParentButton.onClick.AddListener(OnFishClicked);
        this.skinBuyNowButton.onClick.AddListener(OnRequestBuySkin);

        // On iPhone the free shell button is hidden and its click is never subscribed, so
        // OnGetFreeShellEvent is not raised on that platform.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.FreeShellButton.gameObject.SetActive(false);
        }
        else
        {
            this.FreeShellButton.OnShellButtonClickedEvent += OnFreeShellClicked;
        }

        this.collectionEventDialog.OnRequestCollectionInfoPopup += OnRequestCollectionInfoPopup;
        
        this.QuestButton.OnQuestButtonClickedEvent += OnQuestButtonClicked;
        this.skinGridView.OnSelectSkinEvent += OnSelectSkin;
        this.SaleButton.OnSaleButtonClickedEvent += OnSaleButtonClicked;
        this.DailyRewardButton.OnDailyRewardButtonClickedEvent += OnDailyRewardButtonClicked;

        PopupController<FishBowlRewardPopupController>.Instance.OnFishBowlRewardPopupCloseEvent += UpdateFBSaleButton;

        // Both slot arrays are sized by the number of placeholders, so adding a placeholder in the
        // scene adds a slot without code changes.
        this.fishBlowSlotViews = new FishBowlSlotView[FishBowlSlotViewPlaceholders.Count()];
        this.fishBlowSlotControllers = new FishBowlSlotController[FishBowlSlotViewPlaceholders.Count()];

        for (int index = 0; index < FishBowlSlotViewPlaceholders.Count(); index++)
        {
            this.fishBlowSlotViews[index] =
                FishBowlSlotViewPlaceholders[index].InstantiatePrefabInChildren(FishBowlSlotViewPrefab);
            // The service receives the slot index with the view, so controller i is bound to the
            // view created under placeholder i.
            this.fishBlowSlotControllers[index] = Singleton<FishBowlService>.Instance.CreateFishBowlSlotController(index, this.fishBlowSlotViews[index]);
        }

        this.FacebookButton.OnFacebookButtonClickedEvent += OnClickFbChest;

        // Captured before any play so that GiftBoxAnimation can put the box back at this spot when
        // stopping.
        this.giftBoxStartPosition = this.giftBoxAnimation.transform.localPosition;
    }

    private void OnRequestCollectionInfoPopup()
    {
        if (OnRequestCollectionInfoPopupEvent != null)
        {
            OnRequestCollectionInfoPopupEvent();
        }
    }

    private void Start()
    {
        // PlayFishSound checks the game state and the one-time flag itself, so this handler can
        // fire many times.
        Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += PlayFishSound;
    }

    /// <summary>
    /// The Buy Now button raises OnRequestBuySkinEvent, passing the skin last
    /// chosen in the grid or reset in SetFish.
    /// </summary>
    private void OnRequestBuySkin()
    {
        if (this.OnRequestBuySkinEvent != null)
        {
            this.OnRequestBuySkinEvent(this.selectedSkinId);
        }
    }

    /// <summary>
    /// An owned skin is equipped through OnRequestEquipSkinEvent without changing the preview. An
    /// unowned skin is previewed on the icon and remembered for Buy Now, and its cost is shown
    /// before the Buy Now group appears.
    /// </summary>
    private void OnSelectSkin(sbyte skinId)
    {
        var skinInfo = fishSet.GetFishSkinInfo(skinId);
        if (skinInfo.Owned)
        {
            if (this.OnRequestEquipSkinEvent != null)
            {
                this.OnRequestEquipSkinEvent(skinId);
            }
        }
        else
        {
            this.selectedSkinId = skinId;
            this.fishIcon.SetFish(fishSet.FishType, 0, skinId);
            // The cost is followed by a TextMeshPro inline sprite tag, and the text turns red when
            // the player lacks enough premium currency to pay it.
            this.skinBuyNowCostText.text = string.Format("{0}<sprite=1>", fishSet.GetFishSkinInfo(skinId).Cost);
            this.skinBuyNowCostText.color = Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(fishSet.GetFishSkinInfo(skinId).Cost) ? Color.white : Color.red;
            SetCanvasGroupActive(skinBuyNowButtonView, true);
        }
    }

    private void PlayFishSound()
    {
        // If loading finishes outside the LOBBY state, nothing is queued and the flag stays false,
        // so a later loading event can still play the sound.
        if (!isFishSoundPlayed && Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY)
        {
            // The sound and eat animation are queued on the task manager with a delay of 500
            // rather than played at once.
            MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.AddTask(PlayAnimationWithDelay,
                500);
            isFishSoundPlayed = true;
        }
    }

    private void PlayAnimationWithDelay()
    {
        MonoSingleton<AudioService>.Instance.PlaySoundFxForEating(FoodType.Fish, this.fishType);
        this.fishIcon.PlayEatAnimation();
    }

    private void OnFishClicked()
    {
        if (this.OnFishButtonClickedEvent != null)
        {
            this.OnFishButtonClickedEvent();
        }
    }

    private void OnClickFbChest()
    {
        if (OnClickedConnectToFb != null)
        {
            OnClickedConnectToFb(true);
        }
    }

    private void OnFreeShellClicked()
    {
        if (this.OnGetFreeShellEvent != null)
        {
            this.OnGetFreeShellEvent();
        }
    }

    private void OnPlayButtonClicked()
    {
        // The click is dropped while any fish bowl slot is still animating. With no slots at all,
        // All returns true and the event is raised.
        if (this.fishBlowSlotControllers.All(slot => !slot.IsFishBowlSlotPlayingAnimation)) {
            if (this.OnPlayButtonClickedEvent != null)
            {
                this.OnPlayButtonClickedEvent();
            }
        }
    }

    private void OnSaleButtonClicked()
    {
        if (this.OnSaleClickedEvent != null)
        {
            this.OnSaleClickedEvent();
        }
    }

    private void OnQuestButtonClicked()
    {
        if (this.OnQuestClickedEvent != null)
        {
            this.OnQuestClickedEvent();
        }
    }

    private void OnDailyRewardButtonClicked()
    {
        if (this.OnDailyRewardClickedEvent != null)
        {
            this.OnDailyRewardClickedEvent();
        }
    }

    /// <summary>
    /// Also runs when the fish bowl reward popup closes. With gamesPlayed 3 the sale button hides
    /// and the Facebook button shows unless already connected. With gamesPlayed 4 and a ready
    /// starter pack the sale button shows and the Facebook button hides. The two are never active
    /// together, and both hide when the player is connected and the sale condition fails.
    /// </summary>
    private void UpdateFBSaleButton()
    {
        FacebookButton.gameObject.SetActive(
            (GameDataContainer.PlayerData.PlayerStats.gamesPlayed < 4 ||
            !Singleton<EatMe.Tapjoy.TapjoyService>.Instance.IsStarterPackReady()) &&
            !MonoSingleton<LoginService>.Instance.ConnectedToFacebook);

        SaleButton.gameObject.SetActive((GameDataContainer.PlayerData.PlayerStats.gamesPlayed >= 4 &&
            Singleton<EatMe.Tapjoy.TapjoyService>.Instance.IsStarterPackReady()));
    }

    public void SetFish(FishSet fishSet)
    {
        // Recomputes the level ratio from the raw values next to CurrentExpRatioInLevel. Because
        // this is float division, a zero cost logs infinity or NaN instead of throwing.
        BranoVex.Util.Debug.LogFormat("LOBBY SET FISH | {0} / {1} = {2} | \n TotalExp:{3} , TotalExpToNextLevelCost:{4} , {5}", fishSet.CurrentExpInLevel, fishSet.ExpCostInLevel, ((float)fishSet.CurrentExpInLevel / (float)fishSet.ExpCostInLevel), fishSet.TotalExp, fishSet.TotalExpToNextLevelCost, fishSet.CurrentExpRatioInLevel);
        this.fishSet = fishSet;

        // The icon and selected skin go back to the active skin, dropping any unbought preview
        // from OnSelectSkin, and the Buy Now group is hidden.
        this.fishIcon.SetFish(fishSet.FishType, 0, fishSet.ActiveSkinId);
        this.fishExpFillAmount.fillAmount = fishSet.CurrentExpRatioInLevel;
        this.fishLevelText.text = fishSet.Level.ToString();
        
        selectedSkinId = fishSet.ActiveSkinId;
        this.skinGridView.UpdateFishSkins(fishSet.AvailableSkins.ToArray(), fishSet.ActiveSkinId, 0);
        SetCanvasGroupActive(skinBuyNowButtonView, false);
    }

    /// <summary>
    /// Each showing replays the slot fly animations and refreshes the quest, daily reward and
    /// Facebook or sale buttons from games played. It also applies the cached fish and collection
    /// event again, which reloads the icons unloaded when the page was last hidden.
    /// </summary>
    public void ShowPage(bool flag)
    {

        if (flag)
        {
            foreach(var slot in this.fishBlowSlotViews)
            {
                slot.PlayFlyAnimation();
            }


            QuestButton.UpdateButtonEnable(GameDataContainer.PlayerData.PlayerStats.gamesPlayed);
            DailyRewardButton.UpdateButtonEnable(GameDataContainer.PlayerData.PlayerStats.gamesPlayed);
            UpdateFBSaleButton();

            // Null until SetFish is first called, so showing the page before any fish is set
            // leaves the fish display untouched.
            if (fishSet != null)
            {
                SetFish(fishSet);
            }

            if (this.collectionEventPacket != null) {
                SetCollectionEvent(this.collectionEventPacket);
            }
        }
        else
        {
            collectionEventDialog.UnloadFishIcon();
            this.fishIcon.UnloadFishIcon();
        }

        // The normal play button follows page visibility. The double coin day button is set only
        // through SetDoubleCoinDayState.
        NormalPlayButton.SetActive(flag);
    }

    public void SetDoubleCoinDayState(bool isOn)
    {
        DoubleCoinDayPlayButton.SetActive(isOn);
    }

    public void SetFishSkin(sbyte FishId, sbyte skinId)
    {
        fishIcon.SetFish((FishType)FishId, 0, skinId);
    }

    public void UpdateQuestButton(bool isEmpty, bool HasNewQuest, bool HasQuestsToClaim)
    {
        QuestButton.UpdateQuestButton(isEmpty, HasNewQuest, HasQuestsToClaim);
    }

    /// <summary>
    /// Slot states go to the first slot controller holding the tutorial fish bowl, and return null
    /// when no slot holds one. Intro states point at the whole page, START_BATTLE at the play
    /// button and the fish states at the fish button. Quest states are handed to QuestButton, and
    /// any other state gives null.
    /// </summary>
    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        switch (state)
        {
            case LobbyTutorialState.TAP_FORCE_OPEN:
            case LobbyTutorialState.TAP_OPEN:
            case LobbyTutorialState.TAP_FISH_BOWL_SLOT:
                FishBowlSlotController ctrlWitTutorialFishBowl = this.fishBlowSlotControllers.FirstOrDefault(s => s.HasTutorialFishBowlInSlot);
                if(ctrlWitTutorialFishBowl != null) {
                    return ctrlWitTutorialFishBowl.GetLobbyTutorialAction(state);
                }
                break;
            case LobbyTutorialState.LOBBY_WELCOME:
            case LobbyTutorialState.ONE_MORE_GAME:
            case LobbyTutorialState.HAPPY_HUNTING:
                return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, playBubbleData, state, null, transform);
            case LobbyTutorialState.START_BATTLE:
                return new LobbyTutorialAction(LobbyTutorialActionType.CALLOUT, playBubbleData, state, playButton);
            case LobbyTutorialState.TAP_FISH_COLLECTION:
            case LobbyTutorialState.TAP_TO_CHANGE_FISH:
                return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, fishBubbleData, state, fishParentButton);
            case LobbyTutorialState.TAP_QUEST_CLIAM_REWARD:
            case LobbyTutorialState.TAP_QUEST_TO_COLLECT:
            case LobbyTutorialState.TAP_QUEST_TO_LEARN:
                return QuestButton.GetLobbyTutorialAction(state);
        }
        return null;
    }

    /// <summary>
    /// One count drives the unlock state of both the free shell and Facebook buttons.
    /// </summary>
    public void UpdateUnlockStatusForButton(int currentCount)
    {
        FreeShellButton.UpdateButtonEnable(currentCount);
        FacebookButton.UpdateButtonEnable(currentCount);
    }

    public void UpdateFacebookButton(bool isFBConnected)
    {
        FacebookButton.UpdateFacebookButton(isFBConnected);
    }

    public void OnReadyToProgress()
    {
        ProgressBarGroup.SetActive(true);
    }

    public void SetTapToSwichFishVisible(bool flag)
    {
        tabToSelectText.enabled = false;
    }

    /// <summary>
    /// Starting is ignored while the animation already plays. Stopping restores scale one and the
    /// position captured in Awake, and is skipped when nothing plays.
    /// </summary>
    public void GiftBoxAnimation(bool play)
    {
        if (play)
        {
            if (!this.giftBoxAnimation.isPlaying)
            {
                this.giftBoxAnimation.Play();
            }
        }
        else if (this.giftBoxAnimation.isPlaying)
        {
            this.giftBoxAnimation.gameObject.transform.localScale = Vector3.one;
            this.giftBoxAnimation.gameObject.transform.localPosition = this.giftBoxStartPosition;
            this.giftBoxAnimation.Stop();
        }
    }

    /// <summary>
    /// Visibility is recomputed on every tick from the cached packet, so the dialog appears once
    /// IsEventStarted turns true and hides when there is no packet. The timer text is updated
    /// either way.
    /// </summary>
    public void UpdateCollectionEventTimer(int timeLeftInSec)
    {
        this.collectionEventDialog.SetActive(this.collectionEventPacket != null && this.collectionEventPacket.IsEventStarted);

        this.collectionEventDialog.UpdateTimer(timeLeftInSec);
    }

    /// <summary>
    /// The packet is stored even when null, which hides the dialog and stops ShowPage from applying
    /// an earlier event again. Data is pushed to the dialog only for a non-null packet.
    /// </summary>
    public void SetCollectionEvent(SM_EVENT_INFO packet)
    {
        this.collectionEventPacket = packet;
        this.collectionEventDialog.SetActive(packet != null && packet.IsEventStarted);
        if (packet != null)
        {
            this.collectionEventDialog.SetData(packet);
        }
    }
}

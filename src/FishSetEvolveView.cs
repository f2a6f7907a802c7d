/*
 * A single cell in the evolution grid. SetFishData stores the stage and updates the icon tint, the
 * star count needed to unlock, the lock overlays, the rank stars and the rarity background. A
 * button click raises the stored evolution id. Until SetFishData is called, that id is -1.
 */
using System;
using EatMe.Character;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

public class FishSetEvolveView : BasicView, IGetLobbyTutorialAction
{
    public FishIcon fishIcon;
    public Button fishButton;
    public Image selectedImage;
    public CanvasGroup lockedMask;
    public TMPro.TextMeshProUGUI unlockStarText;
    public Text toUnlockText;

    public BubbleMsgViewData bubblePointData;

    public CanvasGroup rankStarsView;
    public Sprite activeStarSprite;
    public Sprite deactiveStarSprite;
    public Image[] starImages;

    // Lock on galaxy section
    public CanvasGroup starToUnlockView;
    public Text openFishBowlToUnlockText;

    // SPACE RARITY
    public Image starRarityBG;
    public Sprite[] starRarityBGSprites;

	EvolutionDataPacket evolutionInfo;

    /// <summary>
    /// Gives -1 when no evolution data has been set.
    /// </summary>
    public SByte evolution { get { return evolutionInfo != null ? evolutionInfo.EvoId : (SByte)(-1); } }

    public event Action<SByte> OnEvloveFishIconClickedEvent;

    private void Awake()
    {
        fishButton.onClick.AddListener(OnEvloveFishIconClicked);
        toUnlockText.text = GetLocalization("TO_UNLOCK");
        openFishBowlToUnlockText.text = GetLocalization("OPEN_FISHBOWL_TO_UNLOCK");
        SetSelected(false);
    }

    protected void OnEvloveFishIconClicked()
    {
        if (OnEvloveFishIconClickedEvent != null)
        {
            this.OnEvloveFishIconClickedEvent(this.evolution);
        }
    }

    public void SetFishData(EvolutionDataPacket evolutionInfo, int activeSkinId = 0)
	{
        this.evolutionInfo = evolutionInfo;
        this.fishIcon.SetFish(evolutionInfo.FishType, evolutionInfo.EvoId, activeSkinId);
        // IsBlackNeeded takes priority and makes the icon black. Otherwise the icon is white when
        // unlocked and gray when locked.
        this.fishIcon.SetColor(this.evolutionInfo.IsBlackNeeded ? Color.black : this.evolutionInfo.IsUnlocked ? Color.white : Color.gray);
        // Unlock threshold is evolution × 5 + 1: stage 0 shows 1, stage 2 shows 11.
        this.unlockStarText.text = (this.evolution * 5 + 1).ToString();
        SetCanvasGroupActive(this.lockedMask, !evolutionInfo.IsUnlocked);
        SetCanvasGroupActive(this.rankStarsView, evolutionInfo.IsUnlocked);
        // Locked stages above 0 show the star requirement, while a locked stage 0 shows the
        // open-fishbowl text instead.
        SetCanvasGroupActive(this.starToUnlockView, !this.evolutionInfo.IsUnlocked && this.evolution > 0);
        this.openFishBowlToUnlockText.enabled = !this.evolutionInfo.IsUnlocked && this.evolution == 0;

        // Rarity is cast to an index into the sprite array, so every rarity value needs a matching
        // sprite.
        this.starRarityBG.sprite = this.starRarityBGSprites[(int)this.evolutionInfo.Rarity];
        for (int i = 0; i < this.starImages.Length; i++)
        {
            // Example with Star 2, MaxStar 3 and five images: images 0–1 are active, image 2 is
            // inactive but visible, and images 3–4 are hidden.
            this.starImages[i].sprite = i < this.evolutionInfo.Star ? this.activeStarSprite : this.deactiveStarSprite;
            this.starImages[i].gameObject.SetActive(i < this.evolutionInfo.MaxStar);
        }
	}

    public override void SetActive(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void SetSelected(bool selected)
    {
        this.selectedImage.enabled = selected;
    }

    // ------- IGetLobbyTurorialAction -------

    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        return null;
    }

    public void ShowLobby(bool flag)
    {
        // Hiding unloads the icon. Showing does nothing here, so the icon is not reloaded by this
        // method.
        if (!flag)
        {
            this.fishIcon.UnloadFishIcon();
        }
    }

}

/*
 * Animates fish-card rewards into a fan of card slots. One preview image shows the next card. When
 * a card is won, the preview flies and rotates via iTween to the slot for that rarity; when the
 * flight ends, the slot card is revealed and the preview either reloads with the pending card or
 * hides. fishCardsList records every rarity already shown or won, currentFishCardType is the card
 * in the preview, and flyingFishCardType is the card in flight; COMMON_FISH stands for none in
 * both. RemoveCardsFan clears all of this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Lobby.Challenge
{
  public class FishCardsView : MonoBehaviour
  {
    [Header( "UI References" )]
    [SerializeField] private Image fishCardImage;
    [SerializeField] private Text fishCardText;
    [SerializeField] private RectTransform fishCardImageRectTransform;
    [SerializeField] private Vector2 startFishCardImagePosition;
    [SerializeField] private List<FishCard> fishCards = new List<FishCard>(5);
    private ChallengeInfoView challengeInfoView;
    private const float CARDS_MOVE_SPEED = 0.5f;
    private const float CARDS_ROTATION_SPEED = 0.25f;
    /// <summary>
    /// Set when the won card is the one already in the preview, so the preview hides after its
    /// flight instead of reloading.
    /// </summary>
    private bool isLastCard;
    private FishBowlRewardType flyingFishCardType = FishBowlRewardType.COMMON_FISH;
    private FishBowlRewardType currentFishCardType = FishBowlRewardType.COMMON_FISH;
    private readonly List<FishBowlRewardType> fishCardsList = new List<FishBowlRewardType>(5);

    public void Initialize(ChallengeInfoView challegeInfoView)
    {
      challengeInfoView = challegeInfoView;
    }

    /// <summary>
    /// A rarity that is already recorded starts a flight only when it is the card in the preview,
    /// as after ShowNextFishReward, and it then flies as the last card. A new rarity first sends
    /// any card in the preview flying, then becomes the preview card.
    /// </summary>
    public void AddFishCardReward(FishBowlRewardType cardType)
    {
        if (fishCardsList.Contains(cardType))
        {
            if (cardType == currentFishCardType)
            {
                isLastCard = true;
                AnimateFlyingCard(currentFishCardType);
                currentFishCardType = FishBowlRewardType.COMMON_FISH;
            }
        }
        else
        {
            if (currentFishCardType != FishBowlRewardType.COMMON_FISH)
            {
                AnimateFlyingCard(currentFishCardType);
            }

            fishCardsList.Add(cardType);

            // The new card is shown at once only when nothing is in flight; if a card has just
            // started flying, MoveFishCardImageCompletedRoutine loads this card into the preview
            // after the flight ends.
            if (flyingFishCardType == FishBowlRewardType.COMMON_FISH)
            {
                FishCard fishCard = fishCards.FirstOrDefault(t => t.Rarity == cardType);
                if (fishCard != null && fishCardImage != null)
                {
                    fishCardText.text = fishCard.Name;
                    fishCardText.color = fishCard.CardNameColor;
                    fishCardText.gameObject.SetActive(true);
                    fishCardImage.sprite = fishCard.FishCardSprite;
                    fishCardImage.transform.SetSiblingIndex(fishCard.CardGameObject.transform.GetSiblingIndex());
                    fishCardImage.gameObject.SetActive(true);
                }
            }

            isLastCard = false;
            currentFishCardType = cardType;
        }
    }

    /// <summary>
    /// Reveals the slot of each card with this rarity without animation, and records the rarity
    /// once per matching card.
    /// </summary>
    public void ShowFishCardReward(FishBowlRewardType cardType)
    {
      foreach ( FishCard fishCard in fishCards )
      {
        if ( fishCard.Rarity != cardType )
        {
          continue;
        }

        fishCard.CardGameObject.SetActive( true );
        fishCardsList.Add( cardType );
      }
    }

    /// <summary>
    /// Loads a rarity that is not yet recorded into the preview at its start pose and records it. A
    /// later AddFishCardReward for the same rarity then takes the already-recorded branch and flies
    /// it as the last card.
    /// </summary>
    public void ShowNextFishReward(FishBowlRewardType cardType)
    {
        fishCardImageRectTransform.transform.eulerAngles = Vector3.zero;
        if (!fishCardsList.Contains(cardType))
        {
            FishCard fishCard = fishCards.FirstOrDefault(t => t.Rarity == cardType);

            if (fishCard != null && fishCardImage != null)
            {
                fishCardText.text = fishCard.Name;
                fishCardText.color = fishCard.CardNameColor;
                fishCardText.gameObject.SetActive(true);
                fishCardImage.sprite = fishCard.FishCardSprite;
                fishCardImage.transform.SetSiblingIndex(fishCard.CardGameObject.transform.GetSiblingIndex());
                fishCardImage.gameObject.SetActive(true);
                fishCardImageRectTransform.transform.eulerAngles = Vector3.zero;
                fishCardImageRectTransform.anchoredPosition = startFishCardImagePosition;
            }

            fishCardsList.Add(cardType);
            currentFishCardType = cardType;
            flyingFishCardType = FishBowlRewardType.COMMON_FISH;
        }
    }

    public void HideNextCardsReward()
    {
        fishCardImage.gameObject.SetActive(false);
        fishCardText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the view: clears the record, hides every slot card and the preview, stops any tween
    /// on the preview, and returns both card types to COMMON_FISH.
    /// </summary>
    public void RemoveCardsFan()
    {
      fishCardsList.Clear();

      foreach ( FishCard fishCard in fishCards )
      {
        fishCard.CardGameObject.SetActive( false );
      }

      if ( fishCardImage != null )
      {
        fishCardImageRectTransform.transform.eulerAngles = Vector3.zero;
        fishCardImageRectTransform.anchoredPosition = startFishCardImagePosition;
        fishCardImage.gameObject.SetActive( false );
        fishCardText.gameObject.SetActive( false );
        iTween.Stop( fishCardImage.gameObject );
      }

      isLastCard = false;
      flyingFishCardType = FishBowlRewardType.COMMON_FISH;
      currentFishCardType = FishBowlRewardType.COMMON_FISH;
      HideNextCardsReward();
    }

    /// <summary>
    /// If no card in fishCards has this rarity, nothing moves and flyingFishCardType keeps its old
    /// value.
    /// </summary>
    private void AnimateFlyingCard(FishBowlRewardType currentRewardType)
    {
        fishCardText.gameObject.SetActive(false);
        foreach (FishCard fishCard in fishCards)
        {
            if (fishCard.Rarity != currentRewardType)
            {
                continue;
            }

            flyingFishCardType = currentRewardType;
            // iTween calls MoveFishCardImage each frame and MoveFishCardImageCompleted at the end,
            // both by name on this object, so renaming those methods breaks the flight.
            iTween.ValueTo(fishCardImage.gameObject, iTween.Hash("from", fishCardImageRectTransform.anchoredPosition, 
                                                                "to", fishCard.CardGameObject.GetComponent<RectTransform>().anchoredPosition,
                                                                "time", CARDS_MOVE_SPEED, "oncomplete", "MoveFishCardImageCompleted", "oncompletetarget", gameObject,
                                                                "onupdatetarget", gameObject, "onupdate", "MoveFishCardImage"));

            // Rotation is tweened only toward a tilted slot. With a slot at 15 degrees, a common
            // card turns from 0 to 15, while an epic or legendary card starts at 360 and sweeps
            // back to 15.
            if (Math.Abs(fishCard.CardGameObject.GetComponent<RectTransform>().transform.eulerAngles.z) > 0)
            {
                iTween.ValueTo(fishCardImage.gameObject, iTween.Hash("from", currentRewardType.GetRarity() == Rarity.EPIC || currentRewardType.GetRarity() == Rarity.LEGENDARY ? 360 : 0, "to", Mathf.Abs(
                    fishCard.CardGameObject.GetComponent<RectTransform>().transform.eulerAngles.z), "time", CARDS_ROTATION_SPEED,
                    "onupdatetarget", gameObject, "onupdate", "RotateFishCardImage"));
            }
        }
    }

    private void MoveFishCardImage(Vector2 position)
    {
        fishCardImageRectTransform.anchoredPosition = position;
    }

    private void RotateFishCardImage(float rotationAxisZ)
    {
        fishCardImageRectTransform.transform.eulerAngles = new Vector3(0, 0, rotationAxisZ);
    }

    private void MoveFishCardImageCompleted()
    {
        StartCoroutine(MoveFishCardImageCompletedRoutine());
    }

    /// <summary>
    /// Waits 0.1 seconds after the flight, then returns the preview to its start pose before
    /// deciding what it shows next.
    /// </summary>
    private IEnumerator MoveFishCardImageCompletedRoutine()
    {
        yield return new WaitForSeconds(0.1f);
        fishCardImageRectTransform.transform.eulerAngles = Vector3.zero;
        fishCardImageRectTransform.anchoredPosition = startFishCardImagePosition;

        if (isLastCard == false)
        {
            FishCard fishCard = fishCards.FirstOrDefault(t => t.Rarity == currentFishCardType);
            if (fishCard != null && fishCardImage != null)
            {
                fishCardImage.sprite = fishCard.FishCardSprite;
                fishCardImage.transform.SetSiblingIndex(fishCard.CardGameObject.transform.GetSiblingIndex());
                fishCardText.text = fishCard.Name;
                fishCardText.color = fishCard.CardNameColor;
                fishCardText.gameObject.SetActive(true);
            }

            // If any upcoming reward from challengeInfoView is not yet recorded, the preview and
            // its text are hidden again.
            foreach (FishBowlRewardType currentRewardType in challengeInfoView.GetNextFishCardReward)
            {
                if (fishCardsList.Contains(currentRewardType))
                {
                    continue;
                }

                if (fishCardImage != null)
                {
                    fishCardText.gameObject.SetActive(false);
                    fishCardImage.gameObject.SetActive(false);
                    fishCardImageRectTransform.transform.eulerAngles = Vector3.zero;
                }
            }
        }
        else
        {
            fishCardText.gameObject.SetActive(false);
            fishCardImage.gameObject.SetActive(false);
        }

        // Reveals the slot card that has just finished flying, then marks nothing as in flight.
        foreach (FishCard fishCard in fishCards)
        {
            if (fishCard.Rarity == flyingFishCardType)
            {
                fishCard.CardGameObject.SetActive(true);
            }
        }

        flyingFishCardType = FishBowlRewardType.COMMON_FISH;
    }
  }
}

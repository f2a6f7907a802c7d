/*
 * Lobby fish icon cell. Both the icon button and the green button raise the same two events: one
 * plain, and one carrying the cell's sibling index so a parent list can tell which cell was
 * tapped. Setters fill the fish image, name and green button. The cell offers a tutorial callout
 * only for the customize step, and it unloads its icon when the lobby is hidden.
 */
using System;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Character;

namespace EatMe.FishCollection
{
    public class FishIconView : MonoBehaviour, IGetLobbyTutorialAction
    {
        public event Action OnButtonClickedEvent;
        public event Action<int> OnButtonClickedWithIndexEvent;

        public FishIcon fishIcon;
        public Image Background;
        public Image Ring;
        public Button FishIconButton;
        public Button GreenButton;
        public Text GreenButtonText;
        public Text FishNameText;
        public BubbleMsgViewData bubbleData;

        FishType currentFishType;
        string FishName;

        void Awake()
        {
            GreenButton.onClick.AddListener(OnButtonClicked);
            FishIconButton.onClick.AddListener(OnButtonClicked);
        }

        void OnButtonClicked()
        {
            if ((OnButtonClickedEvent) != null)
            {
                OnButtonClickedEvent();
            }
            if ((OnButtonClickedWithIndexEvent) != null)
            {
                // The index is the transform's position among its siblings, so reordering children
                // changes the index a cell reports.
                OnButtonClickedWithIndexEvent(transform.GetSiblingIndex());
            }
        }

        public void SetFishIcon(FishType fishType, sbyte evolutionId, sbyte skinId, string fishName)
        {
            // The name is kept in FishName, while the label shows the argument directly.
            FishName = fishName;
            fishIcon.SetFish(fishType, evolutionId, skinId);
            FishNameText.text = fishName;
        }

        public void SetButtonVisible(bool visible)
        {
            GreenButton.gameObject.SetActive(visible);
        }

        public void SetButtonInteractable(bool interactable)
        {
            GreenButton.interactable = interactable;
        }

        public void SetButtonText(string text)
        {
            GreenButtonText.text = text;
        }

        #region IGetLobbyTutorialAction

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // Only TAP_CUSTOMIZE gets a callout on the icon button; every other state returns
            // null.
            if (state == LobbyTutorialState.TAP_CUSTOMIZE)
            {
                return new LobbyTutorialAction(LobbyTutorialActionType.CALLOUT, bubbleData, state, FishIconButton, transform);
            }
            return null;
        }
        #endregion

        public void ShowLobby(bool flag)
        {
            // Only hiding unloads the icon; showing does not load it back here.
            if (!flag)
            {
                fishIcon.UnloadFishIcon();
            }
        }
    }
}

/*
 * Skin choice cell. A tap raises OnSelectSkinEvent with the skin id last set, and a negative id
 * shows the localized "coming soon" text with the button disabled. Hiding the lobby unloads the
 * icon.
 */
using System;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Character;

namespace EatMe.FishCollection
{
    public class FishSkinIconView : BasicView, IGetLobbyTutorialAction
    {
        public event Action<sbyte> OnSelectSkinEvent;

        public FishIcon fishIcon;

        public Image ringImage;

        public Button button;

        public Text comingSoonText;

        public BubbleMsgViewData bubbleData;

        sbyte fishSkinId;

        void Awake()
        {
            button.onClick.AddListener( OnSkinClicked );
            comingSoonText.text = GetLocalization( "coming_soon" );
        }

        void OnSkinClicked()
        {
            if (OnSelectSkinEvent != null)
            {
                OnSelectSkinEvent(fishSkinId);
            }
        }

        public void SetFishSkinIcon(FishType fishType, sbyte evolutionId, sbyte skinId)
        {
            fishSkinId = skinId;
            fishIcon.SetFish(fishType, evolutionId, skinId);

            // Negative ids mark entries that cannot be picked. For example, -1 shows the text and
            // disables the button, while 0 hides the text and allows the tap.
            comingSoonText.enabled = (skinId < 0);
            button.interactable = (skinId >= 0);
        }

        public void SetRingEnable(bool flag)
        {
            ringImage.enabled = flag;
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // Always a TOOLTIP with no target button or transform, whatever the state.
            return new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, state, null, null);
        }

        public void ShowLobby(bool flag)
        {
            if (!flag)
            {
                fishIcon.UnloadFishIcon();
            }
        }
    }
}

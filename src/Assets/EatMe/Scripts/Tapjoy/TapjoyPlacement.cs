/*
 * Requests and shows two Tapjoy placements, one for rewards and one for announcements, and turns
 * reward callbacks into a server packet. Awake creates both placements, subscribes handlers to the
 * type-level placement events and adds an internal listener to ShowAvailablePlacements. The first
 * time OnShowAvailablePlacements raises that event, the listener clears availablePlacements and
 * starts a coroutine that waits one second and then requests content for both placements. Later
 * raises do nothing. When content arrives and is available it is shown, and a reward request for
 * coins sends the quantity to the server.
 */
using EatMe.Scripts.Util;
using Calleza.Packets;
using BranoVex.Network;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.EatMe.Scripts.Tapjoy
{
    public class TapjoyPlacement : MonoSingleton<TapjoyPlacement>
    {
        event Action showAvailablePlacements;

        public event Action ShowAvailablePlacements
        {
			add
			{
                showAvailablePlacements += value;
			}
			remove
			{
                showAvailablePlacements -= value;
			}
		}
        TapjoyUnity.TJPlacement rewardPlacement;
        TapjoyUnity.TJPlacement announcementPlacement;

        private const string REWARD_ITEM_ID = "Coins";
        private const string PLACEMENT_REWARD = "Reward";
        private const string PLACEMENT_ANNOUNCEMENTS = "Announcements";

        /// <summary>
        /// Starts true and is only ever set to false, so the delayed request runs at most once per
        /// instance.
        /// </summary>
        private bool availablePlacements = true;

        protected override void Awake()
        {
            rewardPlacement = TapjoyUnity.TJPlacement.CreatePlacement(PLACEMENT_REWARD);
            announcementPlacement = TapjoyUnity.TJPlacement.CreatePlacement(PLACEMENT_ANNOUNCEMENTS);

            // These events are subscribed through the type rather than through a placement
            // instance, so each handler gets callbacks for whichever placement raised them and has
            // to check the placement itself.
            TapjoyUnity.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
            TapjoyUnity.TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
            TapjoyUnity.TJPlacement.OnContentReady += HandlePlacementContentReady;
            TapjoyUnity.TJPlacement.OnContentShow += HandlePlacementContentShow;
            TapjoyUnity.TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
            TapjoyUnity.TJPlacement.OnRewardRequest += HandleOnRewardRequest;

            ShowAvailablePlacements += () =>
            {
                if (availablePlacements)
                {
                    availablePlacements = false;
                    StartCoroutine(ShowAvailablePlacementsWithDelay());
                }
            };
        }

        /// <summary>
        /// The listener added in Awake stays attached, because outside code cannot remove that
        /// lambda, so the first call here starts the delayed request.
        /// </summary>
        public void OnShowAvailablePlacements()
        {
            if (showAvailablePlacements != null)
            {
                showAvailablePlacements();
            }
        }

        void RequestPlacements()
        {
            announcementPlacement.RequestContent();
            rewardPlacement.RequestContent();
        }

        void HandlePlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
        {
        }

        void HandlePlacementRequestFailure(TapjoyUnity.TJPlacement placement,
                                           string error)
        {
        }

        void HandlePlacementContentReady(TapjoyUnity.TJPlacement placement)
        {
            // Content that is not available is ignored, and only the two placements created in
            // Awake are shown.
            if (!placement.IsContentAvailable())
            {
                return;
            }
            if (placement.GetName() == PLACEMENT_REWARD || placement.GetName() == PLACEMENT_ANNOUNCEMENTS)
            {
                placement.ShowContent();
            }
          
        }

        void HandlePlacementContentShow(TapjoyUnity.TJPlacement placement)
        {
        }

        void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
        {
        }
    
        void HandleOnRewardRequest(TapjoyUnity.TJPlacement placement,
                                   TapjoyUnity.TJActionRequest request,
                                   string itemId,
                                   int quantity)
        {
            // Requests from any other placement return here without calling Completed.
            if (placement.GetName() != PLACEMENT_REWARD) return;

            // Reward user based on quantity of virtual item. itemId
            // indicates which virtual item.
            if (itemId == REWARD_ITEM_ID)
            {
                BranoVex.Network.Server.INSTANCE.SendPacket(new CM_TAPJOY_GIVEAWAY()
                {
                    count = quantity,
                });
            }

            // Completed runs for every reward-placement request, whether or not the item matched
            // and a packet was sent.
            request.Completed();
        }

        IEnumerator ShowAvailablePlacementsWithDelay()
        {
            yield return new WaitForSeconds(1.0f);
            RequestPlacements();
        }
    }
}

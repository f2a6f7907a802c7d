/*
 * Keeps the client-side copy of the player's fish collection, which is filled and changed by
 * server packets reaching the [PacketListener] handlers registered in OnInitialized. Each fish is
 * a FishSet stored twice: in a dictionary keyed by fishId for lookups, and in a list kept in
 * arrival order for index-based access. Handlers update the matching FishSet and then raise events
 * so views can refresh. Public methods such as SelectFish, SelectSkin and RequestFeedFood send
 * client packets, and the server's replies drive the final state. Bought skins can arrive before
 * the collection is complete, so they are held and applied once the last collection part is in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Character;
using EatMe.Popup;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Shop;
using EatMe.Social;
using EatMe.UI.Announcements;
using Calleza.Packets;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace EatMe.FishCollection
{
    public class FishCollectionService : Singleton<FishCollectionService>
    {
        /// <summary>
        /// Set only through UpdateSelectedFish, so it stays null until the first selection arrives
        /// from the server or is made locally; code that reads FishId from it must run after that.
        /// </summary>
        public FishSet SelectedFishSet { get; private set; }

        public event Action<sbyte, sbyte> OnSelectedFishEvent;

        /// <summary>
        /// Raised with a fishId and skinId whenever the shown skin may change, including after
        /// every UpdateSelectedFish call.
        /// </summary>
        public event Action<sbyte, sbyte> OnSelectedSkinEvent;

        public event Action<FishSet> OnReceivedCollectableFish;

        /// <summary>
        /// Carries the collected and total evolution counts, recomputed from all fish sets each
        /// time the event is raised.
        /// </summary>
        public event Action<int, int> OnCollectedEvolutionCountUpdateEvent;

        public event Action OnReceivedFishCollectionEvent;

        public event Action<SM_FEED_FISH_RESULT> OnReceivedFeedFishResultEvent;

        public event Action<FishSet> OnFishSetLeveledUp;

        /// <summary>
        /// Summed over every fish set on each read, so it is 0 before any collection packet has
        /// been processed.
        /// </summary>
        public int TotalEvolutions
        {
            get { return fishCollection.Values.Sum(fishSet => fishSet.TotalEvolutions); }
        }

        public int CollectedEvolutions
        {
            get
            {
                return fishCollection.Values.Sum(fishSet => fishSet.CollectedEvolutions);
            }
        }

        /// <summary>
        /// Counts only fish sets the player owns; the dictionary can also hold fish that are not
        /// owned.
        /// </summary>
        public int CollectedFishCount
        {
            get
            {
                return fishCollection.Values.Count(fishSet => fishSet.OwnsFish);
            }
        }

        /// <summary>
        /// The last SM_BOUGHT_SKINS packet, kept so that skins arriving before the collection is
        /// complete can be applied when the final part lands.
        /// </summary>
        private SM_BOUGHT_SKINS boughtSkins;

        /// <summary>
        /// Fish sets in creation order, which is the order GetCollectedFishByIndex exposes; the
        /// index passed to each FishSet matches its position here.
        /// </summary>
        private readonly List<FishSet> fishCollectionList = new List<FishSet>();

        private readonly Dictionary<sbyte, FishSet> fishCollection = new Dictionary<sbyte, FishSet>();

        /// <summary>
        /// Becomes true only when a collection packet with lastPart set has been processed; after
        /// that, further SM_FISH_COLLECTION packets are ignored.
        /// </summary>
        private bool isFishCollectionReceived;

        /// <summary>
        /// Localization keys that are looked up through LanguageManager when building the skin
        /// purchase popups.
        /// </summary>
        private const string BUY_SKIN_CONFIRMATION_TITLE = "BUY_SKIN_CONFIRMATION_TITLE";

        private const string BUY_SKIN_WITHOUT_OWN_FISH_QUESTION = "BUY_SKIN_WITHOUT_OWN_FISH_QUESTION";

        private const string BUY_SKIN_CONFIRMATION_QUESTION = "BUY_SKIN_CONFIRMATION_QUESTION";

        private const string YES = "Yes";

        private const string NO = "No";

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registers this instance's [PacketListener] methods with the network server; without
            // this, none of the handlers below receive packets.
            BranoVex.Network.Server.INSTANCE.RegisterPacketListeners(this);

            // Creates a scene object carrying a ForgotToUnlockFishEvoHelper component; the object
            // is not kept in a field.
            new GameObject("_ForgotToUnlockFishEvoHelper", new []{ typeof(ForgotToUnlockFishEvoHelper) });
        }

        private const string FISH_EVO_NOTIFICATION_TEMPLATE = "UNLOCK_EVO_{0}_{1}_NOTIFICATION";

        /// <summary>
        /// Builds a localization alias from the two ids; for example, fish 3 and evolution 2 give
        /// UNLOCK_EVO_3_2_NOTIFICATION.
        /// </summary>
        private string GetNotificationAlias(sbyte fishId, sbyte evoId)
        {
            return string.Format(FISH_EVO_NOTIFICATION_TEMPLATE, fishId, evoId);
        }

        [PacketListener]
        private void OnSelectFishResponse(SM_SELECTED_FISH selectedFishData)
        {
            Debug.LogFormat("New selected fish is now {0}", selectedFishData.fishId);
            // The selection is updated before the event is raised so that listeners read the new
            // SelectedFishSet and its active skin.
            UpdateSelectedFish(selectedFishData.fishId);
            if (OnSelectedFishEvent != null)
            {
                OnSelectedFishEvent.Invoke(SelectedFishSet.FishId, SelectedFishSet.ActiveSkinId);
            }
        }

        [PacketListener]
        private void OnReceivedFishCollection(SM_FISH_COLLECTION fishCollectionData)
        {
            // The collection can arrive in several packets; each part's fishes are added until a
            // part marked lastPart arrives.
            if (!isFishCollectionReceived)
            {
                Debug.Log("===>SM_FISH_COLLECTION :: ");
                for (int i = 0; i < fishCollectionData.fishes.Length; i++)
                {
                    // GetMaxFishCount returns the current dictionary size, so each new set gets
                    // its arrival index: the first fish gets 0, the second 1, and so on.
                    CreateCollectedFish(fishCollectionData.fishes[i], GetMaxFishCount());
                }

                isFishCollectionReceived = fishCollectionData.lastPart;
                if (fishCollectionData.lastPart)
                {
                    if (OnReceivedFishCollectionEvent != null)
                    {
                        OnReceivedFishCollectionEvent.Invoke();
                    }


                    if (OnCollectedEvolutionCountUpdateEvent != null)
                    {
                        OnCollectedEvolutionCountUpdateEvent.Invoke(CollectedEvolutions, TotalEvolutions);
                    }
                   
                    // Skins bought before the collection was complete were only stored by
                    // OnReceiveBoughtSkins and are applied here. A bought skin whose fishId is not
                    // in the collection throws KeyNotFoundException.
                    if (boughtSkins != null)
                    {
                        foreach (SM_BOUGHT_SKIN boughtSkin in boughtSkins.skins)
                        {
                            fishCollection[boughtSkin.fishId].PurchaseSkin(boughtSkin.skinId);
                        }
                    }
                }
            }
        }

        [PacketListener]
        private void OnReceiveFishFullUpdate(SM_FISH_INFO fullFishInfoUpdate)
        {
            Debug.LogFormat("OnReceiveFishFullUpdate | {0}", fullFishInfoUpdate.fishId);
            FishSet fishSet;
            // A full update for an unknown fish creates that fish, so this path can grow the
            // collection after the initial load.
            if (fishCollection.TryGetValue(fullFishInfoUpdate.fishId, out fishSet))
            {
                fishSet.ApplyFullUpdate(fullFishInfoUpdate);
            }
            else
            {
                CreateCollectedFish(fullFishInfoUpdate, GetMaxFishCount());
            }

            if (OnCollectedEvolutionCountUpdateEvent != null)
            {
                OnCollectedEvolutionCountUpdateEvent.Invoke(CollectedEvolutions, TotalEvolutions);
            }
        }

        [PacketListener]
        private void OnReceiveFishUpdate(SM_FISH_INFO_UPDATE fishInfoUpdate)
        {
            // Uses the dictionary indexer, so a partial update for a fishId not yet received
            // throws KeyNotFoundException. The same holds for the rank, stats, bought-skin and
            // skin-select handlers.
            FishSet fishSet = fishCollection[fishInfoUpdate.fishId];
            fishSet.ApplyPartialUpdate(fishInfoUpdate);

            // The comparison runs after ApplyPartialUpdate, so the event fires only when the set's
            // Level still differs from the packet's fishLvl at this point.
            bool didFishLevelUp = fishSet.Level != fishInfoUpdate.fishLvl;
            if (didFishLevelUp && OnFishSetLeveledUp != null)
            {
                OnFishSetLeveledUp.Invoke(fishSet);
            }
        }

        [PacketListener]
        private void OnReceivedFishInfoRankUpdate(SM_FISH_INFO_RANK_UPDATE rankUpdate)
        {
            fishCollection[rankUpdate.fishId].ApplyPartialUpdate(rankUpdate);
        }

        [PacketListener]
        private void OnReceiveStatsUpdate(SM_FISH_INFO_STATS_UPDATE statsUpdate)
        {
            fishCollection[statsUpdate.fishId].ApplyPartialUpdate(statsUpdate);
        }

        [PacketListener]
        private void OnReceiveBoughtSkins(SM_BOUGHT_SKINS boughtSkins)
        {
            // Stored whatever the timing; if the collection is still loading,
            // OnReceivedFishCollection applies these skins when its last part arrives.
            this.boughtSkins = boughtSkins;

            if (isFishCollectionReceived)
            {
                foreach (SM_BOUGHT_SKIN skin in boughtSkins.skins)
                {
                    fishCollection[skin.fishId].PurchaseSkin(skin.skinId);
                }
            }
        }

        [PacketListener]
        private void OnReceiveBoughtSkin(SM_BOUGHT_SKIN boughtSkin)
        {
            // Marks the skin as owned before SelectSkin below runs, so SelectSkin takes its owned
            // branch and sends CM_SELECT_SKIN instead of opening the shop flow.
            fishCollection[boughtSkin.fishId].PurchaseSkin(boughtSkin.skinId);

            // Queues a share entry holding the fish and skin ids, then asks the share service to
            // prompt.
            Singleton<SocialShareService>.Instance.Insert(SocialShareSubject.FishSkinPurchased,
                new[] {boughtSkin.fishId, boughtSkin.skinId});
            Singleton<SocialShareService>.Instance.Prompt(false);

            SelectSkin(boughtSkin.fishId, boughtSkin.skinId);

            if (OnSelectedSkinEvent != null)
            {
                // Raised at once, before the server answers the select request with
                // SM_SELECT_SKIN, whose handler raises the event again.
                OnSelectedSkinEvent.Invoke(boughtSkin.fishId, boughtSkin.skinId);
            }
        }

        [PacketListener]
        private void OnReceiveFishSkinUpdate(SM_SELECT_SKIN selectSkin)
        {
            fishCollection[selectSkin.fishId].UpdateSelectedSkin(selectSkin.skinId);

            if (OnSelectedSkinEvent != null)
            {
                OnSelectedSkinEvent.Invoke(selectSkin.fishId, selectSkin.skinId);
            }
        }

        /// <summary>
        /// Registers the new set in both the dictionary and the list, applies the full packet data,
        /// then notifies listeners. If the fishId is already in the dictionary, its entry is
        /// replaced while the list gains another entry.
        /// </summary>
        private void CreateCollectedFish(SM_FISH_INFO fishInfo, int idx)
        {
            FishSet fishSet;
            FishSet newFishSet = new FishSet(fishInfo, idx);
            fishCollection[fishInfo.fishId] = newFishSet;
            fishSet = newFishSet;

            fishCollectionList.Add(fishSet);

            fishSet.ApplyFullUpdate(fishInfo);

            if (OnReceivedCollectableFish != null)
            {
                OnReceivedCollectableFish.Invoke(fishSet);
            }
        }

        public void SelectFish(sbyte fishId)
        {
            // Nothing is sent when this fish is already selected, and SelectedFishSet must be
            // non-null here. Local state changes at once, and the server's SM_SELECTED_FISH reply
            // runs UpdateSelectedFish again.
            if (SelectedFishSet.FishId != fishId)
            {
                UpdateSelectedFish(fishId);
                Server.INSTANCE.SendPacket(new CM_SELECT_FISH
                {
                    fishId = fishId
                });
            }
        }

        public void UpdateSelectedFish(sbyte fishId)
        {
            if (SelectedFishSet != null)
            {
                // Clears the old set's selected flag first, so only one set is marked selected
                // through this path.
                SelectedFishSet.UpdateSelectedState(false);
            }

            SelectedFishSet = fishCollection[fishId];
            SelectedFishSet.UpdateSelectedState(true);
            // Keeps GameDataContainer in step by casting the sbyte id to FishType.
            GameDataContainer.SelectedFish = (FishType) SelectedFishSet.FishId;
            // Reapplies the set's own active skin so that its skin state is refreshed together
            // with the fish selection.
            fishCollection[SelectedFishSet.FishId].UpdateSelectedSkin(SelectedFishSet.ActiveSkinId);

            if (OnSelectedSkinEvent != null)
            {
                OnSelectedSkinEvent.Invoke(SelectedFishSet.FishId, SelectedFishSet.ActiveSkinId);
            };

            Debug.LogFormat("==== UpdateSelectedFish : {0}", fishId);
        }

        public void SelectSkin(sbyte fishId, sbyte skinId)
        {
            // Owned skins are only selected, and the server's SM_SELECT_SKIN reply updates local
            // state. Unowned skins go through the shop flow below.
            if (fishCollection[fishId].IsOwnedSkin(skinId))
            {
                Server.INSTANCE.SendPacket(new CM_SELECT_SKIN
                {
                    fishId = fishId,
                    skinId = skinId
                });
            }
            else
            {
                // Skin shop items are indexed as fishId times 8 plus skinId; for example, fish 3
                // with skin 2 gives item 26.
                int SkinItemId = (fishId * 8) + skinId;
                ShopItem itemToPurchase = Singleton<ShopService>.Instance.GetFishSkinShopItem(SkinItemId);

                if(itemToPurchase == null)
                {
                    Debug.Log("SHOP ITEM IS NULL FOR SkinItemId = " + SkinItemId);
                    return;
                }

                // When the item is affordable there are three outcomes: a warning question if the
                // fish itself is not unlocked, an announcement if the skin is already purchased,
                // or the normal confirmation. Both questions buy through IAP only when the player
                // taps Yes.
                if (itemToPurchase.CanBuy())
                {
                    if (!itemToPurchase.IsFishUnlocked())
                    {
                        var message = LanguageManager.Instance.GetTextValue(BUY_SKIN_WITHOUT_OWN_FISH_QUESTION);
                        var title = LanguageManager.Instance.GetTextValue(BUY_SKIN_CONFIRMATION_TITLE);
                        var onYesCallback = new Action(() =>
                        {
                            MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(itemToPurchase.ProductId,
                                AcquireItemSource.BUY_SKIN);
                        });

                        MonoSingleton<PopupManager>.Instance.Open<GenericPopupController>();
                        PopupController<GenericPopupController>.Instance.ShowQuestion(title, message,
                            LanguageManager.Instance.GetTextValue(YES), LanguageManager.Instance.GetTextValue(NO),
                            onYesCallback);
                    }
                    else if (itemToPurchase.IsSkinAlreadyPurchased())
                    {
                        Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(AnnouncementType.SKIN_ALREADY_OWNED,
                            itemToPurchase.ItemName);
                    }
                    else
                    {
                        var message = LanguageManager.Instance.GetTextValue(BUY_SKIN_CONFIRMATION_QUESTION);
                        var title = LanguageManager.Instance.GetTextValue(BUY_SKIN_CONFIRMATION_TITLE);
                        var onYesCallback = new Action(() =>
                        {
                            MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(itemToPurchase.ProductId,
                                AcquireItemSource.BUY_SKIN);
                        });

                        MonoSingleton<PopupManager>.Instance.Open<GenericPopupController>();
                        PopupController<GenericPopupController>.Instance.ShowQuestion(title, message,
                            LanguageManager.Instance.GetTextValue(YES), LanguageManager.Instance.GetTextValue(NO),
                            onYesCallback);
                    }
                }
                else
                {
                    // Title and message are formatted with the localized diamond currency name. On
                    // WebGL the button reads Button_Ok, elsewhere Shop, matching what
                    // ShowBuyShellPopup does when it is pressed.
                    var title =  string.Format(LanguageManager.Instance.GetTextValue("NotEnoughTitle"), LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
                    var message = string.Format(LanguageManager.Instance.GetTextValue("NotEnoughMsg"),LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
                    var buttonText = Application.platform == RuntimePlatform.WebGLPlayer
                        ? LanguageManager.Instance.GetTextValue("Button_Ok")
                        : LanguageManager.Instance.GetTextValue("Shop");

                    PopupController<GenericPopupController>.Instance.ShowMessage(title, message,
                        buttonText, new Action(ShowBuyShellPopup));
                }
            }
        }

        private void ShowBuyShellPopup()
        {
            // Outside WebGL the button opens the shell purchase popup; on WebGL it only closes the
            // message.
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                MonoSingleton<PopupManager>.Instance.Open<ShellPurchasePopupController>();
                PopupController<ShellPurchasePopupController>.Instance.ShowShellPurchase();
            }
            else
            {
                PopupController<GenericPopupController>.Instance.Hide();
            }
        }

        /// <summary>
        /// The index follows arrival order, not fishId; out-of-range indexes, including negative
        /// ones, return null.
        /// </summary>
        public FishSet GetCollectedFishByIndex(int index)
        {
            if (index >= 0 && index < fishCollectionList.Count)
            {
                return fishCollectionList[index];
            }

            return null;
        }

        /// <summary>
        /// Casts the int id to sbyte for the lookup; when the id is absent it logs and returns
        /// null, so callers must handle null.
        /// </summary>
        public FishSet GetCollectedFish(int fishId)
        {
            FishSet fishSet = null;
            if (!fishCollection.TryGetValue((sbyte) fishId, out fishSet))
            {
                Debug.LogFormat("GetCollectedFish Failed :{0}", fishId);
            }

            return fishSet;
        }

        public void UpdateFishSkinInfo(sbyte fishId, short SkinId, long Cost)
        {
            FishSet fishSet;
            if (fishCollection.TryGetValue(fishId, out fishSet))
            {
                // SkinId and Cost are narrowed by casts to sbyte and int, so values outside those
                // ranges wrap in the default unchecked context.
                fishSet.UpdateFishSkinInfo((sbyte)SkinId, (int)Cost);
            }
            else
            {
                Debug.Log("FISH SET IS NULL FOR SETTING UP COST");
            }

        }
        public FishSet GetSelectedFish()
        {
            return SelectedFishSet;
        }

        /// <summary>
        /// Converts milliseconds to minutes and multiplies by the configured per-minute cost,
        /// truncating to int. With a cost of 2, 90000 ms is 1.5 minutes and gives 3; 45000 ms gives
        /// 1.5, which truncates to 1.
        /// </summary>
        public int GetCostToSpeedupBreeding(long timeRemainingMs)
        {
            return
                (int)
                ( EatMe.Scripts.Util.MonoSingleton<EatMe.Config.ConfigService>.Instance.GetConfigFloat(EatMe.Config.ConfigNames.CLAIM_FISH_PER_MINUTE_COST) * timeRemainingMs / 1000f / 60f );
        }

        public FishSet[] GetCollectedFishSets()
        {
            // Returns only owned sets, in dictionary enumeration order.
            return fishCollection.Values.Where(f => f.OwnsFish).ToArray();
        }

        public FishSet[] GetAllFishSets()
        {
            return fishCollection.Values.ToArray();
        }

        /// <summary>
        /// Counts every fish set received, owned or not; CreateCollectedFish also uses this value
        /// as the next arrival index.
        /// </summary>
        public int GetMaxFishCount()
        {
            return fishCollection.Count;
        }

        public void RequestFeedFood(sbyte fishId, short itemId, short itemCnt)
        {
            // Only sends the request; the outcome comes back as SM_FEED_FISH_RESULT and is
            // forwarded through OnReceivedFeedFishResultEvent.
            CM_FEED_FISH cmFeedFish = new CM_FEED_FISH()
            {
                fishId = fishId,
                itemId = itemId,
                itemCnt = itemCnt
            };
            BranoVex.Network.Server.INSTANCE.SendPacket(cmFeedFish);
        }

        [PacketListener]
        private void OnReceivedFeedFishResult(SM_FEED_FISH_RESULT packet)
        {
            if (OnReceivedFeedFishResultEvent != null)
            {
                OnReceivedFeedFishResultEvent.Invoke(packet);
            }
        }

        public bool HasAnyEvolutionUnlocked()
        {
            // True as soon as any fish set reports evolution 1 unlocked, and false for an empty
            // collection.
            return fishCollection.Values.Any(fish => fish.IsEvolutionUnlocked(1));
        }
    }
}

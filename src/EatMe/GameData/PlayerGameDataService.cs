/*
 * Keeps the player's data in GameDataContainer.PlayerData in step with server packets and raises
 * events so other code can refresh. OnInitialized registers the [PacketListener] methods with the
 * server. After that, player info, currency, item and ad packets write into the static container
 * and then fire the matching event. Callers read counts and affordability checks through the
 * getters. Local changes such as the name, clan or games played also update the container and fire
 * OnPlayerInfoUpdated.
 */
using EatMe.Analytics;
using EatMe.Config;
using EatMe.Movement;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using System;
using System.Linq;

namespace EatMe.GameData {
	public class PlayerGameDataService : Singleton<PlayerGameDataService> {

		/// <summary>
		/// Events that start with an empty handler can be invoked without a null check.
		/// OnPlayerStatsUpdated and both item events start null, which is why the item events are
		/// checked before they are invoked.
		/// </summary>
		public event Action OnPlayerCoinUpdated = () => { };
		public event Action OnPlayerPremiumCurrencyUpdated = () => { };
		public event Action OnPlayerStatsUpdated;
		public event Action OnPlayerTrophiesUpdated = () => { };
		public event Action OnPlayerTicketUpdated = () => { };
		public event Action OnPlayerInfoUpdated = () => { };
		public event Action<short, short> OnPlayerItemPreUpdate;

		public event Action<short, short> OnPlayerItemPostUpdate;

		public int GamePlayedCount {
			get { return GameDataContainer.PlayerData.PlayerStats.gamesPlayed; }
		}

		protected override void OnInitialized() {
			base.OnInitialized();
			// Without this registration none of the [PacketListener] methods below would receive
			// packets.
			Server.INSTANCE.RegisterPacketListeners(this);
		}

		[PacketListener]
		private void OnReceivedProfileInfo(SM_PROFILE_RESPONSE packet) {
			// Profile responses can be about other players, so stats are stored only when the
			// response is for the local player.
			if (packet.publicInfo.uniqueId == GameDataContainer.PlayerData.PlayerId) {
				GameDataContainer.PlayerData.PlayerStats = packet.stats;
			}
		}

		[PacketListener]
		private void OnReceivePlayerInfo(SM_PLAYER_INFO packet) {
			Debug.Log(string.Format("[OnReceivePlayerInfo] id:{0}, coin:{1} gamesPlayed:{2}", packet.playerId, packet.chips, packet.playerStats.gamesPlayed));
			// The stats object is replaced whole. UpdateTrophies below then writes into this new
			// object.
			GameDataContainer.PlayerData.PlayerStats = packet.playerStats;

			TapjoyUnity.Tapjoy.SetUserID(packet.playerId.ToString());

			GameDataContainer.PlayerData.PlayerId = packet.playerId;
			GameDataContainer.PlayerData.ReceivedFbConnectBonus = packet.receivedFbConnectBonus;
			GameDataContainer.PlayerData.PremiumCurrency = packet.premiumCurrency;
			GameDataContainer.PlayerData.Name = packet.playerName;
			GameDataContainer.PlayerData.TotalFriendReferrals = packet.referralRewardCnt;
			GameDataContainer.IsTestUser = packet.testPlayer;
			GameDataContainer.PlayerData.TotalOpenedFishBowls = packet.totalOpenedFishbowls;
			GameDataContainer.PlayerData.TotalStarsCollected = packet.playerStats.awards;
			GameDataContainer.PlayerData.clanId = packet.clanId;
			GameDataContainer.PlayerData.clanName = packet.clanName;
			GameDataContainer.PlayerData.isClanLeader = packet.isClanLeader;
			GameDataContainer.PlayerData.HatId = packet.hatId;
			// AdsEnabled takes the packet flag here, so the branch further down only adds a log
			// before setting the same false value again.
			GameDataContainer.AdsEnabled = packet.displayAds;

			// PremiumCurrency was already assigned above, so UpdatePremiumCurrency stores the same
			// value; the call is there to fire the currency event, just as the other two calls
			// fire theirs.
			UpdateCoins(packet.chips);
			UpdatePremiumCurrency(packet.premiumCurrency);
			UpdateTrophies(packet.playerStats.trophies);

			if (!packet.displayAds) {
				Debug.Log("Disabling ads via SM_PLAYER_INFO!");
				DisableAds();
			}

			OnPlayerInfoUpdated();

			Singleton<AnalyticsService>.Instance.UpdateDimension01(DimensionRange.ToRangedString(packet.playerStats.gamesPlayed));
			Singleton<AnalyticsService>.Instance.UpdateDimension02(DimensionRange.ToRangedString(packet.playerStats.topOneCnt));

			// The display name from the profile overwrites the name set above, and
			// OnPlayerInfoUpdated fires a second time once the response arrives. The final null
			// means no second callback is passed.
			Singleton<ProfileService>.Instance.RequestProfileInfo(packet.playerId,
				(SM_PROFILE_RESPONSE profile) => {
					GameDataContainer.PlayerData.Name = profile.publicInfo.displayName;
					OnPlayerInfoUpdated();
				},
				null
			);
		}

		public void SetMovementType(MovementType movementType) {
			MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_CONTROLS, movementType);
		}

		/// <summary>
		/// The name is changed locally and the event fires right after the packet is sent, without
		/// waiting for any reply from the server.
		/// </summary>
		public void SetName(string name) {
			GameDataContainer.PlayerData.Name = name;
			Server.INSTANCE.SendPacket(new CM_SET_PLAYER_NAME() {
				name = name
			});
			OnPlayerInfoUpdated();
		}

		/// <summary>
		/// Clan changes are stored only locally; no packet is sent.
		/// </summary>
		public void SetClan(long id, string name, bool isLeader=false) {
			GameDataContainer.PlayerData.clanId = id;
			GameDataContainer.PlayerData.clanName = name;
			GameDataContainer.PlayerData.isClanLeader = isLeader;
			OnPlayerInfoUpdated();
		}

		[PacketListener]
		private void OnDisableAds(SM_HIDE_ADS packet) {
			Debug.Log("Disabling ads via SM_HIDE_ADS!");
			DisableAds();
		}

		private void DisableAds() {
			GameDataContainer.AdsEnabled = false;
		}

		[PacketListener]
		private void OnCoinCountReceived(SM_CHIPS_UPDATED packet) {
			UpdateCoins(packet.chips);
		}

		[PacketListener]
		private void OnPremiumCurrencyUpdated(SM_PREMIUM_CURRENCY_UPDATED packet) {
			UpdatePremiumCurrency(packet.premiumCurrency);
		}

		[PacketListener]
		private void OnItemUpdated(SM_ITEM_INFO packet) {
			// The pre-update event fires before the stored amount changes, so listeners can still
			// read the old count with GetItemCount.
			if (OnPlayerItemPreUpdate != null) {
				OnPlayerItemPreUpdate(packet.templateId, packet.amount);
			}

			// GetItemCount runs before UpdateItemAmount, so the log shows the old amount next to
			// the new one.
			Debug.LogFormat("=== OnItemUpdated {0}: {1} >> {2}", packet.templateId, GetItemCount(packet.templateId), packet.amount);
			UpdateItemAmount(packet);

			// Only the ticket template id (30000) raises the ticket event, and it fires after the
			// new amount is stored.
			if (packet.templateId == PlayerData.TICKET_ITEM_ID) {
				OnPlayerTicketUpdated();
			}

			if (OnPlayerItemPostUpdate != null) {
				OnPlayerItemPostUpdate(packet.templateId, packet.amount);
			}
		}

		/// <summary>
		/// An existing ItemInfo is updated in place, so any reference already held elsewhere sees
		/// the new amount; otherwise a new entry keyed by template id is added.
		/// </summary>
		private void UpdateItemAmount(SM_ITEM_INFO packet) {
			var item = GetItemInfo(packet.templateId);

			if (item != null) {
				item.UpdateAmount(packet.amount);
			}
			else {
				item = new ItemInfo(packet);
				GameDataContainer.PlayerData.Items.Add(packet.templateId, item);
			}
		}

		/// <summary>
		/// Items is keyed by template id, so the itemId argument here, in GetItemCount and in
		/// EnoughItem is looked up as a template id, not as ItemInfo.ItemId. Returns null when
		/// there is no entry.
		/// </summary>
		public ItemInfo GetItemInfo(short itemId) {
			ItemInfo result;
			return GameDataContainer.PlayerData.Items.TryGetValue(itemId, out result) ? result : null;
		}

		public int GetItemCount(short itemId) {
			var item = GetItemInfo(itemId);
			// An item the player has never received counts as zero.
			return item != null ? item.Amount : 0;
		}

		public long GetCoinCount() {
			return GameDataContainer.PlayerData.coin;
		}

		public long GetShellCount() {
			return GameDataContainer.PlayerData.PremiumCurrency;
		}
		/// <summary>
		/// Returns true for any amount of zero or less, even when the item is missing.
		/// </summary>
		public bool EnoughItem(short itemId, int amount) {
			return GetItemCount(itemId) >= amount;
		}

		public bool EnoughCoin(int coin) {
			return GameDataContainer.PlayerData.coin >= coin;
		}

		private void UpdateCoins(long coins) {
			GameDataContainer.PlayerData.coin = coins;
			OnPlayerCoinUpdated();
		}

		private void UpdatePremiumCurrency(long premiumCurrency) {
			GameDataContainer.PlayerData.PremiumCurrency = premiumCurrency;
			OnPlayerPremiumCurrencyUpdated();
		}

		public void UpdateTrophies(int trophies) {
			GameDataContainer.PlayerData.PlayerStats.trophies = trophies;
			if (OnPlayerTrophiesUpdated != null) {
				OnPlayerTrophiesUpdated();
			}
		}

		public bool EnoughPremiumCurrency(long premiumCurrenecy) {
			return GameDataContainer.PlayerData.PremiumCurrency >= premiumCurrenecy;
		}

		public bool EnoughTickets(int ticketCostForEntry) {
			return EnoughItem(PlayerData.TICKET_ITEM_ID, ticketCostForEntry);
		}

		public void SetGamePlayedCount(int count) {
			Debug.LogWarningFormat("=== SetGamePlayedCount : {0} >>> {1}", GameDataContainer.PlayerData.PlayerStats.gamesPlayed, count);
			GameDataContainer.PlayerData.PlayerStats.gamesPlayed = count;
			OnPlayerInfoUpdated();

		}

		/// <summary>
		/// Goes through SetGamePlayedCount so the change is logged and OnPlayerInfoUpdated fires.
		/// </summary>
		public void AddGamePlayedCount() {
			SetGamePlayedCount(GameDataContainer.PlayerData.PlayerStats.gamesPlayed + 1);
		}

		/// <summary>
		/// Counts only items that have stock and give rank points; returns false when the inventory
		/// is empty.
		/// </summary>
		public bool HasAnyItemsForFeeding() {
			return GameDataContainer.PlayerData.Items.Values.Any((ItemInfo info) => info.Amount > 0 && info.RankPoints > 0);
		}
	}
}

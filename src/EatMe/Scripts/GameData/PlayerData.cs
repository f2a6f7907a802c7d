/*
 * Holds the local player's profile, currencies, inventory and clan data, filled by
 * PlayerGameDataService. Items maps each template id to an ItemInfo, and TicketCount reads the
 * entry for TICKET_ITEM_ID. Tier and star count are derived from TotalStarsCollected.
 */
using System.Collections.Generic;
using Calleza.Packets;
using UnityEngine;
using EatMe.GameData;

namespace EatMe.Scripts.GameData {
	public class PlayerData {
		public long PlayerId;

		private string playerName;
		public string Name {
			get { return playerName; }
			// The setter is internal and goes through SetName, so every change is logged.
			internal set {
				SetName(value);
            }
        }

		public EatMePlayerStatsPD PlayerStats = new EatMePlayerStatsPD();

		public Dictionary<short, ItemInfo> Items = new Dictionary<short, ItemInfo>();

		public int TotalFriendReferrals { get; set; }

		public int TotalOpenedFishBowls;

		/// <summary>
		/// Template id used as the Items key for tickets.
		/// </summary>
		public const int TICKET_ITEM_ID = 30000;

		public long coin;

		public long PremiumCurrency;

		public bool ReceivedFbConnectBonus;

		public bool RegisteredForTournament;

		internal sbyte TotalStarsCollected { get; set; }
		public TournamentTier TournamentTier {
			get { return CalculateTier(TotalStarsCollected); }
		}

		/// <summary>
		/// For example, 13 stars give a StarCount of 3.
		/// </summary>
		public int StarCount {
			get { return TotalStarsCollected % 5; }
		}

		public sbyte GiftCount;

		public int TicketCount {
			// Returns 0 when the player has no ticket entry.
			get { return Items.ContainsKey(TICKET_ITEM_ID) ? Items[TICKET_ITEM_ID].Amount : 0; }
		}

		public long clanId;

		public string clanName;

		public bool HasClan {
			// A clan id of zero means no clan.
			get { return this.clanId != 0; }
		}

		public bool isClanLeader;

		public short HatId;

		public PlayerData() {
			Name = string.Empty;
		}

		public TournamentTier CalculateTier(int stars) {
			// For example, 13 stars give floor(2.6) + 1 = 3, and 0 stars give tier 1.
			return (TournamentTier) (Mathf.FloorToInt(((stars) / 5.0f)) + 1);
		}

		private void SetName(string newName) {
			Debug.LogFormat("Changing player name : {0} >> {1}", Name, newName);
			playerName = newName;
		}
	}
}

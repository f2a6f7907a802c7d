/*
 * Handles the match-end packet from the server. It reports the player's finishing rank to
 * subscribers. It then either parks the packet on a world frame update or shows the results screen
 * at once, acknowledges receipt to the server, and bumps several config counters.
 * ExecuteDeatMatchEnd disables gameplay, shows the results and clears the parked packet. The class
 * also stores shop items and the result game type for other screens.
 */
using System;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.UI.Game;
using BranoVex.Network;
using EatMe.FishBowl;
using BranoVex.Network.Packets;
using EatMe.GameData;
using BranoVex.Util;
using EatMe.Profile;
using EatMe.GameState;
using EatMe.World;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Scripts.GameData;

namespace EatMe.GameOver
{
	public class ServiceGameOver : Singleton<ServiceGameOver>
	{
        /// <summary>
        /// Frame update holding the pending match-end packet; set while the world is valid and
        /// cleared by ExecuteDeatMatchEnd.
        /// </summary>
        private WorldFrameUpdate lastDeathMatchEndPacket = null;
        public ShopItem[] ShopItems;

        public bool HasDeathMatchEndPacket
        {
            get
            {
                // True only while a packet is pending and WorldService still holds that frame, so
                // a dropped frame makes this false even before the packet is cleared.
                return lastDeathMatchEndPacket != null && MonoSingleton<WorldService>.Instance.HasFrameUpdate(lastDeathMatchEndPacket.frame);
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Server.INSTANCE.RegisterPacketListeners(this);
        }

        public event Action<int> OnDeathMatchEndEvent;
        public GameType ResultGameType { get; private set; }

        private bool IsBattleCountUnlockedFeature(ConfigNames configName)
        {
            // The comparison is strictly greater: with a threshold of 5, a player with 5 games
            // gets false and one with 6 gets true.
            return GameDataContainer.PlayerData.PlayerStats.gamesPlayed > MonoSingleton<ConfigService>.Instance.GetConfigInt(configName);
        }

        [PacketListener]
		private void OnGameOverStats(SM_DEATH_MATCH_END packet)
		{
            // Zero-based index of the local player in the results, so first place is 0;
            // Array.FindIndex returns -1 when the player is absent, and subscribers receive that
            // -1 as is.
            int winningRank = Array.FindIndex(packet.result, r => r.ownerId == GameDataContainer.PlayerData.PlayerId);
            if (OnDeathMatchEndEvent != null)
            {
                OnDeathMatchEndEvent(winningRank);
            }
        
            if (MonoSingleton<WorldService>.Instance.IsValid()) {
                // With a valid world the packet is only stored on the frame update for its frame
                // id, and the results screen waits for a later ExecuteDeatMatchEnd call.
                WorldFrameUpdate worldUpdate = MonoSingleton<WorldService>.Instance.getOrCreateWorldFrameUpdate(packet.frameId);
                worldUpdate.DeathMatchEnd = packet;
                lastDeathMatchEndPacket = worldUpdate;
            
            } else {
                // With no world to attach to, the game ends and the results screen is shown right
                // away.
                Singleton<GameService>.Instance.OnGameOver();
                Singleton<ServiceGameOver>.Instance.ExecuteDeatMatchEnd(packet);
            
            }
            //send a signal to the server, signifying the client's received of the last game's details...
            Server.INSTANCE.SendPacket(new CM_LAST_GAME_RESULT_RECEIVED());
            
            //Lose Count 업데이트, playcount에 따라
            if (IsBattleCountUnlockedFeature(ConfigNames.BATTLE_COUNT_TO_UNLOCK_LOSE_COUNT) && winningRank > MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.RANK_DEFINE_AS_LOSE))
            {
                // This runs only when the feature is unlocked and the rank index exceeds the lose
                // threshold; with a threshold of 2, indices 3 and up (fourth place onward) count
                // as a loss.
                MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.PLAYER_LOSE_COUNT);
            }
            if (IsBattleCountUnlockedFeature(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SPLIT_COUNT))
            {
                //스플릿 카운트를 한번도 한적 없을 경우
                if (MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SPLIT_IN_GAME_COUNT) == 0)
                    MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT);
            }
            if (IsBattleCountUnlockedFeature(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SKILL_COUNT))
            {
                //스킬을 한번도 사용한 적이 없을 겨우
                if (MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.USE_SKILL_IN_GAME_COUNT) == 0)
                    MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT);
            }
            if (IsBattleCountUnlockedFeature(ConfigNames.BATTLE_COUNT_TO_UNLOCK_EVO_COUNT))
            {
                if (MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.EVO_IN_GAME_COUNT) == 0)
                    MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.HAVENT_EVO_IN_GAME_COUNT);
            }
            // Counts a match where the packet reports neither a coin reward nor any content.
            if (packet.coinReward == 0 && packet.content.Length == 0)
                MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT);
        }

		public void ExecuteDeatMatchEnd(SM_DEATH_MATCH_END packet)
		{
			// Gameplay input is switched off before the results screen appears.
			Singleton<GameMovementController>.Instance.SetActive(false);
			Singleton<GameController>.Instance.SetActive(false);

			Singleton<GameOverController>.Instance.Enable();
			Singleton<GameOverController>.Instance.ShowGameOver(packet);

			Singleton<GameStateService>.Instance.ChangeCanvasRenderModeToCamera();
			Singleton<PlayerGameDataService>.Instance.UpdateTrophies(packet.regularTrophies);
            // Clearing the pending packet here makes HasDeathMatchEndPacket false once the results
            // have been shown.
            lastDeathMatchEndPacket = null;
		}

		public void SwapFishBowl(sbyte slotId)
		{
			Debug.Log("Swapping fishbowls");

			CM_SWAP_EXTRA_FISHBOWL packet = new CM_SWAP_EXTRA_FISHBOWL();
			packet.slotId = slotId;

			Server.INSTANCE.SendPacket(packet);
		}

		public void UnlockFishBowlForceFully(sbyte slotId, bool byVideo = false)
		{
			Singleton<FishBowlService>.Instance.RequestForceOpenFishBowl(slotId, byVideo);
		}

		public void RequestProfile(long id)
		{
			Singleton<ProfileService>.Instance.RequestProfilePopupInfo(id);
		}
        
		public void UpdateShopItemList(ShopItem[] items) {
			this.ShopItems = items;
		}

        public void SetGameType(GameType type) {
            this.ResultGameType = type;
        }
	}
}

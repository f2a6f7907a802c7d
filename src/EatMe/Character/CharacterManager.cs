/*
 * Keeps every fish GameObject in one list, myCharacters, where live entries (IsAlive) are spawned
 * characters and dead ones wait to be reused for a matching fish type. When a player joins, four
 * copies of its fish type are queued and built by a coroutine that yields a frame whenever its
 * work passes one fixed timestep. SpawnEaters marks eater ids as pending before a batched
 * coroutine reuses or creates a controller for each, initializes it and picks the local player's
 * controller for the camera. Clearing a pending id cancels that spawn. Server events for food,
 * seaweed, eating, splits, movement and leaderboard crowns are routed to live controllers by eater
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Calleza.Packets;
using Calleza.Enums;
using EatMe.CameraSystem;
using BranoVex.Util;
using EatMe.Scripts.Util;
using EatMe.Util;
using EatMe.UI.Game;
using EatMe.Layering;
using BranoVex.Audio;
using EatMe.Achievement;
using Debug = BranoVex.Util.Debug;
using Object = UnityEngine.Object;

namespace EatMe.Character
{
	public class CharacterManager : MonoSingleton<CharacterManager> 
	{
		public CharacterController MyCharacterController { get; private set;}
		/// <summary>
		/// Holds both live and pooled controllers; every lookup filters on IsAlive.
		/// </summary>
		private List<CharacterController> myCharacters = new List<CharacterController>();
		public event Action<float>	OnMyFishScaleUpdate;
		public event Action			OnSpawnPlayerFish;

		/// <summary>
		/// While true, RemoveCharacter destroys controllers and releases their prefabs instead of
		/// pooling them.
		/// </summary>
		private bool IsRemovingAllCharacter;
		/// <summary>
		/// Owners crowned at the last leaderboard update, kept so their crowns can be cleared when
		/// they drop out.
		/// </summary>
		private List<long> Top4CharactersId;
		/// <summary>
		/// Player ids whose fish have already been queued for pre-instantiation; cleared only by an
		/// unforced RemoveAllCharacters.
		/// </summary>
		private List<long> characterIds;
		/// <summary>
		/// Eater ids passed to SpawnEaters and not yet spawned; removing an id makes the spawn loop
		/// skip it.
		/// </summary>
		private List<long> pendingCharacterSpawning;
		/// <summary>
		/// Compared with MyCharacterController's eater id to decide whether a new local controller
		/// should take over; set to -1 on death.
		/// </summary>
		public long MyMainEaterId;

		public const string MyPlayerOwnerIdKey = "MyPlayerOwnerId";
		private const int MAX_SPLIT_COUNT = 4;
		private const string FISH_NAME_FORMAT = "{0}_{1}_{2}";
		private const string MY_PLAYER = "MyPlayer";

		#region Instantiate Character to minimize lag

		private List<SByte> PreInstantiateCharacterQueue;
		private Coroutine PreInstantiateCharacterTask;
		private Stopwatch PreInstantiateStopWatch;

		#endregion

		public string MyPlayerOwnerId
		{
			get 
			{
				return PlayerPrefs.GetString (MyPlayerOwnerIdKey);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			this.MyCharacterController = null;
			Top4CharactersId = new List<long> ();
			characterIds = new List<long> ();
			pendingCharacterSpawning = new List<long> ();
			PreInstantiateCharacterQueue = new List<SByte> ();
			PreInstantiateStopWatch = new Stopwatch();
			Singleton<GameService>.Instance.OnPlayerJoinedWorld += OnPlayerJoinedWorld;
		}

		void OnPlayerJoinedWorld (SM_PLAYER_JOINED_WORLD packet)
		{
			PreInstantiateCharacter (packet.playerId, packet.fishId);
		}

		private void PreInstantiateCharacter(long playerId, sbyte fishId)
		{
			// Each player id queues its copies only once.
			if (!characterIds.Contains (playerId)) 
			{
				Debug.LogFormat ("[CharacterManager] Pre-InstantiateCharacter 4 characters for {0} of {1}", playerId, (FishType)fishId);
				characterIds.Add (playerId);

				// The first copy goes to the front so the newest player gets one instance before
				// older queued work. For example, a queue [A,A,A] becomes [B,A,A,A,B,B,B] when B
				// joins.
				for (int i = 0; i < MAX_SPLIT_COUNT; i++) 
				{
					if (i == 0) 
					{
						PreInstantiateCharacterQueue.Insert (0, fishId);
					} 
					else 
					{
						PreInstantiateCharacterQueue.Add(fishId);
					}
				}

				// Only one builder coroutine runs at a time; it picks up entries added while it is
				// running.
				if (PreInstantiateCharacterTask == null) 
				{
					PreInstantiateCharacterTask = StartCoroutine (StartPreInstantiateCharacter ());
				}
			}
		}

		/// <summary>
		/// The stopwatch accumulates across instantiations until the fixed timestep is reached.
		/// With fixedDeltaTime 0.02 and 0.008 s per instance, it yields after the third instance
		/// (0.024 s). The do-while needs a non-empty queue, which holds because
		/// PreInstantiateCharacter queues entries before starting it.
		/// </summary>
		IEnumerator StartPreInstantiateCharacter ()
		{
			SByte fishId = -1;
			int loopCount = 0, count = 0;
			PreInstantiateStopWatch.Reset();

			do 
			{
				PreInstantiateStopWatch.Start();
				fishId = PreInstantiateCharacterQueue.First ();
				PreInstantiateCharacterQueue.RemoveAt (0);
				InstantiateCharacter ((FishType)fishId);
				PreInstantiateStopWatch.Stop();
				count++;

				if (PreInstantiateStopWatch.Elapsed.TotalSeconds >= Time.fixedDeltaTime) 
				{
					PreInstantiateStopWatch.Reset();
					loopCount++;
					count = 0;
					yield return null;
				}
			}while (PreInstantiateCharacterQueue.Count > 0);

			// Clearing the handle lets the next PreInstantiateCharacter call start a fresh
			// coroutine.
			PreInstantiateCharacterTask = null;
			yield return null;
		}
		#region Character Spawning

		/// <summary>
		/// Spawns eaters ten per batch, then updates the split achievement, refreshes layers and
		/// calls onComplete.
		/// </summary>
		private IEnumerator StartSpawnEaters(EaterData[] eaterDatas, Action onComplete = null, Transform parent = null)
		{

			yield return StartCoroutine (
				GameObjectUtil.ExecuteInBatches (eaterDatas,
					(eaterData) => 
					{
						// Ids removed by RemovePendingCharacterSpawn or RemoveAllCharacters are
						// skipped here.
						if (!pendingCharacterSpawning.Contains(eaterData.EaterId))
						{
							Debug.Log("Character already distroed before it could be spawned, skipping spawning it now: " + eaterData.EaterId);
							return;
						}

						pendingCharacterSpawning.Remove(eaterData.EaterId);
						// Reuses a live controller with the same eater id; if its fish type
						// changed, it is pooled and a replacement is found below.
						var character = this.myCharacters.Find (delegate(CharacterController existing)
						{
							return existing.EaterId == eaterData.EaterId && existing.IsAlive;
						});

						if (character != null)
						{
							if (character.FishId != eaterData.FishId)
							{
								RemoveCharacter(character);
								character = null;
							}
						}

						if (character == null)
						{
							// Queues pool copies for a new owner, then takes a dead controller of
							// the same type. It instantiates synchronously only if none is pooled,
							// and InstantiateCharacter has already added that instance to
							// myCharacters.
							PreInstantiateCharacter(eaterData.OwnerId, eaterData.FishId);
							character = GetPooledCharacter(eaterData.FishId) ;
							if (character == null)
								character = InstantiateCharacter((FishType)eaterData.FishId);
						}
						
						character.transform.SetParent(parent ?? this.transform);
						character.InitializeCharacter(eaterData);

						// The local player's controller becomes MyCharacterController only when
						// none is set or the current one is not MyMainEaterId.
						if (character.OwnerId == MonoSingleton<WorldService>.Instance.PlayerId && MyCharacterDoesNotExists())
						{
							MyCharacterController = character;
							CameraLookAtMyCharacter ();

							if (OnSpawnPlayerFish != null) 
							{
								OnSpawnPlayerFish ();
							}
						}
						// More than one live piece for the local player means this spawn came from
						// a split.
						if (character.IsMyPlayer && GetNumberOfSplits(MonoSingleton<WorldService>.Instance.PlayerId) > 1)
						{
							MonoSingleton<AudioService>.Instance.PlaySoundFx (Sound.FishSplit);
							MyCharacterController.PlaySplitAnimation();
						}

						SetCharacterGameObjectName(character);
					},
					10,
					string.Empty
				)
			);

			// The achievement split count is only ever raised.
			if (MonoSingleton <AchievementService>.Instance.splitCount < GetNumberOfSplits (MonoSingleton <WorldService>.Instance.PlayerId)) 
			{
				MonoSingleton <AchievementService>.Instance.splitCount = GetNumberOfSplits (MonoSingleton <WorldService>.Instance.PlayerId);
				MonoSingleton <AchievementService>.Instance.UpdateSplitCount (GetNumberOfSplits(MonoSingleton <WorldService>.Instance.PlayerId));
			}

			RefreshCharacterLayers();
			if (onComplete != null)
				onComplete();
		}

		private void SetCharacterGameObjectName(CharacterController controller)
		{
			// For example, "MyPlayer_12_34" for the local player, otherwise the fish type name.
			controller.gameObject.name = string.Format (FISH_NAME_FORMAT, controller.IsMyPlayer ? MY_PLAYER : ((FishType)controller.FishId).ToString (), controller.EaterId, controller.OwnerId);
		}

		/// <summary>
		/// Ids are marked pending synchronously so a removal arriving between batches can still
		/// cancel them.
		/// </summary>
		public void SpawnEaters(EaterData[] eaterDatas, Action onComplete = null, Transform parent = null)
		{
			Array.ForEach (eaterDatas, (eaterdata) => 
			{
				pendingCharacterSpawning.Add(eaterdata.EaterId);
			});
			StartCoroutine(StartSpawnEaters(eaterDatas, onComplete, parent));
		}

		#endregion

		private CharacterController GetFishObject(FishType type)
		{
			return Singleton<GameFishResources>.Instance.GetPrefab (type).GetComponent<CharacterController> ();
		}

		/// <summary>
		/// The new instance starts dead and pooled, so live lookups ignore it until IsAlive is set
		/// again.
		/// </summary>
		public CharacterController InstantiateCharacter(FishType type)
		{
			var fish = Object.Instantiate (GetFishObject (type));
			fish.transform.SetParent (this.transform);
			fish.IsAlive = false;
			PoolCharacter (fish);
			return fish;
		}

		public void UpdateMyCharacter(long eaterId)
		{
			MyCharacterController = GetCharacterController(eaterId);

			if (MyCharacterController != null)
			{
				SetCharacterGameObjectName(MyCharacterController);
				CameraLookAtMyCharacter ();
			}
			else
			{
				Debug.LogErrorFormat("Trying to set my character to {0} failed. Fish doesn't exist", eaterId);
			}
		}

		/// <summary>
		/// Pools the character, starts the two-second game-over check, disables input and records
		/// the survival time.
		/// </summary>
		void OnMyPlayerEaten()
		{
			RemoveCharacter (MyCharacterController);
			StartCoroutine (WaitAndGameover(2f));
			Singleton<GameController>.Instance.SetActive (false);

			MyCharacterController = null;
			MyMainEaterId = -1;

			Singleton<GameContinueController>.Instance.UpdateSurvivalTime(MonoSingleton<TimerMode>.Instance.RemainingSec);
		}

		#region External Effects
		public void SeaWeedEaten(long characterId)
		{
			CharacterController characterController = GetCharacterController(characterId);
			if (characterController != null)
			{
				characterController.EatSeaWeed();
			}
		}

		public void FreedFromSeaWeed(long characterId)
		{
			CharacterController characterController = GetCharacterController(characterId);
			if (characterController != null)
			{
				characterController.FreedFromSeaWeed();
			}
		}
		#endregion

		#region FoodEating

		/// <summary>
		/// When the local player is split, reports the largest TargetScale among its live pieces
		/// instead of this piece's scale.
		/// </summary>
		public void UpdateFoodCount(long characterId, short newFoodCount)
		{
			CharacterController characterController = GetCharacterController(characterId);
			if (characterController != null)
			{
				characterController.UpdateFoodCount (newFoodCount);
				if (characterController.IsMyPlayer)
				{
					float scale = 0;
					if (GetNumberOfSplits(characterController.OwnerId) > 1)
					{
						scale = GetAllSplitCharactersForOwner(characterController.OwnerId).ToList().Max(x => x.TargetScale);
					}
					else
					{
						scale = characterController.TargetScale;
					}

					if (OnMyFishScaleUpdate != null)
						OnMyFishScaleUpdate(scale);
				}
			}
		}

		public void FoodEaten(long characterId, FoodType foodEaten = FoodType.None)
		{
			CharacterController characterController = GetCharacterController(characterId);
			if (characterController != null)
			{
				characterController.EatFood (foodEaten);
			}
		}
		#endregion


		#region Character Death

		/// <summary>
		/// theirId is the eater's owner, or 0 if the eater isn't found. BeEaten receives false only
		/// when eater and eaten share an owner.
		/// </summary>
		public void GetEaten(long eatenId, long newPrimaryEaterId, long eaterId)
		{
			CharacterController eatenCharacter = GetCharacterController (eatenId);

			if (eatenCharacter != null)
			{
				long theirId = 0;
				CharacterController controller = GetCharacterController (eaterId);
				if (controller != null)
				{
					theirId = controller.OwnerId;
				}
				long myId = newPrimaryEaterId;

				eatenCharacter.BeEaten(eatenCharacter.OwnerId == theirId ? false : true);
				RemoveCharacter (eatenCharacter);

				// If newPrimaryEaterId is not -1, another of the player's pieces survives and
				// becomes the main one; -1 starts the death sequence.
				if (eatenCharacter.IsMyPlayer)
				{
					if (myId != -1)
					{
						MyMainEaterId = myId;
						UpdateMyCharacter (myId);
					} 
					else
					{
						//here i'm waiting 1.25 seconds for the effec to play out
						StartCoroutine(LaunchDeathLogic(controller));

						MonoSingleton<ControllerCamera>.Instance.ShakeCamera (1250);
						MonoSingleton<ControllerCamera>.Instance.UnfollowCharacter ();
						MonoSingleton<AudioService>.Instance.PlaySoundFx (Sound.FishBeingEaten);
					}
				} 
				else
				{
					// While the player has no character, the camera moves from the eaten fish it
					// was following to that fish's eater.
					if (MyCharacterController == null && MonoSingleton<ControllerCamera>.Instance.IsFollowoingCharacter (eatenCharacter))
					{
						MonoSingleton<ControllerCamera>.Instance.FollowCharacter (GetCharacterController (eaterId));
					}
				}
			}
		}


		/// <summary>
		/// Runs the game-over path after the 1.25-second wait, then points the camera at the eater.
		/// </summary>
		private IEnumerator LaunchDeathLogic(CharacterController eater)
		{
			yield return new WaitForSeconds(1.25f);

			OnMyPlayerEaten ();
			if (eater != null)
			{
				MonoSingleton<ControllerCamera>.Instance.FollowCharacter (eater);
			} 
			else
			{
				Debug.LogWarning ("My eater is null");
			}
		}

		#endregion

		#region Character spliting

		/// <summary>
		/// For each split, surviving pieces get their new food counts before the new pieces are
		/// spawned.
		/// </summary>
		public void SplitEater(IEnumerable<SM_EATER_SPLIT> packets)
		{
			foreach(SM_EATER_SPLIT packet in packets)
			{
				packet.updatedEaters.ToList().ForEach((eater) => 
				{
					this.UpdateFoodCount (eater.EaterId, eater.FoodCount);
					this.FoodEaten(eater.EaterId);
				});
				SpawnEaters(packet.newEaters);
			}
		}

		#endregion

		#region Movement Update

		/// <summary>
		/// processedAtFrame makes each controller apply at most one update per frame number and
		/// ignore older or repeated frames. The three vectors are reused across eaters.
		/// </summary>
		public void UpdateEaterFrameData(long frame, IEnumerable<EaterMovementUpdateData> eaterUpdateData)
		{
			Vector2 old_local = Vector2.zero, local = Vector2.zero, velocity = Vector2.zero;

			foreach(EaterMovementUpdateData eater in eaterUpdateData)
			{
				CharacterController characterController = GetCharacterController(eater.EaterId);
				if (characterController != null)
				{
					if (characterController.processedAtFrame < frame)
					{
						characterController.processedAtFrame = frame;
						old_local.x = eater.StartPosition.X;
						old_local.y = eater.StartPosition.Y;
						local.x = eater.EndPosition.X;
						local.y = eater.EndPosition.Y;
						velocity.x = eater.Velocity.X;
						velocity.y = eater.Velocity.Y;
						characterController.UpdatePosition(old_local, local, velocity);
					}
				}
			}
		}

		#endregion

		#region Removing Character

		public void RemoveCharacter(long uniqueId)
		{
			CharacterController controller = GetCharacterController(uniqueId);
			if (controller != null)
			{
				RemoveCharacter(controller);
			}
		}

		/// <summary>
		/// Marks the controller dead. A full removal destroys it and drops it from the list;
		/// otherwise it stays in the list as a pooled instance.
		/// </summary>
		private void RemoveCharacter(CharacterController controller)
		{
			if (controller != null)
			{
				controller.IsAlive = false;
				if (IsRemovingAllCharacter)
				{
					Singleton<GameFishResources>.Instance.ReleasePrefab((FishType)controller.FishId);
					if (this.myCharacters.Contains(controller))
					{
						this.myCharacters.Remove (controller);
					}
					//if i release the prefab, don't pool the destroyed gameObject
					controller.DestroyCharacter();
				}
				else
				{
					PoolCharacter(controller);
				}
			}
		}

		/// <summary>
		/// Keeps a dead fish in the pool under its type's name, whether or not a full removal runs.
		/// </summary>
		private void PoolCharacter(CharacterController controller)
		{
			controller.SetGameObjectName(((FishType)controller.FishId).ToString());
			if (!this.myCharacters.Contains(controller))
			{
				this.myCharacters.Add(controller);
			}
		}

		public CharacterController GetCharacterController(long characterId)
		{
			// Returns only a live controller; a dead pooled one with the same eater id is never
			// matched.
			return myCharacters.FirstOrDefault(character => character.IsAlive && character.EaterId == characterId);
		}

		private class CharacterNotFoundException : Exception
		{
			public CharacterNotFoundException(string msg)
				:base(msg)
			{
			}
		}

		public void RemoveAllCharacters(bool forceRemove = false)
		{
			pendingCharacterSpawning.Clear();
			StartCoroutine (StartRemoveAllCharacters(forceRemove));
		}

		/// <summary>
		/// Unforced: every controller, live or pooled, is snapshotted, the list and characterIds
		/// are cleared, and each is destroyed ten per batch. Forced: only live controllers are
		/// taken out, and RemoveCharacter re-pools them all in a single batch.
		/// </summary>
		private IEnumerator StartRemoveAllCharacters(bool forceRemove)
		{
			IsRemovingAllCharacter = true && !forceRemove;
			MyCharacterController = null;
			MonoSingleton<ControllerCamera>.Instance.UnfollowCharacter ();
			List<CharacterController> characters = IsRemovingAllCharacter ? this.myCharacters.ToList() : 
				this.myCharacters.Where (fish => fish.IsAlive).ToList();

			if (IsRemovingAllCharacter)
			{
				this.myCharacters.Clear ();
				characterIds.Clear();
			}
			else
			{
				characters.ForEach (fish => 
				{
					this.myCharacters.Remove (fish);
				});
			}
			yield return StartCoroutine (
				GameObjectUtil.ExecuteInBatches (characters, 
					RemoveCharacter, 
					forceRemove ? int.MaxValue : 10, 
					"Characters"
				)
			);
			// Lets later RemoveCharacter calls pool again.
			IsRemovingAllCharacter = false;
		}

		public void RemovePendingCharacterSpawn(long eatenId)
		{
			if (pendingCharacterSpawning.Contains(eatenId))
				pendingCharacterSpawning.Remove(eatenId);
		}

		#endregion

		#region Public data requests

		/// <summary>
		/// Returns 0 when the owner has no live pieces.
		/// </summary>
		public int GetSmallestFoodCountForOwner(long ownerId)
		{
			var characters = GetAllSplitCharactersForOwner(ownerId);
			return characters.Count() > 0 ? characters.Min(character => character.FoodEatenCount) : 0;
		}

		public int GetAverageFoodEatenCountForOwner(long ownerId)
		{
			int splitCount = GetAllSplitCharactersForOwner(ownerId).Count();
			// Integer division, so 25 food over 2 pieces gives 12.
			return splitCount > 0 ? Mathf.FloorToInt(GetTotalFoodEatenCountForOwner(ownerId) / splitCount) : 0;
		}

		public int GetTotalFoodEatenCountForOwner(long ownerId)
		{
			return myCharacters.Where(character => character != null && character.IsAlive && character.OwnerId == ownerId).Sum(character => character.FoodEatenCount);
		}

		public IEnumerable<CharacterController> GetAllSplitCharactersForOwner(long ownerId)
		{
			return myCharacters.Where (character => character != null && character.IsAlive && character.OwnerId == ownerId);
		}

		public IEnumerable<CharacterController> GetAllCharacters ()
		{
			return myCharacters.Where(character => character != null && character.IsAlive);
		}

		public int GetNumberOfSplits(long ownerId)
		{
			return myCharacters.Count (character => character != null && character.IsAlive && character.OwnerId == ownerId);
		}
		#endregion

		#region character layers

		/// <summary>
		/// Sorts the list with the controllers' Compare, then places each live fish relative to the
		/// first live one that CanGetTrapped.
		/// </summary>
		public void RefreshCharacterLayers()
		{
			myCharacters.Sort((CharacterController a, CharacterController b) => a.Compare(b));
			int biggerCharacterIndex = myCharacters.FindIndex (character => 
				(character != null) && character.IsAlive && character.CanGetTrapped ());
			for (int i = 0; i < myCharacters.Count; i++) 
			{
				if (myCharacters[i] != null && myCharacters[i].IsAlive)
				{
					int orderInLayer = GetLayerForCharacter (i, biggerCharacterIndex);
					myCharacters [i].UpdateLayer (orderInLayer);
				}
			}
		}

		#endregion

		#region leaderboard and highlights

		/// <summary>
		/// The local player's crown comes from its own position. Past top owners who are no longer
		/// listed get rank 0. New top entries get rank i+1, skipping owner 0 and the local player.
		/// </summary>
		public void UpdateCrowns(SM_WORLD_LEADERBOARD packet)
		{
			if (MonoSingleton<WorldService>.Instance.IsPlayerAlive)
			{
				SetCharacterCrown (MonoSingleton<WorldService>.Instance.PlayerId, packet.currentPlayerPosition, packet.currentPlayerPoints > 0);
			}
			Top4CharactersId.ForEach(id => 
				{
					if(!packet.topPlayers.Any(top => top.ownerId == id) && id != MonoSingleton<WorldService>.Instance.PlayerId)
					{
						SetCharacterCrown(id, 0, true);
					}
				});
			Top4CharactersId.Clear();

			for(int i = 0; i < packet.topPlayers.Length; i++)
			{
				WorldLeaderboardEntry entry = packet.topPlayers[i];
				if (entry.ownerId != 0 && entry.ownerId != MonoSingleton<WorldService>.Instance.PlayerId)
				{
					Top4CharactersId.Add(entry.ownerId);
					SetCharacterCrown(entry.ownerId, i + 1, entry.points > 0);
				}
			}
		}

		/// <summary>
		/// With hasAteAnyFish false, existing crowns are left untouched.
		/// </summary>
		public void SetCharacterCrown(long player_id, int rank, bool hasAteAnyFish)
		{
			if (hasAteAnyFish)
			{
				foreach(CharacterController character in GetAllSplitCharactersForOwner(player_id))
				{
					character.SetCrown(rank);
				}
			}
		}

		#endregion

		#region Helpers

		public bool IsPlayerEater (long eaterId)
		{
			CharacterController character = GetCharacterController (eaterId);
			if (character != null)
			{
				return character.IsMyPlayer && character.EaterId == eaterId;
			}
			return false;
		}

		/// <summary>
		/// With an interval of 10 and reference index 2, indices 0, 1, 2 and 3 get -30, -20, 10 and
		/// 20. Without a reference fish, index 0 gets -10 and index 1 gets -20.
		/// </summary>
		private int GetLayerForCharacter(int index, int biggerCharacterIndex)
		{
			int interval = RenderingLayers.SortingOrderInterval[0];
			//in the beginning we'll want all the characters not to overlap
			if (biggerCharacterIndex < 0)
			{
				return -(index + 1) * interval;
			}

			int outputIndex =  index < biggerCharacterIndex ? index - biggerCharacterIndex - 1: index - biggerCharacterIndex + 1;
			outputIndex = outputIndex * interval;
			return outputIndex;
		}

		private void CameraLookAtMyCharacter()
		{
			MonoSingleton<ControllerCamera>.Instance.FollowCharacter (MyCharacterController);
		}

		private bool MyCharacterDoesNotExists()
		{
			return MyCharacterController == null || MyCharacterController.EaterId != MyMainEaterId;
		}

		/// <summary>
		/// Ends the game only if the state is still TABLE and the game-over screen isn't already
		/// showing after the wait.
		/// </summary>
		private IEnumerator WaitAndGameover(float time)
		{
			Singleton<EatMe.UI.Game.GameController>.Instance.SetActive (false);
			yield return new WaitForSeconds (time);
			Debug.Log ("Game state:" + Singleton<GameState.GameStateService>.Instance.CurrentState);
			if (Singleton<GameState.GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.TABLE && !Singleton<GameOver.GameOverController>.Instance.IsShowing)
			{
				MonoSingleton<WorldService>.Instance.Gameover ();
			}
		}

		/// <summary>
		/// Finds a dead pooled controller whose fish type matches, or null.
		/// </summary>
		private CharacterController GetPooledCharacter(sbyte fishType)
		{
			return myCharacters.FirstOrDefault (fish => !fish.IsAlive && fish.FishId == fishType);
		}
		#endregion
	}
}

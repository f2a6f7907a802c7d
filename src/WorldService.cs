/*
 * Turns the server's per-frame world packets into what is shown on screen, and sends the player's
 * movement, split and egg requests back. Packet listeners registered in Start file each packet
 * under its frame number in a shared FrameUpdatesContainer. OnReceiveWorldInfo sets the first
 * frame and its server start time once the world has loaded, which makes IsValid true. From then
 * on, each Update works out from wall-clock time which frame should be on screen. It applies
 * extrapolated positions for every buffered frame at or below that frame, runs their game logic in
 * a fixed order and drops them. StopProcessingFrameUpdates resets the first frame and empties the
 * buffer, which stops playback until the next world info arrives.
 */
using UnityEngine;
using System;
using Calleza.Packets;
using System.Collections.Generic;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using EatMe.Character;
using EatMe.Scripts.Util;
using Calleza.Enums;
using EatMe.Scripts.GameData;
using EatMe.UI;
using EatMe.UI.Lobby;
using EatMe.UI.Loading;
using BranoVex.Util.TaskManager;
using EatMe;
using EatMe.CameraSystem;
using EatMe.SeaWeed;
using EatMe.Config;
using EatMe.Analytics;
using EatMe.PingPong;
using System.Linq;
using EatMe.FishCollection;
using BranoVex.Audio;
using EatMe.Ads;
using EatMe.UI.Lobby_2_0;
using EatMe.UI.Game;
using EatMe.FishEggs;
using EatMe.GameOver;
using EatMe.World;
using EatMe.Skills;
using Assets.EatMe.Scripts;
using Debug = BranoVex.Util.Debug;
using Vector2 = UnityEngine.Vector2;
using CharacterController = EatMe.Character.CharacterController;

public class WorldService : MonoSingleton<WorldService>
{
    /// <summary>
    /// Count of eaters in the last world info, or 0 when its array is null; when it is above zero,
    /// LoadCompleted waits for the SpawnEaters callback.
    /// </summary>
    private int eaterCount = 0;

    /// <summary>
    /// Starting at MinValue lets the first direction or move-toward packet pass the 10 ms throttle
    /// in CanSendNewDirection at once.
    /// </summary>
    private DateTime lastSentDirectionTime = DateTime.MinValue;

    /// <summary>
    /// The last point sent in a CM_MOVE_TOWARD_POINT packet.
    /// </summary>
    private Vector2 lastPointToMoveToward = new Vector2(0, 0);

    /// <summary>
    /// Both timestamps start at creation time, so a split or egg request within one cooldown of
    /// this object's creation is measured from then, not from the first game.
    /// </summary>
    private DateTime lastSplitRequestTime = DateTime.Now;
    private DateTime lastEggPoopTime = DateTime.Now;
    
    /// <summary>
    /// Server time in ms at which firstFrame is meant to be shown; set in OnReceiveWorldInfo and
    /// also used as the start time for the evolution analytics event.
    /// </summary>
    private long firstFrameServerTimeMs = 0;
    /// <summary>
    /// Recomputed on every ProcessFrames call as firstFrameServerTimeMs shifted by the ping-pong
    /// clock offset, so it follows changes in the measured offset.
    /// </summary>
    private long firstFrameTimeMs = 0;

    /// <summary>
    /// These multipliers are copied from the world info packet; this class only stores them for
    /// other code to read.
    /// </summary>
    public float SkillCooldownMultiplier { get; private set; }
    public float RespawnTimeMultiplier { get; private set; }
    public float EvolutionFoodCostMultiplier { get; private set; }
    /// <summary>
    /// FishLevel and FishExp are -1 from Start until world info arrives and copies them from the
    /// selected fish set.
    /// </summary>
    public sbyte FishLevel { get; private set; }
    public int FishExp { get; private set; }

    /// <summary>
    /// Sentinel for "no frame"; while firstFrame holds it, IsValid is false and no frames are
    /// played.
    /// </summary>
    public const int INVALID_RENDER_FRAME = -1;

    /// <summary>
    /// The last frame we managed to receive an update regarding movement, food eaten, or new players.
    /// </summary>
    public int LatestReceivedFrame = INVALID_RENDER_FRAME;

    /// <summary>
    /// The current frame we are rendering based on the data we received form the server.
    /// </summary>
    public int CurrentRenderFrame = INVALID_RENDER_FRAME;
    public bool isResumeDisabled = false;

    private float lastInputSentFrame = 0;

    /// <summary>
    /// Reads the shared container on each access, so the WorldData replaced in OnReceiveWorldInfo
    /// is picked up without further wiring.
    /// </summary>
    private WorldData WorldData { get { return GameDataContainer.WorldData; } }
    private SettingsData SettingsData { get { return GameDataContainer.SettingsData; } }

    /// <summary>
    /// Frame-number-keyed buffer of pending updates; listeners add to it, ProcessFrames consumes
    /// and removes entries, and StopProcessingFrameUpdates clears it.
    /// </summary>
    readonly private FrameUpdatesContainer frameUpdatesContainer = new FrameUpdatesContainer();

    /// <summary>
    /// The first frame that should be played on the phone.
    /// </summary>
    private int firstFrame = INVALID_RENDER_FRAME;

    /// <summary>
    /// True while CharacterManager holds a controller for the local player; code that reads
    /// MyCharacterController, such as IsValidPoopEggRequest, depends on this.
    /// </summary>
    public bool IsPlayerAlive { get { return MonoSingleton<CharacterManager>.Instance.MyCharacterController != null; } }

    /// <summary>
    /// Set when the local player's eater resumes movement, so the next UpdateMoveTowardPoint call
    /// is sent even inside the 10 ms throttle.
    /// </summary>
    private bool forceSendMovementUpdate = false;
    /// <summary>
    /// Frames handled in the logic pass are collected here and removed after that ForEach finishes,
    /// rather than being removed from the container while it is being walked.
    /// </summary>
    private List<long> toBeRemoved = new List<long>();
    /// <summary>
    /// Scratch values for ProcessFrames, kept as fields and overwritten on each call.
    /// </summary>
    private long currentTicks = 0;
    private long nowMs = 0;
    private int framesSinceStart = 0;
    private int newRenderFrame;
    private int frameDiffFromServer;
    /// <summary>
    /// Invoked after new region data has been stored in GameDataContainer, so handlers read the
    /// fresh regions.
    /// </summary>
    public System.Action WorldRegionsUpdated;
    private RectTransform canvasRect { get; set; }


    /// <summary>
    /// The -1 values mark level and experience as unknown until world info arrives; registration
    /// routes incoming packets to the [PacketListener] methods below.
    /// </summary>
    void Start()
    {
        FishLevel = -1;
        FishExp = -1;
        Server.INSTANCE.RegisterPacketListeners(this);
    }

    /// <summary>
    /// Nothing is played back until a world has been joined and loaded.
    /// </summary>
    void Update()
    {
        if (IsValid())
        {
            ProcessFrames();
        }
    }

    /// <summary>
    /// If true then the world/assets have loaded and we are ready to execute / perform frame updates
    /// </summary>
    public bool IsValid()
    {
        // Both halves are needed: firstFrame is set only inside the ShowWorld callback, and
        // ClearGame or StopProcessingFrameUpdates resets it to the sentinel.
        return firstFrame != INVALID_RENDER_FRAME && MonoSingleton<GameLoader>.Instance.GameWorldLoaded;
    }


    /// <summary>
    /// Picks the frame to show from elapsed wall-clock time, applies positions for all buffered
    /// frames at or below it, then runs their logic and removes them; this work happens only when
    /// the chosen frame changes.
    /// </summary>
    void ProcessFrames()
    {
        /// This is the crux of the entire movement system:
        /// We know the starting frame number of our render.
        /// We know that every frame has a certain time limit that it takes to render.
        /// Therefor we know which frame we need to be based on how much time has passed.
        /// No matter what is happening on the phone.
        /// Because our main thread is decoupled from our networking service.
        /// And we know the server time when different frames update, 
        /// (since we compensate for the time difference against ping-pongs).

        // Get current time
        currentTicks = DateTime.Now.Ticks;
        // DateTime ticks are 100 ns, so dividing by TicksPerMillisecond (10,000) gives local time
        // in ms on the same scale as the server times.
        nowMs = (currentTicks / TimeSpan.TicksPerMillisecond);

        // Get compensated server start game time.
        firstFrameTimeMs = firstFrameServerTimeMs + MonoSingleton<PingPongService>.Instance.serverTimeOffsetCompensated;

        // Calculate frames since start.
        framesSinceStart = (int)((float)(nowMs - firstFrameTimeMs) / WorldData.FrameDuration); 

        // Calculate new frame
        newRenderFrame = firstFrame + framesSinceStart;

        // If we are behind the server. Try to get to the server as soon as possible. If we wait for too long
        // We will disconnect because we are not responding to the server ticks. Also waiting to hard for the server
        // to send frames is not a good idea because we may as well wait here unti the rest of the players catch up.
        frameDiffFromServer = LatestReceivedFrame - newRenderFrame;
        // Example: firstFrame 1000, FrameDuration 50 and 420 ms elapsed give framesSinceStart 8
        // and frame 1008; if LatestReceivedFrame is 1012, the diff of 4 makes 1012 the frame
        // shown. During the join delay the elapsed time is negative (−120 ms truncates to −2,
        // frame 998), so the frame shown is LatestReceivedFrame.
        if (frameDiffFromServer > 0)
            newRenderFrame = LatestReceivedFrame;

        // Are we rendering a new frame?
        if (newRenderFrame != CurrentRenderFrame)
        {            
            // Execute positions
            // We can either execute frames in sequence, but this mostly ruins render smoothness.
            // This following code make sure we update the positions only at the render frame.
            CurrentRenderFrame = newRenderFrame;
            // Position pass over the buffered frames in ForEachReversed's order; only frames
            // already due are used.
            frameUpdatesContainer.ForEachReversed((long frame, WorldFrameUpdate wfu) =>
            {
                if (frame <= CurrentRenderFrame)
                {
                    // Frames that so far hold only side packets (spawns, splits and so on) have no
                    // UpdateData and get no position update.
                    SM_WORLD_FRAME_UPDATE worldFrameUpdate = wfu.UpdateData;
                    if(worldFrameUpdate != null)
                    {
                        // How many frames this update lags the frame being shown; 0 for the
                        // current frame, so its positions are left unchanged.
                        long frameDiff = newRenderFrame - frame;

                        // Moves each end position forward by velocity × FrameDuration × lag.
                        // Example: Velocity.X 0.01, FrameDuration 50, lag 3 adds 1.5 to X. The
                        // packet is changed in place, and every frame used here is removed in the
                        // logic pass below, so no packet is extrapolated twice.
                        foreach (EaterMovementUpdateData emud in worldFrameUpdate.EaterMovementUpdateData)
                        {
                            emud.EndPosition.X += emud.Velocity.X * GameDataContainer.WorldData.FrameDuration * frameDiff;
                            emud.EndPosition.Y += emud.Velocity.Y * GameDataContainer.WorldData.FrameDuration * frameDiff;
                        }

                        foreach (FishEggData fep in worldFrameUpdate.FishEggUpdateData)
                        {
                            fep.EndPosition.X += fep.Velocity.X * GameDataContainer.WorldData.FrameDuration * frameDiff;
                            fep.EndPosition.Y += fep.Velocity.Y * GameDataContainer.WorldData.FrameDuration * frameDiff;
                        }

                        // Called once per due frame, so when several frames are due at once, each
                        // is handed to UpdatePositions in turn.
                        UpdatePositions(worldFrameUpdate);
                    }
                }
            });


            // Execute logic (eating, spawns, etc).
            toBeRemoved.Clear();
            // The logic pass runs after all positions are in place and covers the same due frames;
            // a packet for a frame already passed creates an entry that is still at or below
            // CurrentRenderFrame, so it runs on the next frame change.
            frameUpdatesContainer.ForEach((long frame, WorldFrameUpdate wfu) =>
            {
                if(frame <= CurrentRenderFrame)
                {
                    ExecuteFrameLogic(wfu);
                    toBeRemoved.Add(frame);
                }
            });

            // The frames whose logic has just run are dropped here.
            toBeRemoved.ForEach(frameUpdatesContainer.Remove);

            // Runs once per new frame shown, after positions and logic have changed the
            // characters.
            MonoSingleton<CharacterManager>.Instance.RefreshCharacterLayers();
        }
    }

    /// <summary>
    /// True whenever an entry exists for the frame, even one created only by a side packet and
    /// holding no UpdateData.
    /// </summary>
    public bool HasFrameUpdate(long frame)
    {
        return frameUpdatesContainer.Get(frame) != null;
    }

    /// <summary>
    /// A split is sent only after the cooldown has passed; the time is stamped before sending, the
    /// request is tagged with the frame now shown, and the split counter is incremented only for
    /// requests actually sent.
    /// </summary>
    public void RequestSplit()
    {
        if (IsValidSplitRequest())
        {
            lastSplitRequestTime = DateTime.Now;
            Server.INSTANCE.SendPacket(new CM_REQUEST_EATER_SPLIT { Frame = CurrentRenderFrame });

            MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.SPLIT_IN_GAME_COUNT);
        }
    }

    /// <summary>
    /// Sends without checking the cooldown itself, and restarts the interval that
    /// IsValidPoopEggRequest measures.
    /// </summary>
    public void RequestEggPoop()
    {
        lastEggPoopTime = DateTime.Now;

        Server.INSTANCE.SendPacket(new CM_POP_FISH_EGG { Frame = CurrentRenderFrame });

        MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.USE_SKILL_IN_GAME_COUNT);
    }

    public bool IsValidPoopEggRequest()
    {
        // Example: with a 5 s skill cooldown and the last egg 3.2 s ago this is false. It reads
        // MyCharacterController, so it needs a live local character (see IsPlayerAlive).
        return (DateTime.Now - lastEggPoopTime).TotalSeconds >= MonoSingleton<CharacterManager>.Instance.MyCharacterController.FishSkillCooldownInSeconds;
    }

    public bool IsValidSplitRequest()
    {
        // Example: with SplitCooldownInMs 500, a request 499 ms after the last one is rejected and
        // one at 500 ms is accepted.
        return (DateTime.Now - lastSplitRequestTime).TotalMilliseconds >= SettingsData.SplitCooldownInMs;
    }


    // this is called on disconnect, menu transition, finish game
    public void ClearGame(bool forceCleanup = false)
    {
        Debug.Log("Clear game forceCleanup:" + forceCleanup);
        // Cleanup runs only while the game world is loaded; forceCleanup is passed on to the
        // character, seaweed, egg and coin removers. StopProcessingFrameUpdates inside this block
        // also turns IsValid false.
        if (MonoSingleton<GameLoader>.Instance.GameWorldLoaded)
        {
            MonoSingleton<ControllerCamera>.Instance.ZoomInAboutToDie(false);
            MonoSingleton<CharacterManager>.Instance.RemoveAllCharacters(forceCleanup);
            MonoSingleton<FoodSpawner>.Instance.RemoveAllFood();
            MonoSingleton<SeaWeedSpawner>.Instance.RemoveAllSeaWeed(forceCleanup);
            FishEggSpawner.GetInstance().RemoveAllFishEggs(forceCleanup);
            CoinsSpawner.GetInstance().RemoveAllCoins(forceCleanup);
            Singleton<GameContinueController>.Instance.HideGameContinue();
            StopProcessingFrameUpdates();
            Singleton<GameMovementController>.Instance.ResetMovementControl();
        }
    }

    /// <summary>
    /// Frame processing stops before the lobby is shown; the challenge view is refreshed only when
    /// the challenge page is the current one.
    /// </summary>
    public void BackToLobby()
    {
        StopProcessingFrameUpdates();
        if (Singleton<LobbyController>.Instance.currentPage == PageType.CHALLENGE)
        {
            Singleton<ChallengeService>.Instance.RefreshChallengeInfoView();
        }

        Singleton<LobbyController>.Instance.ShowLobby(true);
    }

    /// <summary>
    /// Resetting firstFrame makes IsValid false, so Update stops playback. LatestReceivedFrame and
    /// CurrentRenderFrame keep their values until the next world info overwrites them.
    /// </summary>
    public void StopProcessingFrameUpdates()
    {
        firstFrame = INVALID_RENDER_FRAME;
        frameUpdatesContainer.Clear();
    }

    /// <summary>
    /// For each evolution, the owner's stored EvoId is updated and every split piece of that owner
    /// evolves; the sequence is copied with ToList before the pieces are changed. Analytics,
    /// counters and the tooltip preference are updated only for the local player.
    /// </summary>
    private void ExceuteEvolve(WorldFrameUpdate frameData)
    {
        if (frameData.Evolved != null)
        {
            foreach(var packet in frameData.Evolved)
            {
                Singleton<GameService>.Instance.GetPlayerData(packet.ownerId).EvoId = packet.evolution;

                MonoSingleton<CharacterManager>.Instance.GetAllSplitCharactersForOwner(packet.ownerId).ToList().ForEach(fish =>
                {
                    fish.Evolve(packet.evolution);
                });

                if (packet.ownerId == GameDataContainer.PlayerData.PlayerId)
                {
                    // The float value is the number of seconds from the time given by
                    // firstFrameServerTimeMs to now.
                    Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.EATER_EVOLVED,
                        Singleton<FishCollectionService>.Instance.SelectedFishSet.GetEvolutionInfo(packet.evolution).Name,
                        (float)(System.DateTime.Now - DateUtil.GetDateTime(firstFrameServerTimeMs)).TotalSeconds);

                    MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.EVO_IN_GAME_COUNT);

                    MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.HIDE_EVOLUTION_TOOLTIP, 1);

                    // The tooltip is refreshed only on WebGL builds.
                    if (Application.platform == RuntimePlatform.WebGLPlayer)
                    {
                        Singleton<GameController>.Instance.UpdateEvolutionnTooltip();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles coins and clan chests for a frame. An eaten id is looked up as a coin and as a
    /// chest, and each lookup that finds a controller is handled. Deleted ids are removed with no
    /// eating effects. Spawns are handled only when the frame also carries UpdateData.
    /// </summary>
    private void ExecuteSpeicalObjectsActions(WorldFrameUpdate frameData)
    {
        if (frameData.UpdateData != null)
        {
            var wfu = frameData.UpdateData;

            if (wfu.SpecialObjectEaten != null)
            {
                foreach (EaterEatSpecialObject eaten in wfu.SpecialObjectEaten)
                {
                    var coinController = CoinsSpawner.GetInstance().GetCoin(eaten.specialObjectId);
                    if (coinController != null)
                    {
                        // Logged only when the eater belongs to the local player.
                        if (MonoSingleton<CharacterManager>.Instance.IsPlayerEater(eaten.eaterId))
                        {
                            Debug.LogFormat("[Eater {0} Eat Coin] {1}", eaten.eaterId, eaten.specialObjectId);
                        }

                        // The coin banner and fly animation read the coin, so they run before it
                        // goes back to the pool.
                        Singleton<GameController>.Instance.EatCoin(eaten.eaterId, eaten.specialObjectId);
                        // After the banner and fly animation, the coin is released and the eater
                        // gets the coin eat effect.
                        CoinsSpawner.GetInstance().CoinEaten(eaten.specialObjectId);
                        MonoSingleton<CharacterManager>.Instance.FoodEaten(eaten.eaterId, FoodType.Coin);
                    }

                    var chestController = Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().GetChestDropController(eaten.specialObjectId);
                    if (chestController != null)
                    {
                        if (MonoSingleton<CharacterManager>.Instance.IsPlayerEater(eaten.eaterId))
                        {
                            Debug.LogFormat("[Eater {0} Eat Chest] {1}", eaten.eaterId, eaten.specialObjectId);
                        }

                        Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().RemoveChestDrop(eaten.specialObjectId);
                    }
                }
            }

            // Server-side deletions: the object is removed if it exists as a coin or a chest, with
            // no eater effects.
            if (wfu.deletedSpecialObjects != null)
            {
                foreach (short spId in wfu.deletedSpecialObjects)
                {
                    var coinController = CoinsSpawner.GetInstance().GetCoin(spId);
                    if (coinController != null)
                    {
                        CoinsSpawner.GetInstance().RemoveCoin(spId);
                    }

                    var chestController = Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().GetChestDropController(spId);
                    if (chestController != null)
                    {
                        Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().RemoveChestDrop(spId);
                    }
                }
            }

            if (frameData.SpawnNewSpecialObjects != null)
            {
                foreach (SM_SPAWN_SPECIAL_OBJECT packet in frameData.SpawnNewSpecialObjects)
                {
                    foreach (SpecialObjectData spawnedSpecialObject in packet.spawnedSpecialObjects)
                    {
                        // Only COIN and CLAN_CHEST are spawned; any other special object type is
                        // skipped.
                        switch (spawnedSpecialObject.type)
                        {
                            case SpecialObjectType.COIN:
                                CoinsSpawner.GetInstance().SpawnNewCoins(spawnedSpecialObject);
                                break;
                            case SpecialObjectType.CLAN_CHEST:
                                Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().SpawnNewChestsDrop(spawnedSpecialObject);
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An egg that was eaten is removed, and its eater gets the Poop food effect; deleted eggs are
    /// only removed. Egg spawns are handled even when the frame has no UpdateData.
    /// </summary>
    private void ExecuteFishEggActions(WorldFrameUpdate frameData)
    {
        if (frameData.UpdateData != null)
        {
            var wfu = frameData.UpdateData;

            if (wfu.fishEggsEaten != null)
            {
                foreach (EaterEatFishEgg eaten in wfu.fishEggsEaten)
                {
                    FishEggSpawner.GetInstance().RemoveFishEgg(eaten.fishEggId);
                    MonoSingleton<CharacterManager>.Instance.FoodEaten(eaten.eaterId, EatMe.Character.FoodType.Poop);
                }
            }

            if (wfu.deletedFishEggs != null)
            {
                foreach (short fepId in wfu.deletedFishEggs)
                {
                    FishEggSpawner.GetInstance().RemoveFishEgg(fepId);
                }
            }
        }

        if (frameData.SpawnNewFishEggs != null)
        {
            foreach (SM_SPAWN_FISH_EGG packet in frameData.SpawnNewFishEggs)
            {
                FishEggSpawner.GetInstance().SpawnNewFishEggs(packet.spawnedFishEggs);
            }
        }
    }

    /// <summary>
    /// Deleted seaweed is destroyed before new seaweed is spawned; each spawn is passed on as a
    /// one-element array. Traps are applied to the seaweed first, then to the eater.
    /// </summary>
    private void ExecuteSeaWeedActions(WorldFrameUpdate frameData)
    {
        if (frameData.UpdateData != null)
        {
            var wfu = frameData.UpdateData;

            foreach (short deletedSeaWeedId in wfu.deletedSeaWeeds)
            {
                MonoSingleton<SeaWeedSpawner>.Instance.DestroySeaWeed(deletedSeaWeedId);
            }

            foreach (SeaWeedData seaWeedData in wfu.SpawnedSeaWeed)
            {
                MonoSingleton<SeaWeedSpawner>.Instance.SpawnSeaWeed(new SeaWeedData[] { seaWeedData });
            }
        }

        if (frameData.EaterTrappedActions != null)
        {
            foreach (SM_EATER_TRAPPED sm_trapped in frameData.EaterTrappedActions)
            {
                MonoSingleton<SeaWeedSpawner>.Instance.SeaWeedTrappedPlayer(sm_trapped.SeaWeedId, sm_trapped.EaterId);
                MonoSingleton<CharacterManager>.Instance.SeaWeedEaten(sm_trapped.EaterId);
            }
        }
    }

    /// <summary>
    /// All splits of the frame go to CharacterManager in one call; nulling the list means that if
    /// the same object were run again, the splits would not be replayed.
    /// </summary>
    private void ExecuteSplitting(WorldFrameUpdate frameData)
    {
        if (frameData.EaterSplitActions != null)
        {
            MonoSingleton<CharacterManager>.Instance.SplitEater(frameData.EaterSplitActions);
            frameData.EaterSplitActions = null; // Clear
        }
    }

    /// <summary>
    /// Process all frame logic such as spawning, foods eaten etc.
    /// </summary>
    private void ExecuteEating(WorldFrameUpdate frameData)
    {
        // Order: food counts, queuing spawned food, eaten food, flushing the spawn queue, then
        // eaters eaten.
        if (frameData.UpdateData != null)
        {
            var wfu = frameData.UpdateData;

            // Food counts from both the movement data and the food-only data are applied before
            // any eating is processed.
            UpdateFoodCounts(wfu.EaterMovementUpdateData);
            UpdateFoodCounts(wfu.EaterFoodUpdateData);

            MonoSingleton<FoodSpawner>.Instance.AddPendingFoodToSpawn(wfu.SpawnedFood);

            foreach (EaterEatFoods eaten in wfu.foodsEaten)
            {
                // The Algea eat effect plays only if at least one of the eaten ids still exists;
                // FoodsEaten is called either way.
                if (MonoSingleton<FoodSpawner>.Instance.AnyFoodExists(eaten.foodIds))
                {
                    MonoSingleton<CharacterManager>.Instance.FoodEaten(eaten.eaterId, EatMe.Character.FoodType.Algea);
                }

                MonoSingleton<FoodSpawner>.Instance.FoodsEaten(eaten.foodIds);
            }

            // Flushes the food queued above and any food queued earlier.
            MonoSingleton<FoodSpawner>.Instance.SpawnFood();

            foreach (EaterEatEater eaten in wfu.eatersEaten)
            {
                CharacterController preyCharController = MonoSingleton<CharacterManager>.Instance.GetCharacterController(eaten.eatenId);
                CharacterController predatorCharController = MonoSingleton<CharacterManager>.Instance.GetCharacterController(eaten.eaterId);

                if (predatorCharController != null)
                {
                    // A fish eating one of its own owner's pieces is a merge (Myself), and
                    // another owner's fish counts as Fish (kill banner, eat sound). If the prey is
                    // not instantiated, the type is Unknown.
                    MonoSingleton<CharacterManager>.Instance.FoodEaten(eaten.eaterId, preyCharController != null ? ((preyCharController.OwnerId != predatorCharController.OwnerId) ? FoodType.Fish : FoodType.Myself) : FoodType.Unknown);
                }

                // EAT removes the prey, passing the new primary piece of the prey's owner; any
                // other type only plays a bite on the prey. A prey that is not instantiated has
                // its pending spawn cancelled, so it does not appear later.
                if (preyCharController != null)
                {
                    if (eaten.type == EaterEatType.EAT)
                    {
                        MonoSingleton<CharacterManager>.Instance.GetEaten(eaten.eatenId, eaten.newPrimaryEaterId, eaten.eaterId);
                    }
                    else
                    {
                        preyCharController.BeBite();
                    }
                }
                else
                {
                    MonoSingleton<CharacterManager>.Instance.RemovePendingCharacterSpawn(eaten.eatenId);
                }
            }
        }
    }

    /// <summary>
    /// Pushes each eater's FoodCount into CharacterManager; used for both arrays of a world update.
    /// </summary>
    private void UpdateFoodCounts(EaterFoodUpdateData[] EaterFoodUpdateData)
    {
        foreach (EaterFoodUpdateData efu in EaterFoodUpdateData)
        {
            MonoSingleton<CharacterManager>.Instance.UpdateFoodCount(efu.EaterId, efu.FoodCount);
        }
    }

    /// <summary>
    /// The frame number goes with each batch so eaters and eggs can tie the positions to that
    /// frame.
    /// </summary>
    private void UpdatePositions(SM_WORLD_FRAME_UPDATE worldFrameUpdate)
    {
        // Update Eaters Positions
        MonoSingleton<CharacterManager>.Instance.UpdateEaterFrameData(worldFrameUpdate.Frame, worldFrameUpdate.EaterMovementUpdateData);

        // Update Egg Positions
        FishEggSpawner.GetInstance().UpdateFishEggFrameData(worldFrameUpdate.Frame, worldFrameUpdate.FishEggUpdateData);
    }

    /// <summary>
    /// Fixed order: new eaters are spawned first, so later steps in the same frame can find them;
    /// departed eaters are removed after eating and skills; evolutions run last. Score and the
    /// evolution bar change only with UpdateData; the bar gets the sum over the local player's
    /// pieces, e.g. 30 + 12 = 42.
    /// </summary>
    private void ExecuteFrameLogic(WorldFrameUpdate frameData)
    {
        ExecuteSpawnEaters(frameData);
        ExecuteMovementResume(frameData);
        ExecuteSplitting(frameData);
        ExecuteEating(frameData);
        ExecuteSeaWeedActions(frameData);
        ExecuteFishEggActions(frameData);
        ExecuteSkillActions(frameData);
        ExecuteSpeicalObjectsActions(frameData);
        ExecuteRemoveEaters(frameData);
        ExecuteDeatMatchEnd(frameData);
        ExceuteEvolve(frameData);

        if (frameData.UpdateData != null)
        {
            Singleton<GameController>.Instance.UpdateScore(frameData.UpdateData.score);
            Singleton<GameController>.Instance.UpdateEvolutionProgressBar(MonoSingleton<CharacterManager>.Instance.GetAllSplitCharactersForOwner(PlayerId).Sum(fish => fish.EvolutionFoodCount));
        }
    }

    /// <summary>
    /// Fish skills, solar flare and skill state updates are independent; each runs only if the
    /// frame holds it.
    /// </summary>
    private void ExecuteSkillActions(WorldFrameUpdate frameData)
    {
        if (frameData.SkillCast != null)
        {
            Singleton<ServiceSkills>.Instance.ExecuteFishSkill(frameData.SkillCast);
        }

        if (frameData.SolarFlare != null)
        {
            Singleton<ServiceSkills>.Instance.ExecuteSolarFlare(frameData.SolarFlare);
        }

        if (frameData.SkillStateUpdates != null)
        {
            Singleton<ServiceSkills>.Instance.ExecuteFishSkillUpdates(frameData.SkillStateUpdates);
        }
    }

    /// <summary>
    /// Remove all players that left the world.
    /// </summary>
    private void ExecuteRemoveEaters(WorldFrameUpdate frameData)
    {
        // Removes the characters of eaters that left in this frame.
        if (frameData.EaterLeft != null)
        {
            frameData.EaterLeft.ForEach((SM_EATER_LEFT eater) =>
            {
                MonoSingleton<CharacterManager>.Instance.RemoveCharacter(eater.EaterId);
            });
        }
    }

    /// <summary>
    /// Spawn the eaters that joined the world.
    /// </summary>
    private void ExecuteSpawnEaters(WorldFrameUpdate frameData)
    {
        // Only the EaterData of each spawn packet is passed, with no completion callbacks.
        if (frameData.SpawnNewEater != null)
        {
            MonoSingleton<CharacterManager>.Instance.SpawnEaters(frameData.SpawnNewEater
                .Select(eater => eater.EaterData)
                .ToArray(), null, null);
        }
    }

    /// <summary>
    /// Resume applies only to eaters that have a controller; for one owned by the local player, the
    /// next move-toward point is sent despite the throttle.
    /// </summary>
    private void ExecuteMovementResume(WorldFrameUpdate frameData)
    {
        if (frameData.ResumeMovement != null)
        {
            frameData.ResumeMovement.ForEach((SM_RESUME_MOVEMENT packet) =>
            {
                var eaterCC = MonoSingleton<CharacterManager>.Instance.GetCharacterController(packet.EaterId);
                if (eaterCC != null)
                {
                    eaterCC.ResumeMovement();
                    if (eaterCC.OwnerId == MonoSingleton<WorldService>.Instance.PlayerId)
                    {
                        forceSendMovementUpdate = true;
                    }
                }
            });
        }
    }


    private void ExecuteDeatMatchEnd(WorldFrameUpdate frameData)
    {
        // Game over is signalled to GameService before the death match results are handed to
        // ServiceGameOver.
        if (frameData.DeathMatchEnd != null)
        {
            Singleton<GameService>.Instance.OnGameOver();
            Singleton<ServiceGameOver>.Instance.ExecuteDeatMatchEnd(frameData.DeathMatchEnd);
        }
    }

    #region PacketEventListeners

    /// <summary>
    /// Each listener files its packet under the packet's frame number, creating the frame entry and
    /// its list on first use, so several packets of one kind for a frame all run when that frame is
    /// reached.
    /// </summary>
    [PacketListener]
    private void OnEvolution(SM_EATER_EVOLVED packet)
    {
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.frameId);

        if (wfu.Evolved == null)
        {
            wfu.Evolved = new List<SM_EATER_EVOLVED>();
        }

        wfu.Evolved.Add(packet);
    }

    [PacketListener]
    private void OnResumeMovement(SM_RESUME_MOVEMENT packet)
    {
        // Resume packets wait in the buffer for their frame like other side packets.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.ResumeMovement == null)
        {
            wfu.ResumeMovement = new List<SM_RESUME_MOVEMENT>();
        }

        wfu.ResumeMovement.Add(packet);
    }

    [PacketListener]
    private void OnSpawnNewFishEggs(SM_SPAWN_FISH_EGG packet)
    {
        // Egg spawns for a frame are appended to that frame's list.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.SpawnNewFishEggs == null)
        {
            wfu.SpawnNewFishEggs = new List<SM_SPAWN_FISH_EGG>();
        }

        wfu.SpawnNewFishEggs.Add(packet);
    }

    [PacketListener]
    private void OnSpawnNewCoins(SM_SPAWN_SPECIAL_OBJECT packet)
    {
        // Despite the name, this collects spawns of any special object type; the switch in
        // ExecuteSpeicalObjectsActions picks coins and chests.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.SpawnNewSpecialObjects == null)
        {
            wfu.SpawnNewSpecialObjects = new List<SM_SPAWN_SPECIAL_OBJECT>();
        }

        wfu.SpawnNewSpecialObjects.Add(packet);
    }

    [PacketListener]
    private void OnWorldUpdate(SM_WORLD_FRAME_UPDATE worldFrameUpdate)
    {
        // A second world update for the same frame replaces the first. Only these packets move
        // LatestReceivedFrame, and only upward, so a late packet for an older frame does not pull
        // playback back.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(worldFrameUpdate.Frame);

        wfu.UpdateData = worldFrameUpdate;

        if (worldFrameUpdate.Frame > LatestReceivedFrame)
        {
            LatestReceivedFrame = worldFrameUpdate.Frame;
        }
    }

    [PacketListener]
    private void OnEaterTrapped(SM_EATER_TRAPPED packet)
    {
        // Trap events are stored under their frame and applied with seaweed handling.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.EaterTrappedActions == null)
        {
            wfu.EaterTrappedActions = new List<SM_EATER_TRAPPED>();
        }

        wfu.EaterTrappedActions.Add(packet);
    }

    [PacketListener]
    private void OnReceivedSpawnFood(SM_SPAWN_FOOD packet)
    {
        // Food spawns from this packet are not buffered by frame; they are queued and spawned as
        // soon as the world has loaded.
        ShowWorld(() =>
        {
            MonoSingleton<FoodSpawner>.Instance.AddPendingFoodToSpawn(packet.SpawnedFood);
            MonoSingleton<FoodSpawner>.Instance.SpawnFood();
        });
    }


    [PacketListener]
    private void OnReceiveWorldInfo(SM_WORLD_INFO worldInfo)
    {
        // Data used by the ShowWorld callback (WorldData, SettingsData, PlayerId) is stored before
        // it runs. ClearGame(true) clears the previous game only if a world is already loaded.
        GameDataContainer.WorldData = worldInfo.WorldData;

        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.JOINED_WORLD);

        GameDataContainer.SettingsData = worldInfo.SettingsData;

        GameDataContainer.ContinueCostCoin = worldInfo.ResumeCostCoins;

        PlayerId = worldInfo.PlayerId;

        SkillCooldownMultiplier = worldInfo.skillCooldownMultiplier;
        RespawnTimeMultiplier = worldInfo.respawnTimeMultiplier;
        EvolutionFoodCostMultiplier = worldInfo.evolutionFoodCostMultiplier;

        FishLevel = Singleton<FishCollectionService>.Instance.SelectedFishSet.Level;
        FishExp = Singleton<FishCollectionService>.Instance.SelectedFishSet.TotalExp;

        ClearGame(true);

        ShowWorld(() =>
        {
            Debug.LogFormat("=======SET PLAYER ID : {0} | FishLevel : {1} | FishExp : {2}", PlayerId, FishLevel, FishExp);

            // The main eater is the local player's eater with the highest FoodCount; -1 when the
            // player has no eater in the world.
            var myEaters = worldInfo.Eaters.Where(eater => eater.OwnerId == PlayerId);
            if (myEaters.Any())
            {
                MonoSingleton<CharacterManager>.Instance.MyMainEaterId = myEaters.OrderByDescending(eater => eater.FoodCount).First().EaterId;
            }
            else
            {
                MonoSingleton<CharacterManager>.Instance.MyMainEaterId = -1;
            }

            // All three frame markers start at the server's current frame, and setting firstFrame
            // here makes IsValid true only once loading is done. Example: FrameStartTimeMs T,
            // FramesDelay 3 and FrameDuration 50 put the first frame at T + 150.
            firstFrame = CurrentRenderFrame = LatestReceivedFrame = worldInfo.CurrentFrame;
            firstFrameServerTimeMs = worldInfo.FrameStartTimeMs + (WorldData.FramesDelay * WorldData.FrameDuration); // This is the number of ms that we are delaying the start frame so everyone have a chance to catch up to it.
            FishEggSpawner.GetInstance().SpawnExistingFishEggs(worldInfo.FishEggs);
            // Coins and chests already in the world when joining.
            foreach (SpecialObjectData specialObject in worldInfo.SpecialObjects)
            {
                if (specialObject.type == SpecialObjectType.COIN)
                    CoinsSpawner.GetInstance().SpawnExistingCoin(specialObject);
                else if (specialObject.type == SpecialObjectType.CLAN_CHEST)
                    Assets.EatMe.Scripts.ChestDropsSpawner.GetInstance().SpawnExistingChestsDrop(specialObject);
            }
            MonoSingleton<SeaWeedSpawner>.Instance.SpawnSeaWeed(worldInfo.SeaWeeds);
            MonoSingleton<AudioService>.Instance.PlaySoundBGLoop(Sound.BGNormal);

            // When eaters exist, loading completes only after SpawnEaters reports back; otherwise
            // it completes at once.
            eaterCount = worldInfo.Eaters == null ? 0 : worldInfo.Eaters.Length;
            if (eaterCount > 0)
            {
                MonoSingleton<CharacterManager>.Instance.SpawnEaters(worldInfo.Eaters, () =>
                {
                    Singleton<LoadingController>.Instance.LoadCompleted();
                }, null);
            }
            else
            {
                Singleton<LoadingController>.Instance.LoadCompleted();
            }

            // A stored start frame of -1 marks a new survival game: the score is reset and the
            // current frame is stored. Otherwise, if the server reports a game-over frame, the
            // camera follows the target eater and game over is shown.
            bool isNewSurvival = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SURVIVAL_START_FRAME) == -1;

            if (isNewSurvival)
            {
                Singleton<GameController>.Instance.ResetScore();
            }
            else if (worldInfo.GameOverFrame > 0)
            {
                MonoSingleton<ControllerCamera>.Instance.FollowCharacter(MonoSingleton<CharacterManager>.Instance.GetCharacterController(worldInfo.targetEaterId));
                Gameover();
            }

            if (isNewSurvival) {
                MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.SURVIVAL_START_FRAME, CurrentRenderFrame);
            }
        });
    }
        
    [PacketListener]
    private void OnReceivedGameOverData(SM_GAME_OVER packet)
    {
        // Achievements update as soon as the packet arrives; the continue cost and camera zoom
        // wait for the world to load.
        MonoSingleton<EatMe.Achievement.AchievementService>.Instance.UpdateAchievements(packet);
        ShowWorld(() =>
        {
            GameDataContainer.ContinueCostCoin = packet.resumeCostCoins;
            Debug.Log("[OnReceivedGameOverData] resume coin cost: " + packet.resumeCostCoins);

            MonoSingleton<ControllerCamera>.Instance.ZoomInAboutToDie(true);
        });
    }

    /// <summary>
    /// Utility function for showin world and preforming an action on it when its loaded.
    /// </summary>
    /// <param name="onLoaded"></param>
    private void ShowWorld(System.Action onLoaded)
    {
        // Hides the lobby, starts loading, then polls. The polled function returns true while the
        // world is still loading and false on the call that runs onLoaded.
        Singleton<LobbyController>.Instance.ShowLobby(false);
        MonoSingleton<GameLoader>.Instance.LoadGameWorld();

        MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(() =>
        {
            bool worldLoaded = MonoSingleton<GameLoader>.Instance.GameWorldLoaded;
            if (worldLoaded)
            {
                onLoaded();
            }

            return !worldLoaded;
        }, 100, false);
    }

    [PacketListener]
    private void OnSpawnEater(SM_EATER_SPAWNED packet)
    {
        // Spawned eaters are applied at the start of their frame's logic.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.SpawnNewEater == null)
        {
            wfu.SpawnNewEater = new List<SM_EATER_SPAWNED>();
        }

        wfu.SpawnNewEater.Add(packet);
    }

    [PacketListener]
    private void OnEaterSplit(SM_EATER_SPLIT packet)
    {
        // Splits of a frame are applied together in ExecuteSplitting.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.EaterSplitActions == null)
        {
            wfu.EaterSplitActions = new List<SM_EATER_SPLIT>();
        }

        wfu.EaterSplitActions.Add(packet);
    }

    [PacketListener]
    private void OnEaterLeft(SM_EATER_LEFT packet)
    {
        // Departures are applied near the end of their frame's logic.
        WorldFrameUpdate wfu = getOrCreateWorldFrameUpdate(packet.FrameNumber);

        if (wfu.EaterLeft == null)
        {
            wfu.EaterLeft = new List<SM_EATER_LEFT>();
        }

        wfu.EaterLeft.Add(packet);
    }

    [PacketListener]
    private void OnLeaderboardRefresh(SM_WORLD_LEADERBOARD packet)
    {
        // Leaderboard crowns are not tied to frames and update as soon as the packet arrives.
        MonoSingleton<CharacterManager>.Instance.UpdateCrowns(packet);
    }

    [PacketListener]
    private void OnReceivedWorldRegion(SM_WORLD_REGIONS packet)
    {
        // The regions are stored before the event fires, so its handlers read the new data.
        GameDataContainer.WorldRegionDatas = packet.regionsData;

        if (WorldRegionsUpdated != null)
        {
            WorldRegionsUpdated();
        }
    }

    #endregion

    /// <summary>
    /// The same per-frame lookup the listeners use, also reachable from other classes.
    /// </summary>
    public WorldFrameUpdate getOrCreateWorldFrameUpdate(long frame)
    {
        return frameUpdatesContainer.GetOrCreateWorldFrameUpdate(frame);
    }

    /// <summary>
    /// False on devices without touch support; otherwise true if any touch ended this frame as a
    /// single tap.
    /// </summary>
    bool DidSingleTap()
    {
        if(Input.touchSupported)
            return Input.touches.Any((Touch touch) => touch.phase == TouchPhase.Ended && touch.tapCount == 1);

        return false;
    }

    /// <summary>
    /// False without touch support; otherwise true if any touch has a tap count of 2 and a
    /// deltaTime of at most 0.75 s.
    /// </summary>
    bool DidDoubleTap()
    {
        if(Input.touchSupported)
            return Input.touches.Any((Touch touch) => touch.deltaTime <= .75f && touch.tapCount == 2);

        return false;
    }

    public void Gameover()
    {
        // An interstitial ad is shown only in PRACTICE games when ads are available and one is
        // ready; the continue screen then waits for the ad callback. In any other case, it is
        // shown at once.
        if(Singleton<GameService>.Instance.GameType == GameType.PRACTICE &&
            MonoSingleton<AdsService>.Instance.IsAvailable && 
            MonoSingleton<AdsService>.Instance.IsInterstitialAdReady)
        {
            MonoSingleton<AdsService>.Instance.InterstitialAdCallback += OnInterstitialAdCallback;
            MonoSingleton<AdsService>.Instance.Show(AdType.Interstitial);
        }
        else
        {
            Singleton<GameContinueController>.Instance.ShowGameContinue();
        }
    }

    private void OnInterstitialAdCallback(AdResult result)
    {
        // The handler unsubscribes before doing anything else, so one subscription shows the
        // continue screen once.
        MonoSingleton<AdsService>.Instance.InterstitialAdCallback -= OnInterstitialAdCallback;

        Singleton<GameContinueController>.Instance.ShowGameContinue();
    }

    private bool IsAdAvailable()
    {
        // Reports whether a rewarded video, not an interstitial, is ready.
        return MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady;
    }
    
    public void UpdateMoveTowardPoint(Vector2 point)
    {
        // Sends only when the throttle allows or a resume forced it; clearing the flag limits each
        // forced send to one packet.
        if (CanSendNewDirection() || forceSendMovementUpdate)
        {
            lastSentDirectionTime = System.DateTime.Now;
            lastPointToMoveToward = point;
            forceSendMovementUpdate = false;
            Server.INSTANCE.SendPacket(new CM_MOVE_TOWARD_POINT { x = point.x, y = point.y });
        }
    }

    public void UpdateDirection(Vector2 newDirection)
    {
        // The direction is tagged with the frame now shown and converted from a Unity vector to
        // the packet vector type.
        if (CanSendNewDirection())
        {
            lastSentDirectionTime = System.DateTime.Now;

            Server.INSTANCE.SendPacket(new CM_UPDATE_DIRECTION { CurrentFrame = CurrentRenderFrame, Direction = new Calleza.Packets.Vector2 { X = newDirection.x, Y = newDirection.y } });
        }
    }

    private bool CanSendNewDirection()
    {
        // Allows a send only when more than 10 ms have passed and the table connection is up. Both
        // movement senders share lastSentDirectionTime, so a direction sent 5 ms ago also blocks a
        // move-toward point.
        return (System.DateTime.Now - lastSentDirectionTime).TotalMilliseconds > 10 && Server.INSTANCE.IsTableConnected();
    }

    /// <summary>
    /// Set from world info and used to tell the local player's eaters from others.
    /// </summary>
    public long PlayerId { get; private set; }
}

/*
 * Drives the on-screen state of one fish in a match from server data. InitializeCharacter loads an
 * EaterData snapshot and sets up position, size, evolution, skin, effects and the coin trigger.
 * After that, FixedUpdate moves the fish while it is alive and the game is in the TABLE state: it
 * lerps the root toward a target point, turns the view along the motion and damps the size toward
 * a value derived from food count. Server-driven calls such as UpdatePosition, UpdateFoodCount,
 * Evolve, EatFood, BeEaten and ActivateSkill/DeactivateSkill change that shared state between
 * ticks. The root transform carries position, a FishScaler child carries size, and a FishView
 * child carries rotation and flip. Setting IsAlive to false runs a teardown that leaves the object
 * ready for another InitializeCharacter.
 */
using EatMe.Achievement;
using EatMe.Config;
using EatMe.DeathEffect;
using EatMe.FishCollection;
using EatMe.GameState;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Skills;
using EatMe.UI.Game;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Audio;
using BranoVex.Util;
using SmartLocalization;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using SkillType = EatMe.Skills.SkillType;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Character
{
    /// <summary>
    /// Each instance owns one fish's transform hierarchy, its skill components and its tint and
    /// scale state. The data it shows lives in eaterData, which InitializeCharacter replaces
    /// wholesale.
    /// </summary>
    public class CharacterController : MonoBehaviour
    {
        private static Color MILD_RED_COLOR = new Color(200, 000, 00);

        // Maximum allowed distance between client and server player positions.
        private static float maxClientServerPositionDifference = 5;

        // max number of frames we allow ourselfs to extrapolate.
        // any longer wouldn't make sense to use extrapolation.
        private const int MAX_EXTRAPOLATION_FRAME_COUNT = 60;

        /// <summary>
        /// Smooth time in seconds given to Mathf.SmoothDamp in UpdateScaleToTargetScale; a smaller
        /// value makes the displayed size catch up faster.
        /// </summary>
        private const float scaleDampInterval = 0.05f;
        /// <summary>
        /// Multiplied by the current scale to give the trail's start width, so a fish at scale 2
        /// draws a trail 5 units wide.
        /// </summary>
        private const float tailWidth = 2.5f;
        /// <summary>
        /// Multiplied by the current scale to give the trail lifetime in seconds; at scale 2 the
        /// trail lasts 0.6 s.
        /// </summary>
        private const float tailLength = 0.3f;

        // eater package
        private EaterData eaterData = null;

        /// <summary>
        /// UpdateFoodCount enables it for other players' fish that outgrow the local owner's
        /// smallest fish. Start reparents it under the scaler so it grows with the fish.
        /// </summary>
        public SpriteRenderer Glow;

        // self movement variables
        private Vector3 TargetMovementPosition;
        /// <summary>
        /// Start of the current lerp segment; ProcessStepToTargetPosition interpolates from here to
        /// TargetMovementPosition.
        /// </summary>
        private Vector3 StartMovementPosition;
        /// <summary>
        /// Time.time when the current segment began; the lerp fraction is measured from it.
        /// </summary>
        private float startMoveTime;
        /// <summary>
        /// Length of one server frame in seconds, derived in InitializeCharacter from
        /// WorldData.FrameDuration divided by 1000. For example, 50 becomes 0.05.
        /// </summary>
        private float frameMoveStepLength;

        // Type of the currently rendered fish
        public enum AnimationNames
        {
            Entry = 0,
            Idle,
            Swim,
            Omnom_small,
            Omnom,
            Puke,
            Merge,
        }

        /// <summary>
        /// Evolution ids 1 and 2; evolving into the second plays the eel sound, the first the
        /// jelly sound.
        /// </summary>
        [Serializable]
        public enum TestEvolveEvo
        {
            Evo_1 = 1,
            Evo_2 = 2,
        }

        /// <summary>
        /// Maximum turn in degrees per second. UpdateSpriteRotation multiplies it by the fixed time
        /// step, so a 0.02 s step allows at most 20 degrees per tick.
        /// </summary>
        private float turnSpeed = 1000;

        /// <summary>
        /// Public frame marker that the teardown resets to -1.
        /// </summary>
        public long processedAtFrame = -1;

        public FishLegendaryFx fishLegendaryFxPrefab;
        public FishRarityFx fishRarityFxPrefab;

        /// <summary>
        /// Used as a live child object rather than instantiated: Start reparents it under the
        /// scaler, and StatusShellEffect toggles it and rebinds its Animator.
        /// </summary>
        public GameObject fishShellPrefab;

        /// <summary>
        /// Spine effect object. Start hides it; an evolve shows it and DisableEvolutionEffect hides
        /// it again 1.5 s later.
        /// </summary>
        public GameObject evolutionEffect;

        /// <summary>
        /// Mirrors the flag StatusShellEffect sets. That method runs on god-mode start and expiry,
        /// on hiding the renderers and on showing them while god mode lasts.
        /// </summary>
        public bool IsFishProtectingByShell { get { return isFishProtectingByShell; } }
        private bool isFishProtectingByShell;
        /// <summary>
        /// SkeletonAnimation on evolutionEffect; each evolve restarts its "animation" track without
        /// looping.
        /// </summary>
        private Spine.Unity.SkeletonAnimation evoEffectAnimation;

        /// <summary>
        /// Seconds that the current segment's lerp takes. It is one frame duration for a plain
        /// target, or 60 frames when the target was pushed forward by a velocity. While it is zero,
        /// before the first target, both movement and rotation are skipped.
        /// </summary>
        private float moveStepLength;
        private FishRarityFx fishRarityFx;
        private FishLegendaryFx fishLengendaryFx;

        private float eatingStartTimeSeconds;

        private bool isDamageEffectActive = false;
        /// <summary>
        /// Skill components added to this GameObject on first activation. They are looked up by
        /// SkillType with Find, which returns the first match, so a repeated cast of a type reaches
        /// the component already stored.
        /// </summary>
        private List<BaseSkill> skills;
        private ControllerLayer layer;

        // at this moment we have fish with two parts - body and scaler
        // Scaling is done on Scaler to allow assign custom position to the body without considerations about the scale
        // All childs should remained in scaler place
        // All tranformation that should feets into one object should be done on the view object
        public Transform fishView;
        public Transform fishScaler;

        /// <summary>
        /// Seconds after which the pooled death effect is turned off when this fish is eaten.
        /// </summary>
        public float deathEffectLifetime;

        /// <summary>
        /// Overwritten in Awake by the first TrailRenderer among the children. InitializeCharacter
        /// shows it only for the local player's fish.
        /// </summary>
        public TrailRenderer tail;
        /// <summary>
        /// Instantiated on the first EatSeaWeed and then kept in electricEffect for later traps.
        /// </summary>
        public GameObject electricEffectPrefab;
        private ElectricEffect electricEffect;

        /// <summary>
        /// Trigger circle of radius 1.25 that InitCollider adds only to the local player's fish.
        /// BeEaten and the teardown disable it.
        /// </summary>
        private CircleCollider2D eatCoinCircleCollider;

        /// <summary>
        /// Joins name and food count with a bar; a player named "Fin" with 12 food shows "Fin|12".
        /// </summary>
        private const string DISPLAY_NAME_FORMAT = "{0}|{1}";

        // Skill that have been selected for a certain fish
        private SkillType _fishSkillType;

        /// <summary>
        /// Set while BLOW_UP is active. For the local player, EvolutionFoodCount then divides the
        /// food count by the skill's SIZE stat.
        /// </summary>
        private bool isFoodCountAmendedBySkill;

        public TestEvolveEvo EvoToTest;

        // Cooldown related to selected skill
        private float _fishSkillCooldownInSeconds;

        /// <summary>
        /// Authored local scale of the first name label. UpdateNameAndTailScale divides it by the
        /// current scale so the label keeps the same world size as the scaler grows.
        /// </summary>
        private Vector3 initialNameScale;
        /// <summary>
        /// All TextMesh children, gathered in Awake. Only element 0 is reparented under the scaler
        /// and counter-scaled, while SetName and visibility changes apply to every element.
        /// </summary>
        private List<TextMesh> playerName;

        /// <summary>
        /// Fully visible tint, used as the opaque end of fades and restored after blinking.
        /// </summary>
        public Color32 maxColor;
        /// <summary>
        /// Faded tint. ToggleFishView fades to it, and Awake bases the invisible colours on it.
        /// </summary>
        public Color32 minColor;
        /// <summary>
        /// Static, so all instances share it, and every Awake rewrites it from that instance's
        /// minColor. The local player's own invisible fish fades to alpha 0.4.
        /// </summary>
        private static Color invisibleColor;
        /// <summary>
        /// Same sharing as above; other players' invisible fish fade to alpha 0, which hides them
        /// fully.
        /// </summary>
        private static Color invisibleNotMyPlayerColor;

        public ParticleSystem bubbles;
        public Vector2 bubblerate;
        private AudioSource audioSource;

        /// <summary>
        /// Last lerp result, kept as a field because UpdateAmbientWave reads its y coordinate after
        /// ProcessStepToTargetPosition.
        /// </summary>
        private Vector3 newMovementPosition;
        private Vector3 updatedPosition;
        private Vector3 moveDirection;
        /// <summary>
        /// Half the world side length. A lerped axis whose absolute value exceeds it is not
        /// applied, and the surface sound measures depth against it.
        /// </summary>
        private float worldMaxCoord;

        private particleSize bubbleParticleSize;
        /// <summary>
        /// Handles of the ToggleFishView coroutines started by PlayBlinkEffect, so ResetBlinkEffect
        /// can stop them together.
        /// </summary>
        private List<Coroutine> blinkEffectRoutines;

        private bool IsDancePartyAffected;
        private float DancePartyRotateInAngle;
        private bool IsFlashShaderEnable;

        /// <summary>
        /// Displayed scale, damped toward targetScale on each fixed step. It is zeroed in Awake and
        /// in the teardown, so a fish grows from nothing after each initialization.
        /// </summary>
        private float currScale;
        /// <summary>
        /// Size given by the food-count curve in UpdateScale; FishScale, TargetScale and
        /// CanGetTrapped all read this rather than the displayed size.
        /// </summary>
        private float targetScale;
        /// <summary>
        /// Velocity state that SmoothDamp carries between calls.
        /// </summary>
        private float scaleDamp;

        private ArrowPointer arrowPointer;

        /// <summary>
        /// One controller per evolution, indexed by EvolutionId. Element 0 also supplies FishId
        /// whatever the current evolution is.
        /// </summary>
        public CharacterAnimationController[] EvolutionAnimationControllers;

        public Calleza.Packets.EaterData EaterData { get { return eaterData; } }
        /// <summary>
        /// For example, fish 7 at evolution 2 gives 72; ids stay distinct only while the evolution
        /// is below 10.
        /// </summary>
        public int FishEvolutionUniqueId { get { return (FishId * 10) + eaterData.evolution; } } // id player placed X 10 + actual evo. It's for correct selectrion in collection service 
        public sbyte FishId { get { return (sbyte)EvolutionAnimationControllers[0].fishType; } }
        public sbyte SkinId { get { return eaterData.SkinId; } }
        public long OwnerId { get { return eaterData.OwnerId; } }
        public long EaterId { get { return eaterData.EaterId; } }
        public int FoodEatenCount { get { return eaterData.FoodCount; } }
        /// <summary>
        /// For the local player with BLOW_UP active, the food count is divided by the current
        /// evolution skill's SIZE stat and floored, so 25 food with a stat of 2 gives 12. A stat of
        /// zero or less, any other player's fish, or no active BLOW_UP gives the raw count.
        /// </summary>
        public int EvolutionFoodCount
        {
            get
            {
                if (IsMyPlayer && isFoodCountAmendedBySkill)
                {
                    // Reads the evolution info from the collection service's selected fish set for
                    // the current evolution id.
                    var fishEvoInfo = Singleton<FishCollectionService>.Instance.SelectedFishSet.GetEvolutionInfo(eaterData.evolution);
                    var sizeOfDecrese = fishEvoInfo.skill.GetStatValue(SkillStatType.SIZE);
                    if(sizeOfDecrese > 0)
                    {
                        return Mathf.FloorToInt(FoodEatenCount / sizeOfDecrese);
                    }
                }
                return FoodEatenCount;
            }
        }
        public sbyte EvolutionId { get { return eaterData.evolution; } }
        public Vector3 FishViewEulerAngles { get { return fishView.eulerAngles; } }
        public string PlayerName { get { return eaterData.Name; } }
        /// <summary>
        /// Reads the FISH_SIZE_DIGIT config on every call, so a change shows up on the next
        /// SetName.
        /// </summary>
        public string DisplayName
        {
            get
            {
                var shouldShowSizes = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.FISH_SIZE_DIGIT);
                return shouldShowSizes ? string.Format(DISPLAY_NAME_FORMAT, this.PlayerName, this.FoodEatenCount) : this.PlayerName;
            }
        }

        /// <summary>
        /// Cached on first read. The enum's default value doubles as the "not cached" marker, so a
        /// skill type equal to that default is looked up again on every read.
        /// </summary>
        public SkillType FishSkillType
        {
            get
            {
                if (_fishSkillType == default(SkillType))
                {
                    _fishSkillType = Singleton<ServiceSkills>.Instance.GetFishSkill(FishEvolutionUniqueId);
                }
                return _fishSkillType;
            }
        }

        /// <summary>
        /// Cached the same way; a cooldown of exactly 0 is never kept and is fetched again on each
        /// call.
        /// </summary>
        public float FishSkillCooldownInSeconds
        {
            get
            {
                if (_fishSkillCooldownInSeconds == default(float))
                {
                    _fishSkillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(FishSkillType);
                }
                return _fishSkillCooldownInSeconds;
            }
        }

        // Set to true if this instance of the FishController represents an alive fish currently on the level
        private bool isAlive = false;
        /// <summary>
        /// Setting false runs the onDisable teardown every time, even when the flag is already
        /// false. Setting true only flips the flag, which InitializeCharacter does as its last
        /// setup step.
        /// </summary>
        public bool IsAlive
        {
            get
            {
                return isAlive;
            }
            set
            {
                isAlive = value;
                if (value == false)
                {
                    onDisable();
                }
            }
        }

        // is set to false if fish is in a invisibility state effect
        private bool isVisible = true;
        /// <summary>
        /// Changed through StatusInvisibleEffect; InvisibleEffectUpdate reads it to choose the fade
        /// direction.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            private set
            {
                isVisible = value;
            }
        }

        /// <summary>
        /// Inclusive comparison of server frames. With GodModeTillFrame 100, the fish is protected
        /// at render frame 100 and not at 101.
        /// </summary>
        public bool GodModeEnabled
        {
            get
            {
                return eaterData.GodModeTillFrame >= MonoSingleton<WorldService>.Instance.CurrentRenderFrame;
            }
        }

        /// <summary>
        /// Returns the target size, not the size currently displayed.
        /// </summary>
        public float FishScale { get { return targetScale; } }
        /// <summary>
        /// Compares owner ids, so every fish with the local player's owner id counts as the
        /// player's own.
        /// </summary>
        public bool IsMyPlayer { get { return eaterData.OwnerId == MonoSingleton<WorldService>.Instance.PlayerId; } }
        public float TargetScale { get { return targetScale; } }

        /// <summary>
        /// Indexed by the current evolution. Changing eaterData.evolution redirects every animation
        /// call in this class, and UpdateEvolution relies on that.
        /// </summary>
        private CharacterAnimationController animationController { get { return EvolutionAnimationControllers[EvolutionId]; } }

        internal void DeactivateSkill() { animationController.DeactivateActiveSkillAnimation(); }

        /// <summary>
        /// Builds the per-instance state that Start and InitializeCharacter need: cached
        /// components, empty skill and blink lists, the two new hierarchy objects, and the rarity
        /// effects.
        /// </summary>
        private void Awake()
        {
            arrowPointer = GetComponent<ArrowPointer>();

            tail = GetComponentInChildren<TrailRenderer>();
            playerName = GetComponentsInChildren<TextMesh>().ToList();

            layer = GetComponent<ControllerLayer>();
            bubbleParticleSize = bubbles.gameObject.AddComponent<particleSize>();
            skills = new List<BaseSkill>();
            blinkEffectRoutines = new List<Coroutine>();

            initialNameScale = playerName[0].transform.localScale;
            playerName[0].transform.localScale = initialNameScale;
            currScale = 0;

            // The chained assignment copies minColor into both statics, and each then gets its own
            // alpha.
            invisibleNotMyPlayerColor = invisibleColor = minColor;
            invisibleColor.a = 0.4f;
            invisibleNotMyPlayerColor.a = 0;

            // Placeholder snapshot so the properties that read eaterData work before
            // InitializeCharacter runs.
            eaterData = new EaterData();
            // Both objects start at the scene root; Start moves them under this transform.
            fishView = new GameObject("FishView").transform;
            fishScaler = new GameObject("FishScaler").transform;
            evoEffectAnimation = evolutionEffect.GetComponent<SkeletonAnimation>();
            // Placed under FishView so these effects rotate and flip with the body.
            fishRarityFx = GameObjectUtil.InstantiatePrefabInChildren(fishView.gameObject, fishRarityFxPrefab);
            fishLengendaryFx = GameObjectUtil.InstantiatePrefabInChildren(fishView.gameObject, fishLegendaryFxPrefab);
        }

        /// <summary>
        /// Builds the chain root, then FishScaler, then FishView, and moves the first name label,
        /// shell, glow, evolution effect and every evolution's animation into it.
        /// </summary>
        private void Start()
        {
            // Reparent everything that is inside the fish.
            // As of now, the fish has 3 children at the very edges.
            fishScaler.transform.parent = transform;
            // The scaler starts at unit size; UpdateScaleToTargetScale later overwrites it with
            // the damped size.
            SetFishScale(Vector3.one);
            fishScaler.localPosition = Vector3.zero;
            fishView.transform.parent = fishScaler.transform;
            fishView.localScale = Vector3.one;
            fishView.localPosition = Vector3.zero;

            // Only the first label follows the scaler, because UpdateNameAndTailScale
            // counter-scales just that one.
            playerName[0].transform.parent = fishScaler.transform;

            // Set all animators in the hierarchy to either disable/enable depending on what fish they represent
            for (int i = 0; i < EvolutionAnimationControllers.Length; i++)
            {
                var currentAnimationController = EvolutionAnimationControllers[i];
                currentAnimationController.SetParent(this.fishView.transform);
                // Enables only the controller for the current evolution, and only when IsAlive is
                // already true, meaning InitializeCharacter ran before this Start.
                currentAnimationController.Initialize(i == EvolutionId && IsAlive, SkinId);
            }

            fishShellPrefab.transform.parent = fishScaler.transform;

            Glow.transform.parent = fishScaler.transform;

            evolutionEffect.transform.parent = fishScaler.transform;
            // Stays hidden until an evolve shows it.
            evolutionEffect.SetActive(false);
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            // Don't update fish position for any random dead player's fish clientside.
            // This is happening because fish are still in the scene the server didn't tell us to destroy.
            // Even though this is not a huge problem, it messes up the TRAP skill which requires a fish's position.
            if (IsAlive && Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.TABLE)
            {
                // Position, rotation and scale advance only here on the physics tick. Their pace
                // therefore follows Time.time and Time.fixedDeltaTime and not the render rate.
                ProcessStepToTargetPosition();
                UpdateSpriteRotation();
                UpdateScaleToTargetScale();
            }
        }

        /// <summary>
        /// Shows or hides the current evolution and every name label. Hiding also drops the shell,
        /// while showing brings the shell back only if god mode is still running.
        /// </summary>
        void UpdateRenderersStatus(bool status, sbyte skinId)
        {
            animationController.Initialize(status, skinId);
            if (playerName != null)
            {
                playerName.ForEach(mesh => mesh.gameObject.SetActive(status));
            }
            if(!status)
            {
                StatusShellEffect(false);
            }
            else if(GodModeEnabled)
            {
                StatusShellEffect(true);
            }
        }

        /// <summary>
        /// Teardown for IsAlive = false. It stops coroutines, traps and skills, hides renderers,
        /// trail and bubbles, and turns off the coin trigger and arrow pointer. It also returns
        /// scale, rarity and glow to neutral so a later InitializeCharacter starts clean.
        /// </summary>
        void onDisable()
        {
            // Stops the blink, god-mode, evolution-effect and death-effect coroutines started on
            // this behaviour.
            StopAllCoroutines();

            FreedFromSeaWeed();
            DeactivateAllSkills();

            UpdateRenderersStatus(false, 0);
            processedAtFrame = -1;

            // Unit scaler scale with zero displayed scale makes the next initialization grow the
            // fish from 0 through SmoothDamp.
            SetFishScale(Vector3.one);
            currScale = 0;

            isDamageEffectActive = false;
            IsDancePartyAffected = false;

            bubbles.gameObject.SetActive(false);
            tail.gameObject.SetActive(false);

            SetEatCoinColliderEnable(false);

            if (IsFlashShaderEnable)
            {
                UpdateRenderersFlashAmount(0f);
            }

            // The pointer is set up only for the local player under joystick control, so it is
            // only torn down if it was set up.
            if (arrowPointer != null && arrowPointer.Initialized)
            {
                arrowPointer.OnDestroy();
            }

            fishLengendaryFx.SetActive(false);
            // Rarity is set back to COMMON rather than the effect being hidden.
            fishRarityFx.SetRarity(Rarity.COMMON);
            Glow.enabled = false;
        }

        /// <summary>
        /// Runs one ToggleFishView fade every blinkInterval, alternating direction, until
        /// totalDuration has passed, and then restores maxColor. For PlaySuperFoodEffect's 1.2 s at
        /// 0.4 s, fades start at 0, 0.4 and 0.8 s.
        /// </summary>
        IEnumerator PlayBlinkEffect(float totalDuration, float blinkInterval = .5f)
        {
            var activeBlinkDuration = 0f;
            var visible = true;
            while (activeBlinkDuration < totalDuration)
            {
                blinkEffectRoutines.Add(StartCoroutine(ToggleFishView(visible, blinkInterval)));
                yield return new WaitForSeconds(blinkInterval);
                visible = !visible;
                activeBlinkDuration += blinkInterval;
            }
            // Stops any fade still running and sets the tint back to fully visible.
            ResetBlinkEffect();
        }

        /// <summary>
        /// Stops every recorded fade coroutine, clears the list and applies maxColor.
        /// </summary>
        void ResetBlinkEffect()
        {
            if (blinkEffectRoutines.Any())
            {
                blinkEffectRoutines.ForEach(this.StopCoroutine);
                blinkEffectRoutines.Clear();
            }

            UpdateRenderers(maxColor);
        }

        IEnumerator PlayGodModeEffect()
        {
            // Remaining frames times frame length in seconds. For example, 40 frames left at a
            // FrameDuration of 50 gives 2 s of shell.
            var godModeEndTime = (eaterData.GodModeTillFrame - MonoSingleton<WorldService>.Instance.CurrentRenderFrame) * ((float)GameDataContainer.WorldData.FrameDuration / 1000);
            StatusShellEffect(true);
            yield return new WaitForSeconds(godModeEndTime);
            StatusShellEffect(false);
        }

        /// <summary>
        /// Fades the tint over totalTime seconds, one step per rendered frame. With visible true it
        /// goes from maxColor down to minColor; with false, from minColor up to maxColor. With
        /// totalTime 0 it only applies the start colour.
        /// </summary>
        IEnumerator ToggleFishView(bool visible, float totalTime = 0)
        {
            Color32 min = minColor;
            Color32 max = maxColor;

            if (visible)
            {
                min = maxColor;
                max = minColor;
            }
            var newColor = min;
            float time = 0;
            while (time < totalTime)
            {
                UpdateRenderers(newColor);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
                // On the last frame time / totalTime can pass 1; Color32.Lerp clamps it, so the
                // end colour is not overshot.
                newColor = Color32.Lerp(min, max, time / totalTime);
            }
            UpdateRenderers(newColor);
        }

        public void UpdateRenderersFlashAmount(float amount)
        {
        }

        /// <summary>
        /// Applies one tint to the current evolution's animation and to both rarity effects, so
        /// fades affect them together.
        /// </summary>
        void UpdateRenderers(Color color)
        {
            animationController.SetColor(color);
            fishRarityFx.SetColor(color);
            fishLengendaryFx.SetColor(color);
        }

        /// <summary>
        /// Interpolates from StartMovementPosition toward TargetMovementPosition by elapsed time
        /// over moveStepLength. Vector3.Lerp clamps the fraction, so after the segment ends the
        /// fish holds at the target until the next update. For example, with a 0.05 s step the fish
        /// is halfway 0.025 s after the segment began.
        /// </summary>
        void ProcessStepToTargetPosition()
        {
            if (moveStepLength > 0)
            {
                // moveStepLength is positive here because of the guard above, so this division is
                // safe.
                var fraction = (Time.time - startMoveTime) / moveStepLength;
                newMovementPosition = Vector3.Lerp(StartMovementPosition, TargetMovementPosition, fraction);
                updatedPosition = transform.position;

                // Each axis is applied on its own; a NaN or out-of-world value leaves only that
                // axis where it was. The z coordinate is never changed.
                if (!float.IsNaN(newMovementPosition.x) && Math.Abs(newMovementPosition.x) <= worldMaxCoord)
                {
                    updatedPosition.x = newMovementPosition.x;
                }
                if (!float.IsNaN(newMovementPosition.y) && Math.Abs(newMovementPosition.y) <= worldMaxCoord)
                {
                    updatedPosition.y = newMovementPosition.y;
                }
                
                // if we are moving
                if (transform.position != updatedPosition)
                {
                    PlaySwimAnimation();
                    UpdateAmbientWave();
                }

                transform.position = updatedPosition;
            }
        }

        /// <summary>
        /// Turns FishView toward the segment's direction by at most turnSpeed times the fixed step
        /// per tick. The difference check lets it turn only on segments built from a nonzero
        /// velocity, which last 60 frames. One-frame steps keep the current heading.
        /// </summary>
        void UpdateSpriteRotation()
        {
            if (moveStepLength > 0)
            {
                moveDirection = TargetMovementPosition - StartMovementPosition;
                if (moveDirection != Vector3.zero && Math.Abs(moveStepLength - frameMoveStepLength) > 0.01)
                {
                    float angle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;

                    fishView.rotation = Quaternion.RotateTowards(fishView.rotation, Quaternion.Euler(0, 0, angle), turnSpeed * Time.fixedDeltaTime);

                    // Only Z rotation is applied here, so the magnitude equals the Z angle in [0,
                    // 360). Between 90 and 270 the fish faces left, and flipping Y keeps the
                    // sprite upright.
                    if (Mathf.Abs(fishView.eulerAngles.magnitude) > 90 && Mathf.Abs(fishView.eulerAngles.magnitude) < 270)
                    {
                        fishView.localScale = new Vector3(1, -1, 1);
                    }
                    else
                    {
                        fishView.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a new snapshot and rebuilds the visible fish from it. Frame length and world
        /// bounds are read before positioning, and the target scale is computed before the first
        /// damp step. Renderers are shown before the evolution controllers are switched, and
        /// IsAlive is set only after all setup.
        /// </summary>
        public void InitializeCharacter(EaterData _eaterData)
        {
            eaterData = _eaterData;

            // FrameDuration is divided by 1000 to give seconds; 50 becomes 0.05.
            frameMoveStepLength = (float)GameDataContainer.WorldData.FrameDuration / 1000;
            worldMaxCoord = GameDataContainer.WorldData.WorldWidthAndHeight / 2f;

            SetName(DisplayName);

            SetupStartPosition();
            ResetAnimator();
            // The target comes first so the single damp step below moves toward it from the
            // current displayed scale, which is 0 after Awake or teardown.
            UpdateScale();
            UpdateScaleToTargetScale();

            UpdateRenderersStatus(true, SkinId);
            UpdateRenderers(maxColor);
            UpdateEvolution(EvolutionId);

            InitCollider();

            // Trail and bubbles appear only on the local player's fish.
            tail.gameObject.SetActive(IsMyPlayer);
            bubbles.gameObject.SetActive(IsMyPlayer);

            fishRarityFx.SetRarity(_eaterData.Rarity);
            fishLengendaryFx.SetActive(_eaterData.Rarity == Rarity.LEGENDARY);

            // While god mode lasts, the shell shows until its end frame; otherwise any shell left
            // from earlier use is removed.
            if (GodModeEnabled)
            {
                StartCoroutine(PlayGodModeEffect());
            }
            else
            {
                StatusShellEffect(false);
            }

            IsAlive = true;

            if (IsMyPlayer)
            {
                Debug.LogFormat("InitializeCharacter Evolution:{0} | Food:{1} | Target Scale:{2}<<{3} | Current Scale:{4} | EaterId:{5}", EvolutionId, FoodEatenCount, this.targetScale, this.currScale, fishScaler.localScale, EaterId);
                if (arrowPointer != null)
                {
                    // The arrow pointer follows the joystick, so it is only used with joystick control.
                    if (MonoSingleton<EatMe.Movement.MovementControls>.Instance.GetCurrentMovementType() == EatMe.Movement.MovementType.JOYSTICK)
                    {
                        arrowPointer.Initialize(fishScaler);
                    }
                }
                else
                {
                    Debug.LogWarning("CharacterController()->InitializeCharacter() - Could not find ArrowPointer component.");
                }
            }
        }

        private void UpdateSkin(sbyte skinId)
        {
            animationController.SetSkinId(skinId);
        }

        /// <summary>
        /// Without evolve, it enables only the controller at the new index and stores it. With
        /// evolve, the current controller plays its evolve animation, and the switch happens in
        /// that animation's callback.
        /// </summary>
        private void UpdateEvolution(sbyte evolutionId, bool evolve = false)
        {
            if (IsMyPlayer)
                Debug.LogFormat("UpdateEvolution: {0} >> {1} | evolve:{2}", this.EvolutionId, evolutionId, evolve);
            if (evolve)
            {
                // The callback plays the Spine effect and hides it 1.5 s later, then hides the old
                // controller. It changes eaterData.evolution, which redirects animationController,
                // then shows the new controller, reskins it and plays merge.
                animationController.PlayEvolveAnimation(() =>
                {
                    evolutionEffect.SetActive(true);
                    evoEffectAnimation.state.SetAnimation(0, "animation", false);
                    StartCoroutine(DisableEvolutionEffect(1.5f));
                    animationController.SetActive(false);
                    // From this line on, animationController refers to the new evolution's
                    // controller.
                    eaterData.evolution = evolutionId;
                    animationController.SetActive(true);
                    animationController.SetSkinId(SkinId);
                    animationController.PlayMergeAnimation();

                    // Evolution id 2 plays the eel sound; any other id plays the jelly sound.
                    MonoSingleton<AudioService>.Instance.PlaySound((evolutionId == (int)TestEvolveEvo.Evo_2 ? Sound.FishEvolveEel : Sound.FishEvolveJelly));
                });
            }
            else
            {
                // This runs before the field is updated, so the loop compares against the
                // argument, not EvolutionId.
                for (int i = 0; i < EvolutionAnimationControllers.Length; i++)
                    EvolutionAnimationControllers[i].Initialize(i == evolutionId, SkinId);
                eaterData.evolution = evolutionId;
            }
        }

        IEnumerator DisableEvolutionEffect(float delay)
        {
            yield return new WaitForSeconds(delay);
            evolutionEffect.SetActive(false);
        }

        /// <summary>
        /// Places the fish at the snapshot's start position unless either coordinate is NaN; in
        /// that case StartMovementPosition keeps its old value. It then aims at the end position
        /// with the snapshot's velocity.
        /// </summary>
        void SetupStartPosition()
        {
            var velocity = eaterData.Velocity;
            Vector3 _velocity = new Vector3(velocity.X, velocity.Y);
            Vector3 start = new Vector3(eaterData.StartPosition.X, eaterData.StartPosition.Y);
            Vector3 end = new Vector3(eaterData.EndPosition.X, eaterData.EndPosition.Y);

            if (!float.IsNaN(start.x) && !float.IsNaN(start.y))
            {
                StartMovementPosition = start;
                transform.position = start;
            }

            SetTargetMovementPosition(end, _velocity);
        }

        /// <summary>
        /// Set new transform position 
        /// (in user unity logic transform is a fish and scaler objects)
        /// (all transformations that are applicable to all fish parts should be done on the FishView object)
        /// (Body position can be changed without concern about the size of the body)
        /// </summary>
        /// <param name="startPosition">Position reported as the current one</param>
        /// <param name="endPosition">Position that we want to go</param>
        /// <param name="velocity">Velocity</param>
        public void UpdatePosition(Vector3 startPosition, Vector2 endPosition, Vector3 velocity)
        {
            // Updates for dead fish are ignored.
            if (IsAlive)
            {
                // first set the current position to be in the exact position that client believes it is
                ProcessStepToTargetPosition();

                // Snaps to the server's start only when the client has drifted more than 5 units.
                // For example, client at (0,0) and server at (3,4) is exactly 5 apart, so there is
                // no snap and the next segment starts from the client position.
                if ((transform.position - startPosition).magnitude > maxClientServerPositionDifference)
                {
                    transform.position = startPosition;
                }

                // after that we set the target position
                StartMovementPosition = transform.position;
                // Starts the new segment from wherever the fish now is, so small corrections are
                // absorbed into motion rather than snapped.
                SetTargetMovementPosition(endPosition, velocity);
            }
        }

        /// <summary>
        /// Begins a new lerp segment at Time.time. A zero velocity targets the given point, reached
        /// in one frame length. A nonzero velocity pushes the target forward and stretches the
        /// segment to 60 frames, so the fish keeps drifting along the velocity when no update
        /// arrives.
        /// </summary>
        void SetTargetMovementPosition(Vector2 position, Vector3 velocity)
        {
            TargetMovementPosition = position;
            startMoveTime = Time.time;

            if (velocity.magnitude != 0)
            {
                const int extrapolationStepMultiplyer = 1;
                // The offset is velocity × 60 × FrameDuration. For example, velocity (0.01, 0)
                // with FrameDuration 50 moves the target 30 units along x over a 3 s segment (60 ×
                // 0.05 s).
                TargetMovementPosition += velocity * MAX_EXTRAPOLATION_FRAME_COUNT * extrapolationStepMultiplyer * GameDataContainer.WorldData.FrameDuration;
                moveStepLength = frameMoveStepLength * MAX_EXTRAPOLATION_FRAME_COUNT;
            }
            else
            {
                moveStepLength = frameMoveStepLength;
            }
        }

        /// <summary>
        /// Hides the electric effect if one was ever created and stops the electric animation;
        /// ResumeMovement and the teardown both use this.
        /// </summary>
        public void FreedFromSeaWeed()
        {

            if (electricEffect != null)
            {
                electricEffect.SetActive(false);
            }
            animationController.PlayElectricEffect(false);
        }

        public void EatSeaWeed()
        {
            // At the moment this assets has only a spawner for one electric effect object 
            // (when_trap_caught it says that every fish will have this effect)
            if (electricEffect == null)
            {
                // Created once and reused. It is parented at the fish origin with unit local
                // scale.
                var effectObject = Instantiate(electricEffectPrefab);
                electricEffect = effectObject.GetComponent<ElectricEffect>();
                electricEffect.transform.SetParent(transform);
                electricEffect.transform.localPosition = Vector3.zero;
                electricEffect.transform.localScale = Vector3.one;
            }

            electricEffect.SetActive(true);
            // Particle size is taken from the root transform's absolute x scale.
            electricEffect.SetParticleSize(Mathf.Abs(transform.localScale.x));
            animationController.PlayElectricEffect(true);

            if(IsMyPlayer)
            {
                MonoSingleton<AudioService>.Instance.PlaySound(Sound.FishBombTrapped);
                MonoSingleton<AchievementService>.Instance.UpdateBombTrappCount(1);
            }
        }
        #region Animations
        /// <summary>
        /// Stores the new count, recomputes the target size and refreshes the label. For other
        /// players' fish with RED_GLOW on, the glow shows when this fish has more food than the
        /// local owner's smallest fish: smallest 10 and this fish 11 gives a glow, 10 does not.
        /// </summary>
        public void UpdateFoodCount(short newFoodCount)
        {
            eaterData.FoodCount = newFoodCount;
            UpdateScale();
            SetName(DisplayName);

            if(!IsMyPlayer && MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.RED_GLOW))
            {
                int smallestFish = MonoSingleton<CharacterManager>.Instance.GetSmallestFoodCountForOwner(MonoSingleton<WorldService>.Instance.PlayerId);

                Glow.enabled = smallestFish < newFoodCount;
            }
            else
            {
                Glow.enabled = false;
            }

            // The rarity glow shows only while the red glow is off, so the two never display
            // together.
            fishRarityFx.EnableRarityGlow(!Glow.enabled);
        }

        public void EatFood(FoodType foodType)
        {
            // If the character has switched to dash attack mode, it shouldn't be able to eat food.
            if (IsSkillActivated(SkillType.DASH_ATTACK))
            {
                return;
            }

            // The animation plays on every fish; sound and GameController food bookkeeping run
            // only for the local player's fish.
            PlayEatingAnimation(foodType);
            if (IsMyPlayer)
            {
                MonoSingleton<AudioService>.Instance.PlaySoundFxForEating(foodType, (FishType)FishId);
                Singleton<GameController>.Instance.EatFood(foodType);
            }
        }

        /// <summary>
        /// Starts the death effect, disables the coin trigger, stops the surface sound for the
        /// local player and hides the glow. IsAlive is left unchanged here.
        /// </summary>
        public void BeEaten(bool showDeathAnimation = true)
        {
            StartCoroutine(StartPlayerEatenEffect(showDeathAnimation));

            SetEatCoinColliderEnable(false);

            if(IsMyPlayer)
            {
                MonoSingleton<AudioService>.Instance.StopLoopSound(Sound.AmbientWave);
            }
            Glow.enabled = false;
        }

        /// <summary>
        /// Handled as eating Poop, which gives a damage flash and, for the local player, the egg
        /// counter. An active dash attack blocks it as it blocks any food.
        /// </summary>
        public void BeBite()
        {
            EatFood(FoodType.Poop);
        }
        #endregion

        /// <summary>
        /// Takes one SmoothDamp step toward targetScale per call. The scaler gets that size times
        /// 2.6, keeping the signs of the root's x and y scale. Once SmoothDamp lands exactly on the
        /// target, nothing is rewritten until the target changes.
        /// </summary>
        void UpdateScaleToTargetScale()
        {
            if (targetScale != currScale)
            {
                currScale = Mathf.SmoothDamp(currScale, targetScale, ref scaleDamp, scaleDampInterval);

                SetFishScale(new Vector3(Mathf.Sign(transform.localScale.x) * currScale, Mathf.Sign(transform.localScale.y) * currScale, 1) * 2.6f);

                UpdateNameAndTailScale();
            }
        }

        void SetFishScale(Vector3 scale)
        {
            fishScaler.localScale = scale;
        }

        /// <summary>
        /// Trail width and lifetime grow with the displayed scale, bubbles follow it, and the first
        /// name label is divided by it to cancel the scaler's growth.
        /// </summary>
        void UpdateNameAndTailScale()
        {
            if (tail != null)
            {
                tail.startWidth = currScale * tailWidth;
                tail.time = tailLength * currScale;
            }

            bubbleParticleSize.SetParticleSize(currScale);

            playerName[0].transform.localScale = initialNameScale / currScale;
        }

        /// <summary>
        /// targetScale = C1 + C2 × (1 − C3^(food / C4)). With C3 between 0 and 1 this starts at C1
        /// with no food and approaches C1 + C2 as food grows. For example, C1 0.5, C2 1.5, C3 0.5,
        /// C4 100 and 100 food give 0.5 + 1.5 × 0.5 = 1.25.
        /// </summary>
        void UpdateScale()
        {
            var settings = GameDataContainer.SettingsData;
            targetScale = (float)(settings.ScaleConstant1 + settings.ScaleConstant2 * (1 - Math.Pow(settings.ScaleConstant3, eaterData.FoodCount / settings.ScaleConstant4)));
        }

        public void AddSpriteRenderers(Renderer[] arr)
        {
            layer.AddSpriteRenderers(arr);
        }

        /// <summary>
        /// Skips the renderer update when the requested layer is already current.
        /// </summary>
        public void UpdateLayer(int baseLayer)
        {
            if (layer != null && layer.CurrentLayer != baseLayer)
            {
                layer.UpdateRenderers(baseLayer);
            }
        }

        /// <summary>
        /// Adds the trigger at most once, only for the local player's fish, then enables it only
        /// for the local player. A reused object holding another owner's fish keeps any earlier
        /// component but disabled.
        /// </summary>
        private void InitCollider()
        {
            if (IsMyPlayer && eatCoinCircleCollider == null)
            {
                eatCoinCircleCollider = gameObject.AddComponent<CircleCollider2D>();
                eatCoinCircleCollider.radius = 1.25f;
                eatCoinCircleCollider.isTrigger = true;
            }

            SetEatCoinColliderEnable(IsMyPlayer);
        }

        private void SetEatCoinColliderEnable(bool flag)
        {
            if (eatCoinCircleCollider != null)
            {
                eatCoinCircleCollider.enabled = flag;
            }
        }

        /// <summary>
        /// Hides the current evolution and places a pooled death effect, fetched by EaterId, at the
        /// fish position with no rotation. The effect is sized from the scaler and switched off
        /// after deathEffectLifetime. With playAnimation false it does nothing.
        /// </summary>
        IEnumerator StartPlayerEatenEffect(bool playAnimation = true)
        {
            if (playAnimation)
            {
                animationController.SetActive(false);

                var deathEffect = FishDeathEffectSpawner.GetInstance().GetDeathEffect(EaterId);
                deathEffect.transform.position = transform.position;
                deathEffect.transform.rotation = Quaternion.identity;
                deathEffect.SetSize(fishScaler.localScale);

                deathEffect.SetActive(true);
                deathEffect.DisableDeathEffect(deathEffectLifetime);

                yield return null;
            }
        }

        /// <summary>
        /// Picks the animation by food type, and only while the GameObject is active in the
        /// hierarchy. Algae and coins give the small bite, fish the full bite plus an achievement
        /// count, Poop a damage flash plus the egg count, and Myself the merge animation. Other
        /// types play nothing.
        /// </summary>
        private void PlayEatingAnimation(FoodType type)
        {
            if (IsAnimatorActive())
            {
                switch (type)
                {
                    case FoodType.Algea:
                    case FoodType.Coin:
                        if (IsMyPlayer)
                        {
                        }
                        animationController.PlaySmallEatAnimation();
                        break;
                    case FoodType.Fish:
                        if (IsMyPlayer)
                        {
                            MonoSingleton<AchievementService>.Instance.UpdateEatFishCount(1);
                        }
                        animationController.PlayEatAnimation();
                        break;
                    case FoodType.Poop:
                        animationController.PlayDamageFlashEffect();
                        if (IsMyPlayer)
                        {
                            MonoSingleton<AchievementService>.Instance.UpdateEatEggCount(1);
                        }
                        break;
                    case FoodType.Myself:
                        animationController.PlayMergeAnimation();
                        break;
                }
            }
        }

        // Resets the animator to the default state of idle.
        private void ResetAnimator()
        {
            // Reinitializes the current evolution and gives every evolution the hat, so an evolve
            // keeps it; the hat slot shows only for a positive HatId.
            if (IsAnimatorActive())
            {
                animationController.Initialize(true, SkinId);
                foreach (var animationPlayer in EvolutionAnimationControllers)
                {
                    animationPlayer.SetHatVisibleConfig(eaterData.HatId > 0);
                    animationPlayer.SetHat(eaterData.HatId);
                }
            }
        }

        // called when the fish is moving across the level.
        private void PlaySwimAnimation()
        {
            if (IsAnimatorActive())
            {
                animationController.PlaySwimmingAnimation();
            }
        }

        // called when the fish is idle on the level.
        private void StopSwimAnimation()
        {
            if (IsAnimatorActive())
            {
                animationController.PlayIdleAnimation();
            }
        }

        /// <summary>
        /// Writes the same text to every label, including copies not reparented under the scaler.
        /// </summary>
        void SetName(string nameStr)
        {
            if (playerName != null)
            {
                playerName.ForEach(t => t.text = nameStr);
            }
        }

        /// <summary>
        /// Compares the target size, not the displayed one, with SeaWeedAffectingRadius, so a fish
        /// still growing toward a large target already counts.
        /// </summary>
        public bool CanGetTrapped()
        {
            return Mathf.Abs(targetScale) >= GameDataContainer.WorldData.SeaWeedAffectingRadius;
        }

        public void ResumeMovement()
        {
            FreedFromSeaWeed();
        }

        #region ICompare implementation

        /// <summary>
        /// Returns 1 if larger or -1 if smaller than what it's compared to.
        /// </summary>
        /// <param name="next"></param>
        /// <returns></returns>
        public int Compare(CharacterController next)
        {
            // Food count decides first, and equal counts fall back to EaterId, so only equal ids
            // return 0. For example, 10 against 10 food with ids 3 and 5 gives -1.
            int result = this.FoodEatenCount.CompareTo(next.FoodEatenCount);
            return result != 0 ? result : this.EaterId.CompareTo(next.EaterId);
        }

        /// <summary>
        /// Ties return 1, never 0; 10 food against 10 gives 1, against 11 gives -1.
        /// </summary>
        public int Compare(int food)
        {
            return this.FoodEatenCount >= food ? 1 : -1;
        }
        #endregion

        /// <summary>
        /// Animation calls are skipped whenever this GameObject or any parent is inactive.
        /// </summary>
        bool IsAnimatorActive()
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Close means within BigFishDangerDistance plus the other fish's absolute root x scale.
        /// For example, a distance of 3 and a scale of 2 give a 5-unit radius.
        /// </summary>
        public bool IsBigFishClose(CharacterController characterController)
        {
            return Mathf.Abs(Vector3.Distance(characterController.transform.position, transform.position)) <= (GameDataContainer.WorldData.BigFishDangerDistance + Mathf.Abs(characterController.transform.localScale.x));
        }

        /// <summary>
        /// Counts as big when this fish's absolute root x scale is at least the other's times
        /// BigFishDangerScale. With a factor of 1.2 and the other at 1, this fish needs 1.2 or
        /// more.
        /// </summary>
        public bool IsBigFish(CharacterController playerFish)
        {
            return (Mathf.Abs(transform.localScale.x) >= (Mathf.Abs(playerFish.transform.localScale.x) * GameDataContainer.WorldData.BigFishDangerScale));
        }

        /// <summary>
        /// Runs for the local player only. Above 90% of worldMaxCoord on the positive y side, while
        /// the timer has time left, the wave loop plays, with volume rising exponentially toward
        /// the default volume near the edge; elsewhere the loop stops. For example, worldMaxCoord
        /// 100 and y 95 give progress 0.5 and volume × 2^-5, about 3%.
        /// </summary>
        void UpdateAmbientWave()
        {
            if (IsMyPlayer)
            {
                float waterMaxY = worldMaxCoord * 0.9f;
                if (Math.Abs(newMovementPosition.y) >= waterMaxY && newMovementPosition.y > 0 && MonoSingleton<TimerMode>.Instance.RemainingSec > 0)
                {
                    float maxDiff = worldMaxCoord - waterMaxY;
                    float oneDiff = Math.Abs(newMovementPosition.y) - waterMaxY;
                    float progress = oneDiff / maxDiff;
                    var value = MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME);
                    var volume = easeInExpo(0, value, progress);
                    MonoSingleton<AudioService>.Instance.PlayLoopSound(Sound.AmbientWave, 0, 1, volume);
                }
                else
                {
                    MonoSingleton<AudioService>.Instance.StopLoopSound(Sound.AmbientWave);
                }
            }
        }

        /// <summary>
        /// Exponential ease-in. At value 1 it returns end, but at value 0 it returns start + (end −
        /// start)/1024, not exactly start.
        /// </summary>
        private float easeInExpo(float start, float end, float value)
        {
            end -= start;
            return end * Mathf.Pow(2, 10 * (value - 1)) + start;
        }

        /// <summary>
        /// Ranks 1 to 3 put that rank's crown on every evolution; any other rank restores the owned
        /// hat.
        /// </summary>
        public void SetCrown(int rank)
        {
            var isTop3 = rank > 0 && rank <= 3;

            Array.ForEach(EvolutionAnimationControllers, evo =>
            {
                if (isTop3)
                {
                    evo.SetCrown(rank);
                }
                else
                {
                    evo.SetHat(eaterData.HatId);
                }
                // Always show a hat if the fish has obtained one.
                evo.SetHatVisibleConfig(eaterData.HatId > 0 || isTop3);
            });
        }

        /// <summary>
        /// Narrows the value to sbyte, which wraps outside −128..127; the result becomes the index
        /// into EvolutionAnimationControllers.
        /// </summary>
        public void Evolve(int evolve)
        {
            UpdateEvolution((sbyte)evolve, true);
        }

        /// <summary>
        /// Sends a skill event to its handler by type. Without a packet, effectTimeInSec is −1 and
        /// caster is null, while isMyPlayerCaster is still computed from the casterId argument.
        /// Some cases also play an animation on this fish after the handler.
        /// </summary>
        public void ActivateSkill(SkillType skillType, short casterId, SM_SKILL_CAST skillCastPacket = null)
        {
            float effectTimeInSec = skillCastPacket == null ? -1 : skillCastPacket.effectTimeInSec;

            bool isMyPlayerCaster = IsMyPlayerCaster(casterId);
            CharacterController caster = (skillCastPacket == null ? null : MonoSingleton<CharacterManager>.Instance.GetCharacterController(skillCastPacket.casterId));
            switch (skillType)
            {
                case SkillType.CONFUSION:
                    ActivateConfusion(isMyPlayerCaster, skillCastPacket, caster);
                    break;
                case SkillType.FRONT_POO_EXPLOSION:
                case SkillType.POO_EXPLOSION_BOMB:
                    ActivatePooExplosion(isMyPlayerCaster, caster);
                    break;
                case SkillType.POO:
                    ActivatePooSkill(isMyPlayerCaster, caster);
                    break;
                case SkillType.INVISIBLE:
                    ActivateInvisibilitySkill(isMyPlayerCaster, caster, effectTimeInSec);
                    animationController.ActivateSkill();
                    break;
                case SkillType.SPEED_UP:
                    ActiveSuperSpeed(isMyPlayerCaster, caster, effectTimeInSec);
                    animationController.ActivateSkill();
                    break;
                case SkillType.BLOW_UP:
                    // Setting the flag before activation makes EvolutionFoodCount report the
                    // amended count while the skill runs.
                    this.isFoodCountAmendedBySkill = true;
                    ActivateBlowUp(isMyPlayerCaster, caster, effectTimeInSec);
                    animationController.ActivateSkill();
                    break;
                case SkillType.SMOKE:
                    ActivateSmokeSkill(isMyPlayerCaster, caster, effectTimeInSec);
                    animationController.PlaySkillAnimation();
                    break;
                case SkillType.DASH_ATTACK:
                    ActivateDashAttackSkill(isMyPlayerCaster, caster, effectTimeInSec);
                    animationController.ActivateSkill();
                    break;
                case SkillType.LURE:
                    ActivateLureSkill(isMyPlayerCaster, caster, effectTimeInSec);
                    // Only MANDARIN shows an active-skill animation for LURE; DeactivateSkill
                    // makes the same check to stop it.
                    if(this.FishId == (int)FishType.MANDARIN)
                    {
                        animationController.ActivateSkill();
                    }
                    break;
                case SkillType.FOOD_POISON:
                    ActiveFoodPoison(isMyPlayerCaster, skillCastPacket, caster);
                    animationController.PlaySkillAnimation();
                    break;
                case SkillType.TORPEDO:
                    ActiveTorpedo(isMyPlayerCaster, caster);
                    animationController.PlaySkillAnimation();
                    break;
                case SkillType.TORPEDO_SHOCKWAVE:
                    // A shockwave only flashes the fish; no skill component is created for it.
                    ActiveTorpedoShockwave();
                    break;
                case SkillType.POO_ELECTRIC_BOMB:
                    ActivatePooElectric(isMyPlayerCaster, caster);
                    break;
                case SkillType.SHELL:
                    ActivateShellSkill(isMyPlayerCaster, caster, effectTimeInSec);
                    break;
                case SkillType.PULL_HOOK:
                    ActivateFishHook(isMyPlayerCaster, caster);
                    break;
                case SkillType.FOOD_SPAWNER:
                    ActivateFoodSpawner(isMyPlayerCaster, caster);
                    break;
                case SkillType.LIVING_SHADOW:
                    ActivateLivingShadow(isMyPlayerCaster, skillCastPacket, caster);
                    break;
                case SkillType.SUICIDE_ATTACK:
                    ActivateSuicideBomb(isMyPlayerCaster, skillCastPacket, caster);
                    break;
                case SkillType.TELEPORTATION:
                    ActivateTeleportation(isMyPlayerCaster, caster);
                    break;
                case SkillType.DANCE_PARTY:
                    // The packet is cast with as, so a packet that is not an area packet arrives
                    // as null, and the handler then uses radius 0 with the caster flag off.
                    ActivateDanceParty(isMyPlayerCaster, skillCastPacket as SM_AREA_SKILL_CAST, caster);
                    break;
                case SkillType.SOLAR_FLARE:
                    ActivateSolarFlare(isMyPlayerCaster, skillCastPacket as SM_AREA_SKILL_CAST, caster);
                    break;
                case SkillType.SHRINK:
                    ActivateShrinkDown(isMyPlayerCaster, caster, effectTimeInSec);
                    break;
                default:
                    Debug.LogWarning("SkillType not supported: " + skillType);
                    break;
            }
        }

        /// <summary>
        /// Finds the first component of that type. If there is none, nothing happens, because the
        /// overload below ignores null.
        /// </summary>
        public void DeactivateSkill(SkillType skillType)
        {
            DeactivateSkill(skills.Find(s => s.SkillType == skillType));
        }

        /// <summary>
        /// Only active skills are stopped. Each type calls the generic deactivation with its
        /// concrete class. The types that started an active-skill animation in ActivateSkill
        /// (INVISIBLE, SPEED_UP, BLOW_UP, DASH_ATTACK and LURE on MANDARIN) stop it here.
        /// </summary>
        void DeactivateSkill(BaseSkill skill)
        {
            if (skill != null && skill.IsSkillActive)
            {
                switch (skill.SkillType)
                {
                    case SkillType.CONFUSION:
                        skill.DeactivateSkill<SkillConfusion>();
                        break;
                    case SkillType.POO_EXPLOSION_BOMB:
                    case SkillType.FRONT_POO_EXPLOSION:
                        skill.DeactivateSkill<SkillPooExplosion>();
                        break;
                    case SkillType.POO_ELECTRIC_BOMB:
                        skill.DeactivateSkill<SkillPooElectric>();
                        break;
                    case SkillType.POO:
                        skill.DeactivateSkill<SkillPoo>();
                        break;
                    case SkillType.INVISIBLE:
                        skill.DeactivateSkill<SkillInvisible>();
                        animationController.DeactivateActiveSkillAnimation();
                        break;
                    case SkillType.SHELL:
                        skill.DeactivateSkill<SkillShell>();
                        break;
                    case SkillType.PULL_HOOK:
                        skill.DeactivateSkill<SkillHook>();
                        break;
                    case SkillType.LIVING_SHADOW:
                        skill.DeactivateSkill<SkillLivingShadow>();
                        break;
                    case SkillType.SPEED_UP:
                        skill.DeactivateSkill<SkillSuperSpeed>();
                        animationController.DeactivateActiveSkillAnimation();
                        break;
                    case SkillType.FOOD_SPAWNER:
                        skill.DeactivateSkill<SkillSuperFood>();
                        break;
                    case SkillType.SUICIDE_ATTACK:
                        skill.DeactivateSkill<SkillSuicideAttack>();
                        break;
                    case SkillType.BLOW_UP:
                        // Clearing the flag first returns EvolutionFoodCount to the raw count.
                        this.isFoodCountAmendedBySkill = false;
                        skill.DeactivateSkill<SkillBlowUp>();
                        animationController.DeactivateActiveSkillAnimation();
                        break;
                    case SkillType.DANCE_PARTY:
                        skill.DeactivateSkill<SkillDanceParty>();
                        break;
                    case SkillType.TELEPORTATION:
                        skill.DeactivateSkill<SkillTeleportation>();
                        break;
                    case SkillType.SOLAR_FLARE:
                        skill.DeactivateSkill<SkillSolarFlare>();
                        break;
                    case SkillType.SHRINK:
                        skill.DeactivateSkill<SkillShrink>();
                        break;
                    case SkillType.SMOKE:
                        skill.DeactivateSkill<SkillSmoke>();
                        break;
                    case SkillType.DASH_ATTACK:
                        skill.DeactivateSkill<SkillDashAttack>();
                        animationController.DeactivateActiveSkillAnimation();
                        break;
                    case SkillType.LURE:
                        skill.DeactivateSkill<SkillLure>();
                        if (this.FishId == (int)FishType.MANDARIN)
                        {
                            animationController.DeactivateActiveSkillAnimation();
                        }
                        break;
                    case SkillType.FOOD_POISON:
                        skill.DeactivateSkill<SkillFoodPoison>();
                        break;
                    case SkillType.TORPEDO:
                        skill.DeactivateSkill<SkillTorpedo>();
                        break;
                    default:
                        Debug.LogWarning("Skill type not supported: " + skill.SkillType);
                        break;
                }
            }
        }

        /// <summary>
        /// For INVISIBLE, SkillInvisible's parameterless DeactivateSkill runs first. The common
        /// path then runs for every skill, and it still acts only on skills that report themselves
        /// active.
        /// </summary>
        public void DeactivateAllSkills()
        {
            skills.ForEach(skill =>
            {
                if (skill.SkillType == SkillType.INVISIBLE)
                {
                    var invisibilitySkill = skill as SkillInvisible;
                    invisibilitySkill.DeactivateSkill();
                }
                DeactivateSkill(skill);
            });
        }

        /// <summary>
        /// true means invisibility has started, so the fish is marked not visible.
        /// </summary>
        public void StatusInvisibleEffect(bool _enabled)
        {
            if (_enabled)
            {
                isVisible = false;
            }
            else
            {
                isVisible = true;
            }
        }

        /// <summary>
        /// One fade step driven by ratio from 0 to 1. While visible it fades from the invisible
        /// colour up to maxColor; while invisible, from maxColor down to it. The glow is red while
        /// visible and clear while invisible, and other players' labels follow visibility only
        /// while alive.
        /// </summary>
        public void InvisibleEffectUpdate(float ratio)
        {
            UpdateRenderers(IsVisible ? Color.Lerp(IsMyPlayer ? invisibleColor : invisibleNotMyPlayerColor, maxColor, ratio) : Color.Lerp(maxColor, IsMyPlayer ? invisibleColor : invisibleNotMyPlayerColor, ratio));
            if (Glow != null)
            {
                Glow.color = isVisible ? Color.red : Color.clear;
            }
            else
            {
                Debug.LogWarningFormat("CharacterController : Glow is null for some reason : {0}", this.name);
            }

            if (playerName != null && !IsMyPlayer && IsAlive)
            {
                playerName.ForEach(t => t.gameObject.SetActive(isVisible));
            }
        }

        public void StatusShellEffect(bool _enabled)
        {
            // Only this method sets the flag and the shell's active state, and it always sets them
            // together.
            isFishProtectingByShell = _enabled;

            fishShellPrefab.SetActive(_enabled);

            // Rebind the animator forcefully, since the shell item itself is SetActive(false/true)'d consecutively, which causes HARD BUGS using the animation
            // (searched with inactive objects included: the shell was just hidden when it is turned off)
            fishShellPrefab.GetComponentInChildren<Animator>(true).Rebind();
        }

        public void PlaySuperFoodEffect()
        {
            // Blinks for 1.2 s, switching fade direction every 0.4 s.
            StartCoroutine(PlayBlinkEffect(1.2f, .4f));
        }

        public void StatusSolarFlareEffect(bool _enabled)
        {

        }

        /// <summary>
        /// Reuses the SOLAR_FLARE component if one is stored. Radius and the caster flag come from
        /// the area packet; without a packet the radius is 0 and the flag is off.
        /// </summary>
        private void ActivateSolarFlare(bool isMyPlayerCaster, SM_AREA_SKILL_CAST skillCastPacket, CharacterController caster = null)
        {
            // The ?? adds a new component only when Find returns null.
            var skillSolar = (SkillSolarFlare)skills.Find(s => s.SkillType == SkillType.SOLAR_FLARE) ?? gameObject.AddComponent<SkillSolarFlare>();
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(SkillType.SOLAR_FLARE);

            if (skillCastPacket != null)
            {
                skillSolar.SetSkillData(caster, isMyPlayerCaster, skillCastPacket.radius, skillCooldownInSeconds);
            }
            else
            {
                skillSolar.SetSkillData(caster, false, 0, skillCooldownInSeconds);
            }

            skillSolar.ActivateSkill();
            skills.Add(skillSolar);
        }

        /// <summary>
        /// Same flow as the solar flare: reuse or add the component, take the radius from the area
        /// packet or use 0, then activate and record it.
        /// </summary>
        private void ActivateDanceParty(bool isMyPlayerCaster, SM_AREA_SKILL_CAST skillCastPacket, CharacterController caster)
        {
            var danceSkill = (SkillDanceParty)skills.Find(s => s.SkillType == SkillType.DANCE_PARTY) ?? gameObject.AddComponent<SkillDanceParty>();
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(SkillType.DANCE_PARTY);

            if (skillCastPacket != null)
            {
                danceSkill.SetSkillData(caster, isMyPlayerCaster, skillCastPacket.radius, skillCooldownInSeconds);
            }
            else
            {
                danceSkill.SetSkillData(caster, false, 0, skillCooldownInSeconds);
            }

            danceSkill.ActivateSkill();
            skills.Add(danceSkill);
        }

        private void ActivateConfusion(bool isMyPlayerCaster, SM_SKILL_CAST skillCastPacket, CharacterController caster)
        {
            // A confusion state from the server has no cast packet, so no caster to animate.
            if (isMyPlayerCaster && caster != null)
            {
                // MIMIC casters play the one-shot ability animation; other casters play the
                // generic skill animation.
                if (caster.FishId == (int)FishType.MIMIC)
                {
                    animationController.ActiveOneShotAbility();
                }
                else
                {
                    animationController.PlaySkillAnimation();
                }
            }

            // Packet shape decides the area. A circle-sector packet gives radius, heading and
            // angle, and a plain area packet gives only a radius. Anything else gives an all-zero
            // area with the caster flag off.
            var areaSkillCastPacket = skillCastPacket as SM_AREA_SKILL_CAST;
            var circleSectorSkillCastPacket = skillCastPacket as SM_CIRCLE_SECTOR_AREA_SKILL_CAST;
            var skill = (SkillConfusion)skills.Find(s => s.SkillType == SkillType.CONFUSION) ?? gameObject.AddComponent<SkillConfusion>();
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(SkillType.CONFUSION);

            if (circleSectorSkillCastPacket != null)
            {
                skill.SetSkillData(caster, isMyPlayerCaster, circleSectorSkillCastPacket.radius, circleSectorSkillCastPacket.heading,
                    circleSectorSkillCastPacket.angDeg, skillCooldownInSeconds);
            }
            else if (areaSkillCastPacket != null)
            {
                skill.SetSkillData(caster, isMyPlayerCaster, areaSkillCastPacket.radius, 0, 0, skillCooldownInSeconds);
            }
            else
            {
                skill.SetSkillData(caster, false, 0, 0, 0, skillCooldownInSeconds);
            }

            skill.ActivateSkill();
            skills.Add(skill);
        }

        private void ActivatePooExplosion(bool isMyPlayerCaster, CharacterController caster)
        {
            if (isMyPlayerCaster)
            {
                // OTTER casters play the one-shot ability animation; other casters play the
                // generic skill animation.
                if (caster.FishId == (int)FishType.OTTER)
                {
                    animationController.ActiveOneShotAbility();
                }
                else
                {
                    animationController.PlaySkillAnimation();
                }
            }

            // FRONT_POO_EXPLOSION and POO_EXPLOSION_BOMB are both stored under POO_EXPLOSION_BOMB,
            // so they share one component.
            ActivateBaseSkill<SkillPooExplosion>(SkillType.POO_EXPLOSION_BOMB, isMyPlayerCaster, caster);
        }

        private void ActivatePooElectric(bool isMyPlayerCaster, CharacterController caster)
        {
            // The one-shot animation plays on every fish that receives this, whoever cast it.
            animationController.ActiveOneShotAbility();
            ActivateBaseSkill<SkillPooElectric>(SkillType.POO_ELECTRIC_BOMB, isMyPlayerCaster, caster);
        }

        private void ActivatePooSkill(bool isMyPlayerCaster, CharacterController caster)
        {
            if (isMyPlayerCaster)
            {
                animationController.PlaySkillAnimation();
            }

            ActivateBaseSkill<SkillPoo>(SkillType.POO, isMyPlayerCaster, caster);
        }

        private void ActivateInvisibilitySkill(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            Debug.LogFormat("===== ActivateInvisibilitySkill : isMyPlayerCaster {0} | effectTime {1} =====", isMyPlayerCaster, effectTimeInSec);

            ActivateBaseSkill<SkillInvisible>(SkillType.INVISIBLE, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActivateShellSkill(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillShell>(SkillType.SHELL, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActivateFishHook(bool isMyPlayerCaster, CharacterController caster)
        {
            ActivateBaseSkill<SkillHook>(SkillType.PULL_HOOK, isMyPlayerCaster, caster);
        }

        /// <summary>
        /// Unlike ActivateBaseSkill this passes an end frame. It is the current render frame by
        /// default, or the packet's endFrameId when the packet's runtime type is exactly
        /// SM_CAST_ACTIVE_SKILL. GetType equality does not match subclasses.
        /// </summary>
        private void ActivateLivingShadow(bool isMyPlayerCaster, SM_SKILL_CAST skillCastPacket, CharacterController caster)
        {
            var skill = (SkillLivingShadow)skills.Find(s => s.SkillType == SkillType.LIVING_SHADOW);
            if (skill == null)
            {
                skill = gameObject.AddComponent<SkillLivingShadow>();
                skills.Add(skill);
            }

            var skillEndFrame = MonoSingleton<WorldService>.Instance.CurrentRenderFrame;
            if (skillCastPacket != null)
            {
                if (skillCastPacket.GetType() == typeof(SM_CAST_ACTIVE_SKILL))
                {
                    skillEndFrame = (skillCastPacket as SM_CAST_ACTIVE_SKILL).endFrameId;
                }
            }
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(SkillType.LIVING_SHADOW);
            skill.SetSkillData(skillEndFrame, caster, isMyPlayerCaster, skillCooldownInSeconds);
            skill.ActivateSkill<SkillLivingShadow>();
        }

        /// <summary>
        /// Same component reuse and end-frame rule as the living shadow above.
        /// </summary>
        private void ActivateSuicideBomb(bool isMyPlayerCaster, SM_SKILL_CAST skillCastPacket, CharacterController caster)
        {
            var skill = (SkillSuicideAttack)skills.Find(s => s.SkillType == SkillType.SUICIDE_ATTACK);
            if (skill == null)
            {
                skill = gameObject.AddComponent<SkillSuicideAttack>();
                skills.Add(skill);
            }

            var skillEndFrame = MonoSingleton<WorldService>.Instance.CurrentRenderFrame;
            if (skillCastPacket != null)
            {
                if (skillCastPacket.GetType() == typeof(SM_CAST_ACTIVE_SKILL))
                {
                    skillEndFrame = (skillCastPacket as SM_CAST_ACTIVE_SKILL).endFrameId;
                }
            }
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(SkillType.SUICIDE_ATTACK);
            skill.SetSkillData(skillEndFrame, caster, isMyPlayerCaster, skillCooldownInSeconds);
            skill.ActivateSkill<SkillSuicideAttack>();
        }

        private void ActiveSuperSpeed(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillSuperSpeed>(SkillType.SPEED_UP, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActivateFoodSpawner(bool isMyPlayerCaster, CharacterController caster)
        {
            ActivateBaseSkill<SkillSuperFood>(SkillType.FOOD_SPAWNER, isMyPlayerCaster, caster);
        }

        private void ActivateShrinkDown(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillShrink>(SkillType.SHRINK, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActivateBlowUp(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillBlowUp>(SkillType.BLOW_UP, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActivateTeleportation(bool isMyPlayerCaster, CharacterController caster)
        {
            ActivateBaseSkill<SkillTeleportation>(SkillType.TELEPORTATION, isMyPlayerCaster, caster);
        }
        private void ActivateSmokeSkill(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillSmoke>(SkillType.SMOKE, isMyPlayerCaster, caster);
        }

        private void ActivateDashAttackSkill(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillDashAttack>(SkillType.DASH_ATTACK, isMyPlayerCaster, caster);
        }

        private void ActivateLureSkill(bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec)
        {
            ActivateBaseSkill<SkillLure>(SkillType.LURE, isMyPlayerCaster, caster, effectTimeInSec);
        }

        private void ActiveFoodPoison(bool isMyPlayerCaster, SM_SKILL_CAST skillCastPacket, CharacterController caster)
        {
            var areaSkillCastPacket = skillCastPacket as SM_AREA_SKILL_CAST;
            // The fourth argument is the area radius, or 0 when the packet is not an area packet.
            ActivateBaseSkill<SkillFoodPoison>(SkillType.FOOD_POISON, isMyPlayerCaster, caster, areaSkillCastPacket != null ? areaSkillCastPacket.radius : 0);
        }

        private void ActiveTorpedo(bool isMyPlayerCaster, CharacterController caster)
        {
            ActivateBaseSkill<SkillTorpedo>(SkillType.TORPEDO, isMyPlayerCaster, caster);
        }

        private void ActiveTorpedoShockwave()
        {
            animationController.PlayDamageFlashEffect();
        }

        /// <summary>
        /// Shared path for most skills. It finds the first stored component of this type or adds
        /// and registers a new one, fetches the type's cooldown, passes caster, caster flag,
        /// cooldown and effect time, then activates.
        /// </summary>
        private void ActivateBaseSkill<T>(SkillType type, bool isMyPlayerCaster, CharacterController caster, float effectTimeInSec = 0) where T : BaseSkill
        {
            // The (T) cast throws InvalidCastException if a different class was stored under the
            // same SkillType.
            var skill = (T)skills.Find(s => s.SkillType == type);
            if (skill == null)
            {
                skill = gameObject.AddComponent<T>();
                skills.Add(skill);
            }
            var skillCooldownInSeconds = Singleton<ServiceSkills>.Instance.GetSkillCooldownInSeconds(type);
            skill.SetSkillData(caster, isMyPlayerCaster, skillCooldownInSeconds, effectTimeInSec);
            skill.ActivateSkill<T>();
        }

        /// <summary>
        /// True when the caster's owner matches the owner of the local player's fish; false when
        /// either controller cannot be found.
        /// </summary>
        private bool IsMyPlayerCaster(short casterId)
        {
            var caster = MonoSingleton<CharacterManager>.Instance.GetCharacterController(casterId);
            return (caster != null && MonoSingleton<CharacterManager>.Instance.MyCharacterController != null) ? caster.OwnerId == MonoSingleton<CharacterManager>.Instance.MyCharacterController.OwnerId : false;
        }
        
        /// <summary>
        /// False when no component of that type has been added yet.
        /// </summary>
        private bool IsSkillActivated(SkillType skillType)
        {
            var skill = skills.FirstOrDefault(s => s.SkillType == skillType);
            if(skill != null)
            {
                return skill.IsSkillActive;
            }
            return false;
        }

        public void PlaySplitAnimation()
        {
            animationController.PlaySplitAnimation();
        }

        /// <summary>
        /// Runs the teardown through IsAlive, then stops coroutines again and lets every evolution
        /// and skill clean up. Destroy removes the GameObject once the current frame's update loop
        /// finishes.
        /// </summary>
        public void DestroyCharacter()
        {
            IsAlive = false;
            StopAllCoroutines();

            foreach (var animationPlayer in EvolutionAnimationControllers)
                animationPlayer.DestroyCharacter();

            foreach (var skill in skills)
            {
                skill.DestroySkill();
            }
            Destroy(gameObject);
        }

        public void SetGameObjectName(string name)
        {
           gameObject.name = name;
        }


    }
}

/*
 * Drives a Spine SkeletonGraphic that shows one fish bowl. GetFishBowl instantiates the bowl
 * prefab once as a child, GetSkin maps a rarity and region id to a skin, and ChangeSkin and
 * ChangeAnimation pass skin and animation names to the skeleton through the enums' ToString names.
 * Callers set the look with UpdateImage, UpdateChallengeBowl or SetChallengeLevel, then play
 * Spawn, Pop and Despawn, which pick the gold-chest, gift-box or plain animation family from the
 * stored rarity and IsGiftBox. OnAnimationComplete chains one-shot animations into their idle
 * loops and raises the spawn and despawn events. The current animation, current skin and
 * challenge-level fields are shared state that decide whether a call rebuilds the skeleton or is
 * skipped.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Calleza.Enums;

namespace EatMe.FishBowl
{
    public class FishBowlImageView : MonoBehaviour, IFishBowlView
    {
        /// <summary>
        /// Each member's name is passed through ToString as a Spine skin name, so a name must match
        /// a skin in the skeleton data exactly; the class compares skins only for equality, so the
        /// numeric order carries no meaning here.
        /// </summary>
        private enum FishBowlSkin
        {
            Epic_Bowl = 0,
            Epic_Bowl_R1 = 1,
            Epic_Bowl_R2 = 2,
            Epic_Bowl_R3 = 3,
            Epic_Bowl_R4 = 4,
            Epic_Bowl_R5 = 5,
            Rare_Bowl = 6,
            Rare_Bowl_R1 = 7,
            Rare_Bowl_R2 = 8,
            Rare_Bowl_R3 = 9,
            Rare_Bowl_R4 = 10,
            Rare_Bowl_R5 = 11,
            Uncommon_Bowl = 12,
            Uncommon_Bowl_R1 = 13,
            Uncommon_Bowl_R2 = 14,
            Uncommon_Bowl_R3 = 15,
            Uncommon_Bowl_R4 = 16,
            Uncommon_Bowl_R5 = 17,
            Common_Bowl = 18,
            Common_Bowl_R1 = 19,
            Common_Bowl_R2 = 20,
            Common_Bowl_R3 = 21,
            Common_Bowl_R4 = 22,
            Common_Bowl_R5 = 23,
            Common_Tank = 24,
            Rare_Tank = 25,
            Epic_Tank = 26,
            Diamond_Bowl = 27,
            Legendary_Bowl = 28,
            Legendary_Bowl_R1 = 29,
            Legendary_Bowl_R2 = 30,
            Legendary_Bowl_R3 = 31,
            Legendary_Bowl_R4 = 32,
            Legendary_Bowl_R5 = 33,
            Challenge_Bowl = 34,
            Clan_Chest = 35,
            MAX
        }

        /// <summary>
        /// Names are passed through ToString as Spine animation names and must match the skeleton
        /// data. Order matters too: ChangeAnimation finds challenge transitions by integer range,
        /// so Challenge_1to2 through Challenge_9to10 must stay contiguous and after every other
        /// animation, with Challenge_4to5 starting the high range.
        /// </summary>
        private enum FishBowlAnimation
        {
            Idle = 0,
            Spawn = 1,
            Open_Idle = 2,
            Pop_Bowl = 3,
            Despawn = 4,
            GiftBox_Idle = 5,
            GiftBox_Spawn = 6,
            GiftBox_Open_Idle = 7,
            GiftBox_Pop_Bowl = 8,
            GiftBox_Despawn = 9,
            GoldChest_Despawn = 10,
            GoldChest_Open = 11,
            GoldChest_Open_Idle = 12,
            GoldChest_Pop_Bowl = 13,
            GoldChest_Spawn = 14,
			Challenge_1to2 = 15,
			Challenge_2to3 = 16,
			Challenge_3to4 = 17,
			Challenge_4to5 = 18,
			Challenge_5to6 = 19,
			Challenge_6to7 = 20,
			Challenge_7to8 = 21,
			Challenge_8to9 = 22,
			Challenge_9to10 = 23,
            MAX
        }

        /// <summary>
        /// Created by the first GetFishBowl call; later calls keep it, so the prefab stays the one
        /// for the rarity passed on that first call.
        /// </summary>
        private SkeletonGraphic spineGraphic;
        /// <summary>
        /// Last animation requested through ChangeAnimation or set by WarpUp; IsLoop reads it,
        /// ChangeAnimation uses it to skip repeats, and OnAnimationComplete uses it to choose the
        /// follow-up.
        /// </summary>
        private FishBowlAnimation currentAnimation;
        /// <summary>
        /// Skin last applied; ChangeSkin compares against it so an unchanged skin does not rebuild
        /// the skeleton.
        /// </summary>
        private FishBowlSkin currentSkin;
        /// <summary>
        /// Stored by GetFishBowl; Spawn, Pop and Despawn check it for CLAN_TANK to choose the
        /// gold-chest animations.
        /// </summary>
        private FishBowlRarity rarity;

        /// <summary>
        /// Set by Spawn and read when a plain or gift-box spawn finishes, to choose the open idle
        /// or the closed idle.
        /// </summary>
        private bool spawnForReward;

        /// <summary>
        /// False until the first ChangeSkin call, which then initializes the skeleton even when the
        /// requested skin equals the default currentSkin; WarpUp does not set it.
        /// </summary>
        private bool Inited = false;
        public bool IsGiftBox { get; set; }
        /// <summary>
        /// Set by SetChallengeLevel for a positive level; while set, switching to a non-challenge
        /// animation on any skin other than Challenge_Bowl clears it and rebuilds the skeleton.
        /// </summary>
        private bool showChallengeLevel;
        /// <summary>
        /// Level given to the previous SetChallengeLevel call; ChangeAnimation reads it before
        /// SetChallengeLevel overwrites it, to decide whether a low transition needs a rebuild.
        /// </summary>
        private int lastChallengeLevel;
        /// <summary>
        /// Marks clan-chest mode so UpdateImage can force a skin rebuild when another rarity
        /// replaces it.
        /// </summary>
        private bool isClanChest;

        /// <summary>
        /// Read by ChangeAnimation after currentAnimation is updated, so it reports whether the new
        /// animation loops; only the five idle animations loop, and the one-shots end in a
        /// completion that OnAnimationComplete acts on.
        /// </summary>
        public bool IsLoop
        {
            get
            {
                if (currentAnimation == FishBowlAnimation.Idle)
                    return true;
                if (currentAnimation == FishBowlAnimation.Open_Idle)
                    return true;
                if (currentAnimation == FishBowlAnimation.GiftBox_Idle)
                    return true;
                if (currentAnimation == FishBowlAnimation.GiftBox_Open_Idle)
                    return true;
                if (currentAnimation == FishBowlAnimation.GoldChest_Open_Idle)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Raised from OnAnimationComplete when a spawn animation finishes, after the follow-up
        /// idle has been started.
        /// </summary>
        public event System.Action OnSpawnCompletedEvent;
        /// <summary>
        /// Raised when any of the three despawn animations finishes; no further animation is
        /// played.
        /// </summary>
        public event System.Action OnDespawnCompletedEvent;

        /// <summary>
        /// rarity still holds the enum's default value here, so the prefab created now is the one
        /// for that value, and later rarity changes only switch skins on it.
        /// </summary>
        private void Awake()
        {
            GetFishBowl(rarity);
        }

        /// <summary>
        /// Enters gift-box mode by writing the skin and starting animation straight into the
        /// graphic and rebuilding it, bypassing ChangeSkin and ChangeAnimation. Because
        /// currentAnimation is set to GiftBox_Idle directly, a following
        /// ChangeAnimation(GiftBox_Idle) does nothing and the idle comes from the rebuilt skeleton.
        /// </summary>
        public void WarpUp()
        {
            IsGiftBox = true;
            currentSkin = GetSkin(FishBowlRarity.DAILY);
            spineGraphic.initialSkinName = currentSkin.ToString();

            currentAnimation = FishBowlAnimation.GiftBox_Idle;
            spineGraphic.startingAnimation = currentAnimation.ToString();

            spineGraphic.Initialize(true);
        }

        [ContextMenu("IsGiftBox_True")]
        private void IsGiftBox_True()
        {
            IsGiftBox = true;
        }

        [ContextMenu("IsGiftBox_False")]
        private void IsGiftBox_False()
        {
            IsGiftBox = false;
        }

        /// <summary>
        /// For the five rarities with region variants, a regionId of 0 to 4 selects R1 to R5 and
        /// any other value, including the default -1, gives the base skin; RARE with regionId 2
        /// returns Rare_Bowl_R3. Rarities without a case are logged and fall back to Epic_Bowl.
        /// </summary>
        private FishBowlSkin GetSkin(FishBowlRarity rarity, sbyte regionId = -1)
        {
            switch (rarity)
            {
                case FishBowlRarity.TUTORIAL:
                case FishBowlRarity.DAILY:
                case FishBowlRarity.DAILY_TASK:
                case FishBowlRarity.GIFT:
                    return FishBowlSkin.Common_Bowl;
                case FishBowlRarity.COMMON:
                    switch (regionId)
                    {
                        case 0:
                            return FishBowlSkin.Common_Bowl_R1;
                        case 1:
                            return FishBowlSkin.Common_Bowl_R2;
                        case 2:
                            return FishBowlSkin.Common_Bowl_R3;
                        case 3:
                            return FishBowlSkin.Common_Bowl_R4;
                        case 4:
                            return FishBowlSkin.Common_Bowl_R5;
                    }
                    return FishBowlSkin.Common_Bowl;
                case FishBowlRarity.UNCOMMON:
                    switch (regionId)
                    {
                        case 0:
                            return FishBowlSkin.Uncommon_Bowl_R1;
                        case 1:
                            return FishBowlSkin.Uncommon_Bowl_R2;
                        case 2:
                            return FishBowlSkin.Uncommon_Bowl_R3;
                        case 3:
                            return FishBowlSkin.Uncommon_Bowl_R4;
                        case 4:
                            return FishBowlSkin.Uncommon_Bowl_R5;
                    }
                    return FishBowlSkin.Uncommon_Bowl;
                case FishBowlRarity.RARE:
                    switch (regionId)
                    {
                        case 0:
                            return FishBowlSkin.Rare_Bowl_R1;
                        case 1:
                            return FishBowlSkin.Rare_Bowl_R2;
                        case 2:
                            return FishBowlSkin.Rare_Bowl_R3;
                        case 3:
                            return FishBowlSkin.Rare_Bowl_R4;
                        case 4:
                            return FishBowlSkin.Rare_Bowl_R5;
                    }
                    return FishBowlSkin.Rare_Bowl;
                case FishBowlRarity.EPIC:
                    switch (regionId)
                    {
                        case 0:
                            return FishBowlSkin.Epic_Bowl_R1;
                        case 1:
                            return FishBowlSkin.Epic_Bowl_R2;
                        case 2:
                            return FishBowlSkin.Epic_Bowl_R3;
                        case 3:
                            return FishBowlSkin.Epic_Bowl_R4;
                        case 4:
                            return FishBowlSkin.Epic_Bowl_R5;
                    }
                    return FishBowlSkin.Epic_Bowl;
                case FishBowlRarity.GIANT_TANK:
                    return FishBowlSkin.Common_Tank;
                case FishBowlRarity.MAGICAL_TANK:
                    return FishBowlSkin.Rare_Tank;
                case FishBowlRarity.SUPER_MAGICAL_TANK:
                    return FishBowlSkin.Epic_Tank;
                case FishBowlRarity.DIAMOND:
                    return FishBowlSkin.Diamond_Bowl;
                case FishBowlRarity.LEGENDARY:
                    switch (regionId)
                    {
                        case 0:
                            return FishBowlSkin.Legendary_Bowl_R1;
                        case 1:
                            return FishBowlSkin.Legendary_Bowl_R2;
                        case 2:
                            return FishBowlSkin.Legendary_Bowl_R3;
                        case 3:
                            return FishBowlSkin.Legendary_Bowl_R4;
                        case 4:
                            return FishBowlSkin.Legendary_Bowl_R5;
                    }
                    return FishBowlSkin.Legendary_Bowl;

                case FishBowlRarity.CHALLENGE:
                    return FishBowlSkin.Challenge_Bowl;

                // Clan tanks share only the skin with common bowls; UpdateImage, Spawn, Pop and
                // Despawn give them the gold-chest animations.
                case FishBowlRarity.CLAN_TANK:
                    return FishBowlSkin.Common_Bowl;
            }

            Debug.LogFormat("== TODO | {0} not supported. Returned Epic_Bowl instead", rarity);
            return FishBowlSkin.Epic_Bowl;
        }

        /// <summary>
        /// Initialize(true) rebuilds the skeleton from initialSkinName and startingAnimation, so it
        /// runs only when the skin changes, on the first call, or when the caller forces it.
        /// </summary>
        private void ChangeSkin(FishBowlSkin skinName, bool forceInit = false)
        {
            if (currentSkin != skinName || !Inited || forceInit)
            {
                Inited = true;
                currentSkin = skinName;
                spineGraphic.initialSkinName = currentSkin.ToString();
                spineGraphic.Initialize(true);
            }
        }

        /// <summary>
        /// A request for the animation already current is ignored, so a repeated Spawn or idle
        /// request does not restart the track.
        /// </summary>
        private void ChangeAnimation(FishBowlAnimation animationName)
        {
            if (animationName != currentAnimation)
            {
                // Switching from the challenge display to a plain animation on a non-challenge
                // skin rebuilds the skeleton before the plain animation plays; on Challenge_Bowl
                // the flag and skeleton are kept.
                if (showChallengeLevel == true)
                {
                    if (((int)animationName < (int)FishBowlAnimation.Challenge_1to2) && currentSkin != FishBowlSkin.Challenge_Bowl)
                    {
                        showChallengeLevel = false;
                        spineGraphic.Initialize(true);
                    }
                }

                // Transitions 4to5 through 9to10 always rebuild the skeleton first; 1to2 through
                // 3to4 rebuild only when the previous level was 4 or more. For example,
                // SetChallengeLevel(2) after level 5 plays Challenge_2to3 with lastChallengeLevel
                // still 5, so it rebuilds; after level 1 it does not.
                bool forceReInit = ((int)animationName >= (int)FishBowlAnimation.Challenge_4to5) && ((int)animationName <= (int)FishBowlAnimation.Challenge_9to10);
                bool lowChallenge = ((int)animationName >= (int)FishBowlAnimation.Challenge_1to2) && ((int)animationName <= (int)FishBowlAnimation.Challenge_3to4);
                if (forceReInit || lowChallenge && (lastChallengeLevel >= 4))
                {
                    spineGraphic.Initialize(true);
                }

                // currentAnimation is assigned before IsLoop is read, so the loop flag belongs to
                // the new animation.
                currentAnimation = animationName;
                var trackEntry = spineGraphic.AnimationState.SetAnimation(0, animationName.ToString(), IsLoop);
                // Each new track entry gets its own handler; a looping entry fires Complete on
                // every loop, which OnAnimationComplete ignores because the idles have no case.
                trackEntry.Complete += OnAnimationComplete;
            }
        }

        /// <summary>
        /// Dispatches on currentAnimation, not on the finished entry: pops move to their open idle,
        /// spawns move to an idle and then raise the spawn event, challenge transitions return to
        /// Idle, and despawns only raise the despawn event.
        /// </summary>
        private void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            switch (currentAnimation)
            {
                case FishBowlAnimation.Despawn:
                    if (OnDespawnCompletedEvent != null)
                    {
                        OnDespawnCompletedEvent();
                    }
                    break;
                case FishBowlAnimation.Pop_Bowl:
                    ChangeAnimation(FishBowlAnimation.Open_Idle);
                    break;
                case FishBowlAnimation.Spawn:
                    ChangeAnimation(spawnForReward ? FishBowlAnimation.Open_Idle : FishBowlAnimation.Idle);
                    if (OnSpawnCompletedEvent != null)
                    {
                        OnSpawnCompletedEvent();
                    }
                    break;
                case FishBowlAnimation.GiftBox_Despawn:
                    if (OnDespawnCompletedEvent != null)
                    {
                        OnDespawnCompletedEvent();
                    }
                    break;
                case FishBowlAnimation.GiftBox_Pop_Bowl:
                    ChangeAnimation(FishBowlAnimation.GiftBox_Open_Idle);
                    break;
                case FishBowlAnimation.GiftBox_Spawn:
                    ChangeAnimation(spawnForReward ? FishBowlAnimation.GiftBox_Open_Idle : FishBowlAnimation.GiftBox_Idle);
                    if (OnSpawnCompletedEvent != null)
                    {
                        OnSpawnCompletedEvent();
                    }
                    break;
                case FishBowlAnimation.Challenge_1to2:
                case FishBowlAnimation.Challenge_2to3:
                case FishBowlAnimation.Challenge_3to4:
                case FishBowlAnimation.Challenge_4to5:
                case FishBowlAnimation.Challenge_5to6:
                case FishBowlAnimation.Challenge_6to7:
                case FishBowlAnimation.Challenge_7to8:
                case FishBowlAnimation.Challenge_8to9:
                case FishBowlAnimation.Challenge_9to10:
                    // On Challenge_Bowl this switch to Idle keeps showChallengeLevel set, because
                    // ChangeAnimation clears it only for other skins.
                    ChangeAnimation(FishBowlAnimation.Idle);
                    break;
                case FishBowlAnimation.GoldChest_Despawn:
                    if (OnDespawnCompletedEvent != null)
                    {
                        OnDespawnCompletedEvent();
                    }
                    break;
                case FishBowlAnimation.GoldChest_Pop_Bowl:
                    ChangeAnimation(FishBowlAnimation.GoldChest_Open_Idle);
                    break;
                // The gold-chest spawn always settles into its open idle, whatever spawnForReward
                // holds.
                case FishBowlAnimation.GoldChest_Spawn:
                    ChangeAnimation(FishBowlAnimation.GoldChest_Open_Idle);
                    if (OnSpawnCompletedEvent != null)
                    {
                        OnSpawnCompletedEvent();
                    }
                    break;
            }
        }

        /// <summary>
        /// Always records the rarity, but creates the SkeletonGraphic child only when none exists
        /// yet.
        /// </summary>
        private void GetFishBowl(FishBowlRarity rarity)
        {
            this.rarity = rarity;

            if (spineGraphic == null)
                spineGraphic = GameObjectUtil.InstantiatePrefabInChildren(gameObject, BranoVex.Util.Singleton<ResourcesService>.Instance.GetFishBowlPrefab(rarity)).GetComponent<SkeletonGraphic>();
        }

        /// <summary>
        /// GetFishBowl keeps the existing prefab, so the challenge look comes from applying the
        /// Challenge_Bowl skin to the current skeleton.
        /// </summary>
        public void UpdateChallengeBowl()
        {
            GetFishBowl(FishBowlRarity.CHALLENGE);
            ChangeSkin(FishBowlSkin.Challenge_Bowl);
            ChangeAnimation(FishBowlAnimation.Idle);
        }

        /// <summary>
        /// Levels 1 to 9 play the matching transition, so 3 plays Challenge_3to4. Any other level,
        /// including 0, negatives and 10 or more, rebuilds the skeleton and returns to Idle;
        /// showChallengeLevel is still set for 10 or more, since only level &gt; 0 is tested.
        /// </summary>
        public void SetChallengeLevel(int level)
        {
            showChallengeLevel = level > 0;
            switch (level)
            {
                case 1:
                    ChangeAnimation(FishBowlAnimation.Challenge_1to2);
                    break;
                case 2:
                    ChangeAnimation(FishBowlAnimation.Challenge_2to3);
                    break;
                case 3:
                    ChangeAnimation(FishBowlAnimation.Challenge_3to4);
                    break;
                case 4:
                    ChangeAnimation(FishBowlAnimation.Challenge_4to5);
                    break;
                case 5:
                    ChangeAnimation(FishBowlAnimation.Challenge_5to6);
                    break;
                case 6:
                    ChangeAnimation(FishBowlAnimation.Challenge_6to7);
                    break;
                case 7:
                    ChangeAnimation(FishBowlAnimation.Challenge_7to8);
                    break;
                case 8:
                    ChangeAnimation(FishBowlAnimation.Challenge_8to9);
                    break;
                case 9:
                    ChangeAnimation(FishBowlAnimation.Challenge_9to10);
					break;
				default:
					spineGraphic.Initialize(true);
					ChangeAnimation(FishBowlAnimation.Idle);
                    break;
            }
            // Stored after the animation change so ChangeAnimation saw the previous level.
            lastChallengeLevel = level;
        }

        /// <summary>
        /// skipRefreshCheck is true when gift-box or clan-chest mode gives way to another rarity.
        /// It then clears the matching flags, sets the starting animation for the rebuilt skeleton,
        /// and makes ChangeSkin rebuild even for an unchanged skin. For example, a gift box updated
        /// to RARE with regionId 1 clears IsGiftBox, sets Idle as the start, forces the
        /// Rare_Bowl_R2 skin and plays Idle.
        /// </summary>
        public void UpdateImage(FishBowlRarity rarity, sbyte regionId = -1)
        {
            var skipRefreshCheck = ((rarity != FishBowlRarity.GIFT) && (IsGiftBox)) || ((rarity != FishBowlRarity.CLAN_TANK) && (isClanChest));
            // Cleared without a rebuild, so the plain idle below skips the reset branch in
            // ChangeAnimation.
            showChallengeLevel = false;
            if (rarity == FishBowlRarity.GIFT)
            {
                WarpUp();
            }
            else if (skipRefreshCheck)
            {
                IsGiftBox = rarity == FishBowlRarity.GIFT;
                isClanChest = rarity == FishBowlRarity.CLAN_TANK;
                spineGraphic.startingAnimation = rarity == FishBowlRarity.CLAN_TANK ? FishBowlAnimation.GoldChest_Open_Idle.ToString() : FishBowlAnimation.Idle.ToString();
            }
            GetFishBowl(rarity);
            ChangeSkin(GetSkin(rarity, regionId), skipRefreshCheck);
            // CLAN_TANK always enters clan-chest mode with its open idle; other rarities get the
            // gift-box or plain idle, depending on IsGiftBox.
            if (rarity == FishBowlRarity.CLAN_TANK)
            {
                isClanChest = true;
                ChangeAnimation(FishBowlAnimation.GoldChest_Open_Idle);
            }
            else
            {
                ChangeAnimation(IsGiftBox ? FishBowlAnimation.GiftBox_Idle : FishBowlAnimation.Idle);
            }
        }

        /// <summary>
        /// The spawn event comes later, from OnAnimationComplete. isReward decides whether a
        /// finished plain or gift-box spawn settles into the open idle (true) or the closed idle.
        /// </summary>
        public void Spawn(bool isReward = true)
        {
            spawnForReward = isReward;
            if (rarity == FishBowlRarity.CLAN_TANK)
            {
                ChangeAnimation(FishBowlAnimation.GoldChest_Spawn);
            }
            else
            {
                ChangeAnimation(IsGiftBox ? FishBowlAnimation.GiftBox_Spawn : FishBowlAnimation.Spawn);
            }
        }

        /// <summary>
        /// A pop chains into the matching open idle when it finishes; no event is raised.
        /// </summary>
        public void Pop()
        {
            if (rarity == FishBowlRarity.CLAN_TANK)
            {
                ChangeAnimation(FishBowlAnimation.GoldChest_Pop_Bowl);
            }
            else
            {
                ChangeAnimation(IsGiftBox ? FishBowlAnimation.GiftBox_Pop_Bowl : FishBowlAnimation.Pop_Bowl);
            }
        }

        /// <summary>
        /// Completion raises OnDespawnCompletedEvent; as in Spawn, the family is chosen first by
        /// rarity, then by IsGiftBox.
        /// </summary>
        public void Despawn()
        {
            if (rarity == FishBowlRarity.CLAN_TANK)
            {
                ChangeAnimation(FishBowlAnimation.GoldChest_Despawn);
            }
            else
            {
                ChangeAnimation(IsGiftBox ? FishBowlAnimation.GiftBox_Despawn : FishBowlAnimation.Despawn);
            }
        }
    }
}

/*
 * Keeps the skill data for each fish evolution, loads the skill effect prefabs, and routes skill
 * packets from the server to the characters in the world. OnInitialized registers the packet
 * handlers, creates the two lookup dictionaries and starts the asynchronous prefab loads. Fish
 * collection packets fill those dictionaries until the part flagged as last arrives. The cost,
 * cooldown, effect-time and charging-time getters read from them and return 0 or NONE before then.
 * Cast, solar flare and abnormal-state packets are not applied when they arrive: they are stored
 * in the world's frame update for their frame id. ExecuteFishSkill, ExecuteFishSkillUpdates and
 * ExecuteSolarFlare then take that stored data and dispatch it to character controllers, fish eggs
 * or the game controller.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Packets;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using EatMe.Character;
using EatMe.UI.Game;
using Calleza.Enums;
using EatMe.Scripts.GameData;
using UnityEngine;
using EatMe.World;
using EatMe.FishEggs;
using BranoVex.Util.TaskManager;
using BranoVex.Util;

namespace EatMe.Skills
{
    public class ServiceSkills : Singleton<ServiceSkills>
    {
        /// <summary>
        /// Keys are either SkillType.ToString() names or the SkillUtil names of effects shown on
        /// affected fish, and GetSkillPrefabObject must be called with the same strings. Each
        /// entry's request stays unset until LoadSkillResources fills it.
        /// </summary>
        private readonly Dictionary<string, SkillPrefabs> prefabsToLoad = new Dictionary<string, SkillPrefabs>
        {
            { SkillType.DANCE_PARTY.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillDanceParty" } },
            { SkillType.CONFUSION.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillConfusion" } },
            { SkillType.SOLAR_FLARE.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillSolarFlare" } },
            { SkillType.AREA_DAMAGE.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillAreaDamage" } },
            { SkillType.TELEPORTATION.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillTeleportation" } },
            { SkillType.SHRINK.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillShrinkDown" } },
			{ SkillType.BLOW_UP.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillBlowUp" } },
            { SkillType.PULL_HOOK.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillHook" } },
            { SkillType.SPEED_UP.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillSpeedUp" } },
            { SkillType.POO.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillHook" } },
            { SkillUtil.CONFUSED_FISH, new SkillPrefabs{ resourcePath = "Skills/ConfusedFish" } },
            { SkillUtil.DANCING_FISH, new SkillPrefabs{ resourcePath = "Skills/DancingFish" } },
            { SkillUtil.SOLAR_FLARED_FISH, new SkillPrefabs{ resourcePath = "Skills/SolarFlaredFish" } },
            { SkillType.FOOD_POISON.ToString(), new SkillPrefabs{ resourcePath = "Skills/SkillFoodPoision" } }
        };
        
        /// <summary>
        /// Keyed by fish evolution unique id. Several evolutions can carry the same skill type, and
        /// the type-based getters take whichever matching entry they enumerate first.
        /// </summary>
        private Dictionary<int, SM_SKILL_INFO> fishSkills;
        /// <summary>
        /// Keyed by client skill type. When evolutions share a type, the cooldown from the last one
        /// received wins, and this table takes precedence in GetSkillCooldownInSeconds.
        /// </summary>
        private Dictionary<SkillType, int> skillCooldowns;
        /// <summary>
        /// Copied from each collection packet's lastPart flag. Once it is true, any later
        /// collection packets are ignored.
        /// </summary>
        private bool synchronized = false;

        public ServiceSkills()
        {
        }

        public bool IsSynchronized
        {
            get { return synchronized; }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            
            // Hooks up the [PacketListener] methods below, so collection, cast, solar flare and
            // abnormal-state packets reach this instance.
            Server.INSTANCE.RegisterPacketListeners(this);
            fishSkills = new Dictionary<int, SM_SKILL_INFO>();
            skillCooldowns = new Dictionary<SkillType, int>();
            
            LoadSkillResources();
        }
        
        /// <summary>
        /// Receives the casts stored for one frame, in arrival order. A caster with a character
        /// controller runs that controller's own FishSkillType, not the packet's type. A caster
        /// without a controller is only handled for area damage, where the caster id is treated as
        /// a fish egg. Area damage casts in that branch must be SM_AREA_SKILL_CAST instances, or
        /// the cast below throws InvalidCastException.
        /// </summary>
        public void ExecuteFishSkill(List<Calleza.Packets.SM_SKILL_CAST> frameUpdate)
        {
            foreach (var skillCast in frameUpdate)
            {
                var controller = MonoSingleton<CharacterManager>.Instance.GetCharacterController(skillCast.casterId);
                if (controller != null)
                {
                    controller.ActivateSkill(controller.FishSkillType, skillCast.casterId, skillCast);
                }
                else if (SkillUtil.ServerToClientSkillType(skillCast.type) == SkillType.AREA_DAMAGE)
                {
                    ActiveAreaDamage((SM_AREA_SKILL_CAST)skillCast);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Trying to cast skill on non-existent fish: " + skillCast.casterId);
                }
            }
        }

        /// <summary>
        /// For each character, removed states are processed before new ones. A state that is both
        /// removed and added in the same update therefore ends up active. States that map to NONE
        /// are skipped, and activation passes no cast packet.
        /// </summary>
        public void ExecuteFishSkillUpdates(SM_ABNORMAL_STATE_UPDATES packet)
        {
            foreach (var update in packet.updates)
            {
                var controller = MonoSingleton<CharacterManager>.Instance.GetCharacterController(update.EaterId);
                if (controller != null)
                {
                    foreach (var removedState in update.removedStates)
                    {
                        SkillType skillToDeactivate = SkillUtil.AbnormalStateToSkill(removedState);
                        if (skillToDeactivate != SkillType.NONE)
                        {
                            UnityEngine.Debug.Log($"[AbnormalState] deactivate skill: {skillToDeactivate} char:{update.EaterId} frame:{packet.frameId}");
                            controller.DeactivateSkill(skillToDeactivate);
                        }
                    }
                    foreach (var newState in update.newStates)
                    {
                        SkillType skillToActivate = SkillUtil.AbnormalStateToSkill(newState);
                        if (skillToActivate != SkillType.NONE)
                        {
                            UnityEngine.Debug.Log($"[AbnormalState] activate skill: {skillToActivate} char:{update.EaterId} frame:{packet.frameId}");
                            controller.ActivateSkill(skillToActivate, update.EaterId, null);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogFormat("[AbnormalState] character not found : {0}", update.EaterId);
                }
            }
        }

        /// <summary>
        /// Converts the frames left until the flare ends into seconds. Example: endFrameId 130,
        /// render frame 100 and FrameDuration 50 ms give 30 × 0.05 = 1.5 s. If the end frame has
        /// already passed, the delay is negative.
        /// </summary>
        public void ExecuteSolarFlare(SM_SOLAR_FLARE packet)
        {
            float solarFlareDelayTime = (packet.endFrameId - MonoSingleton<WorldService>.Instance.CurrentRenderFrame) *
                                        (GameDataContainer.WorldData.FrameDuration / 1000f);
            GameController.Instance.PlaySolarFlareAnimation(solarFlareDelayTime);
        }

        /// <summary>
        /// Returns NONE for evolution ids not yet received from fish collection packets.
        /// </summary>
        public SkillType GetFishSkill(int fishEvolutionUniqueId)
        {
            return fishSkills.ContainsKey(fishEvolutionUniqueId) ? SkillUtil.ServerToClientSkillType(fishSkills[fishEvolutionUniqueId].skillType) : SkillType.NONE;
        }

        /// <summary>
        /// For the five listed types, finds the first cached skill of that type across all
        /// evolutions. It then checks the primary stat and the secondary stat, in that order, for
        /// EFFECT_TIME. The stat value is returned without any unit conversion. Any other type, or
        /// a missing stat, yields 0.
        /// </summary>
        public float GetSkillSelfEffectTimeInSec(SkillType skillType)
        {
            // support only few skills
            if (skillType == SkillType.INVISIBLE || 
                skillType == SkillType.BLOW_UP || 
                skillType == SkillType.SPEED_UP || 
                skillType == SkillType.SHELL || 
                skillType == SkillType.SHRINK)
            {
                var skillInfo = fishSkills.Values.FirstOrDefault(skill =>
                    SkillUtil.ServerToClientSkillType(skill.skillType) == skillType);
                if (skillInfo != null)
                {
                    if (skillInfo.statType == SkillStatType.EFFECT_TIME)
                    {
                        return skillInfo.statValue;
                    }
                    else if (skillInfo.statType2 == SkillStatType.EFFECT_TIME)
                    {
                        return skillInfo.statValue2;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Milliseconds from the override table are divided by 1000, so 2500 becomes 2.5. Only when
        /// the type has no override does it scan the cached skills. A miss returns 0, and it logs a
        /// warning unless the type is NONE.
        /// </summary>
        public float GetSkillCooldownInSeconds(SkillType skillType)
        {
            // skill cooldown type overwrite
            if (skillCooldowns.ContainsKey(skillType))
            {
                return skillCooldowns[skillType] / 1000f;
            }
            var skillInfo = fishSkills.Values.FirstOrDefault(skill =>
                SkillUtil.ServerToClientSkillType(skill.skillType) == skillType);
            if (skillInfo != null)
            {
                return skillInfo.cooldownMs / 1000f;
            }
            else
            {
                if (skillType != SkillType.NONE)
                {
                    UnityEngine.Debug.LogWarning("Cooldown not found for skill: " + skillType);
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Returns the food cost of the first cached skill of that type. NONE and unknown types
        /// give 0.
        /// </summary>
        public int GetMinRequirementForSkill(SkillType skillType)
        {
            if (skillType != SkillType.NONE)
            {
                var skillInfo = fishSkills.Values.FirstOrDefault(skill => 
                    SkillUtil.ServerToClientSkillType(skill.skillType) == skillType);
                if (skillInfo != null)
                {
                    return skillInfo.foodCost;
                }
            }
            return 0; // default
        }

        /// <summary>
        /// Casts the loaded asset of the matching request to GameObject. An unknown key logs an
        /// error and returns null, and callers that instantiate the result do not check for that.
        /// </summary>
        public GameObject GetSkillPrefabObject(string skillType)
        {
            SkillPrefabs prefabToSet;
            if (prefabsToLoad.TryGetValue(skillType, out prefabToSet))
            {
                return (GameObject)prefabToSet.request.asset;
            }
            UnityEngine.Debug.LogError("Asset for skill not found: " + skillType);
            return null;
        }

        /// <summary>
        /// Looks up by evolution id rather than by skill type. It checks the primary stat, then the
        /// secondary one, for CHARGING_TIME.
        /// </summary>
        public float GetSkillCharingTimeInSec(int fishEvolutionUniqueId)
        {
            SM_SKILL_INFO skillInfo = null;
            if (fishSkills.TryGetValue(fishEvolutionUniqueId, out skillInfo))
            {
                if (skillInfo.statType == SkillStatType.CHARGING_TIME)
                {
                    return skillInfo.statValue;
                }
                else if (skillInfo.statType2 == SkillStatType.CHARGING_TIME)
                {
                    return skillInfo.statValue2;
                }
            }
            return 0; // default
        }

        /// <summary>
        /// The flag is set before the loop, so the part marked as last is still stored in full. All
        /// evolutions of every fish in the packet are flattened. Each one overwrites its entry in
        /// both tables.
        /// </summary>
        [PacketListener]
        private void OnRecievedFishCollection(SM_FISH_COLLECTION packet)
        {
            if (!IsSynchronized)
            {
                synchronized = packet.lastPart;
                foreach (var evolutionData in packet.fishes.SelectMany(f => f.evosData))
                {
                    var skillType = evolutionData.skill;
                    var keyCode = SkillUtil.ServerToClientSkillType(skillType.skillType);
                    
                    AddFishSkill(evolutionData.FishEvolutionUniqueId, skillType);
                    AddSkillCooldown(keyCode, skillType.cooldownMs);
                }
            }
        }
        
        /// <summary>
        /// The delay here is computed from the start frame and used only in the log. The packet
        /// itself is kept on the frame update for its start frame, and ExecuteSolarFlare accepts an
        /// SM_SOLAR_FLARE packet.
        /// </summary>
        [PacketListener]
        private void OnReceivedSkillSolarFlareCast(SM_SOLAR_FLARE packet)
        {
            float solarFlareDelayTime = (packet.frameId - MonoSingleton<WorldService>.Instance.CurrentRenderFrame) * (GameDataContainer.WorldData.FrameDuration / 1000f);
            UnityEngine.Debug.LogWarningFormat("==== Solar Flare Received: startFrame:{0} | endFrame:{1} | currentFrame:{2} | delayTime:{3}s", packet.frameId, packet.endFrameId, MonoSingleton<WorldService>.Instance.CurrentRenderFrame, solarFlareDelayTime);
            var frameUpdate = MonoSingleton<WorldService>.Instance.getOrCreateWorldFrameUpdate(packet.frameId);
            frameUpdate.SolarFlare = packet;
        }

        /// <summary>
        /// Every cast packet type ends up in the same per-frame list, so ExecuteFishSkill is the
        /// one that tells them apart.
        /// </summary>
        [PacketListener]
        private void OnReceivedSkillCast(SM_SKILL_CAST packet)
        {
            AddSkillCast(packet);
        }
        
        [PacketListener]
        private void OnReceivedAreaSkillCast(SM_AREA_SKILL_CAST packet)
        {
            AddSkillCast(packet);
        }
        
        [PacketListener]
        private void OnReceivedToggleSkillCast(SM_TOGGLE_SKILL_CAST packet)
        {
            AddSkillCast(packet);
        }
        
        [PacketListener]
        private void OnReceivedActiveSkillCast(SM_CAST_ACTIVE_SKILL packet)
        {
            AddSkillCast(packet);
        }
        
        [PacketListener]
        private void OnReceivedCircleSectorAreaSkillCast(SM_CIRCLE_SECTOR_AREA_SKILL_CAST packet)
        {
            AddSkillCast(packet);
        }
        
        /// <summary>
        /// Stores the packet on its frame's update. ExecuteFishSkillUpdates accepts a packet of
        /// this same type.
        /// </summary>
        [PacketListener]
        private void OnReceivedAbnormalStateUpdate(SM_ABNORMAL_STATE_UPDATES packet)
        {
            var frameUpdate = MonoSingleton<WorldService>.Instance.getOrCreateWorldFrameUpdate(packet.frameId);
            frameUpdate.SkillStateUpdates = packet;
            UnityEngine.Debug.LogFormat("[Packet Received] SM_ABNORMAL_STATE_UPDATES : {0}", packet.frameId);
        }
        
        /// <summary>
        /// Looks up the caster id among spawned fish eggs and explodes the egg with the packet's
        /// radius. If no egg has that id, it logs an error and does nothing else.
        /// </summary>
        internal void ActiveAreaDamage(SM_AREA_SKILL_CAST skillCastPacket)
        {
            var feg = FishEggSpawner.GetInstance().GetFishEgg(skillCastPacket.casterId);
            if (feg != null)
            {
                feg.Explode(skillCastPacket.radius);
            }
            else
            {
                UnityEngine.Debug.LogError("poo not found for explosion:" + skillCastPacket.casterId);
            }
        }

        private void AddFishSkill(int fishEvolutionId, SM_SKILL_INFO skill)
        {
            fishSkills[fishEvolutionId] = skill;
        }

        /// <summary>
        /// Adds a new cooldown or overwrites the existing one, so the last value received for a
        /// skill type wins.
        /// </summary>
        private void AddSkillCooldown(SkillType skill, int cooldownMs)
        {
            if (skillCooldowns.ContainsKey(skill)){
                skillCooldowns[skill] = cooldownMs;
            }
            else{
                skillCooldowns.Add(skill, cooldownMs);
            }
        }
        
        /// <summary>
        /// Creates the list on the first cast of a frame. Later casts for the same frame are
        /// appended in arrival order.
        /// </summary>
        private void AddSkillCast(SM_SKILL_CAST packet)
        {
            var frameUpdate = MonoSingleton<WorldService>.Instance.getOrCreateWorldFrameUpdate(packet.frameId);
            if (frameUpdate.SkillCast == null)
            {
                frameUpdate.SkillCast = new List<SM_SKILL_CAST>();
            }
            frameUpdate.SkillCast.Add(packet);
        }

        private void LoadSkillResources()
        {
            foreach (var kv in prefabsToLoad)
            {
                // This only sets a field on the stored SkillPrefabs object and leaves the
                // dictionary's entries unchanged, so it does not invalidate the enumeration.
                prefabsToLoad[kv.Key].request = Resources.LoadAsync<GameObject>(kv.Value.resourcePath);
            }
        }
    }
}

/*
 * Translates skill identifiers between the server enum and the client SkillType through extension
 * methods, and holds three named strings. Server skills and server abnormal states each map to one
 * client skill, with NONE and a logged error for anything unlisted. Client skills map back to
 * server skills and fall back to POO with a logged error. The mappings are not exact inverses:
 * several states share one skill, and two client skills share one server skill.
 */
using Calleza.Enums;
using BranoVex.Util;

namespace EatMe.Skills
{
    public static class SkillUtil
    {
        /// <summary>
        /// Called as type.ServerToClientSkillType(). Renamed entries include ELECTRIC_BOMB to
        /// POO_ELECTRIC_BOMB, HERE_IM to PULL_HOOK, FOOD_TIME to FOOD_SPAWNER and SHRINK_DOWN to
        /// SHRINK.
        /// </summary>
        public static SkillType ServerToClientSkillType(this Calleza.Enums.SkillType type)
        {
            // The server enum is written out in full to keep it apart from the client SkillType of
            // this namespace, which the unqualified name resolves to.
            switch (type)
            {
                case Calleza.Enums.SkillType.POO: return SkillType.POO;
                case Calleza.Enums.SkillType.CONFUSION: return SkillType.CONFUSION;
                case Calleza.Enums.SkillType.ELECTRIC_BOMB: return SkillType.POO_ELECTRIC_BOMB;
                case Calleza.Enums.SkillType.POO_EXPLOSION: return SkillType.POO_EXPLOSION_BOMB;
                case Calleza.Enums.SkillType.INVISIBLE: return SkillType.INVISIBLE;
                case Calleza.Enums.SkillType.SHELL: return SkillType.SHELL;
                case Calleza.Enums.SkillType.HERE_IM: return SkillType.PULL_HOOK;
                case Calleza.Enums.SkillType.FOOD_TIME: return SkillType.FOOD_SPAWNER;
                case Calleza.Enums.SkillType.LIVING_SHADOW: return SkillType.LIVING_SHADOW;
                case Calleza.Enums.SkillType.SPEED_UP: return SkillType.SPEED_UP;
                case Calleza.Enums.SkillType.BLOW_UP: return SkillType.BLOW_UP;
                case Calleza.Enums.SkillType.DANCE_PARTY: return SkillType.DANCE_PARTY;
                case Calleza.Enums.SkillType.SOLAR_FLARE: return SkillType.SOLAR_FLARE;
                case Calleza.Enums.SkillType.SUICIDE_ATTACK: return SkillType.SUICIDE_ATTACK;
                case Calleza.Enums.SkillType.TELEPORTATION: return SkillType.TELEPORTATION;
                case Calleza.Enums.SkillType.SHRINK_DOWN: return SkillType.SHRINK;
                case Calleza.Enums.SkillType.AREA_DMG: return SkillType.AREA_DAMAGE;
                case Calleza.Enums.SkillType.SMOKE: return SkillType.SMOKE;
                case Calleza.Enums.SkillType.DASH_ATTACK: return SkillType.DASH_ATTACK;
                case Calleza.Enums.SkillType.LURE: return SkillType.LURE;
                case Calleza.Enums.SkillType.FOOD_POISON: return SkillType.FOOD_POISON;
                case Calleza.Enums.SkillType.TORPEDO: return SkillType.TORPEDO;
                case Calleza.Enums.SkillType.FRONT_POO_EXPLOSION: return SkillType.FRONT_POO_EXPLOSION;
                // Any server value not listed here yields NONE after the error is logged.
                default:
                    Debug.LogErrorFormat("Skill type from server: {0} not supported", type);
                    return SkillType.NONE;
            }
        }

        /// <summary>
        /// Turns a server abnormal state into the client skill that displays it. Variants collapse:
        /// INVISIBLE_EAT_ALL gives INVISIBLE, and all three SHELL states give SHELL.
        /// </summary>
        public static SkillType AbnormalStateToSkill(this AbnormalStateType type)
        {
            switch (type)
            {
                case Calleza.Enums.AbnormalStateType.CONFUSION: return SkillType.CONFUSION;
                case Calleza.Enums.AbnormalStateType.INVISIBLE: return SkillType.INVISIBLE;
                case Calleza.Enums.AbnormalStateType.INVISIBLE_EAT_ALL: return SkillType.INVISIBLE;
                case Calleza.Enums.AbnormalStateType.SHELL: return SkillType.SHELL;
                case Calleza.Enums.AbnormalStateType.SHELL_EAT_ALL: return SkillType.SHELL;
                case Calleza.Enums.AbnormalStateType.SHELL_EAT_FOOD: return SkillType.SHELL;
                case Calleza.Enums.AbnormalStateType.SPEED_UP: return SkillType.SPEED_UP;
                case Calleza.Enums.AbnormalStateType.TELEPORTING: return SkillType.TELEPORTATION;
                // A stunned fish is shown through the DANCE_PARTY skill.
                case Calleza.Enums.AbnormalStateType.STUN: return SkillType.DANCE_PARTY;
                case Calleza.Enums.AbnormalStateType.BLOW_UP: return SkillType.BLOW_UP;
                case Calleza.Enums.AbnormalStateType.SOLAR_FLARE: return SkillType.SOLAR_FLARE;
                case Calleza.Enums.AbnormalStateType.SHRINK_DOWN: return SkillType.SHRINK;
                case Calleza.Enums.AbnormalStateType.DASH_ATTACK: return SkillType.DASH_ATTACK;
                case Calleza.Enums.AbnormalStateType.LURE: return SkillType.LURE;
                // TORPEDO_SHOCKWAVE comes only from this state mapping; it has no case in the
                // server skill mapping above.
                case Calleza.Enums.AbnormalStateType.TORPEDO_SHOCKWAVE: return SkillType.TORPEDO_SHOCKWAVE;
                default:
                    Debug.LogErrorFormat("Abnormal state from server: {0} not supported", type);
                    return SkillType.NONE;
            }
        }

        /// <summary>
        /// Reverses ServerToClientSkillType: each of its 23 server values comes back unchanged
        /// through this switch, and TORPEDO_SHOCKWAVE is the one extra case.
        /// </summary>
        public static Calleza.Enums.SkillType ClientToServerSkillType(this SkillType type)
        {
            switch (type)
            {
                case SkillType.BLOW_UP: return Calleza.Enums.SkillType.BLOW_UP;
                case SkillType.POO: return Calleza.Enums.SkillType.POO;
                case SkillType.POO_ELECTRIC_BOMB: return Calleza.Enums.SkillType.ELECTRIC_BOMB;
                case SkillType.POO_EXPLOSION_BOMB: return Calleza.Enums.SkillType.POO_EXPLOSION;
                case SkillType.PULL_HOOK: return Calleza.Enums.SkillType.HERE_IM;
                case SkillType.CONFUSION: return Calleza.Enums.SkillType.CONFUSION;
                case SkillType.SHELL: return Calleza.Enums.SkillType.SHELL;
                case SkillType.SHRINK: return Calleza.Enums.SkillType.SHRINK_DOWN;
                case SkillType.SOLAR_FLARE: return Calleza.Enums.SkillType.SOLAR_FLARE;
                case SkillType.SPEED_UP: return Calleza.Enums.SkillType.SPEED_UP;
                case SkillType.SUICIDE_ATTACK: return Calleza.Enums.SkillType.SUICIDE_ATTACK;
                case SkillType.TELEPORTATION: return Calleza.Enums.SkillType.TELEPORTATION;
                case SkillType.AREA_DAMAGE: return Calleza.Enums.SkillType.AREA_DMG;
                case SkillType.DANCE_PARTY: return Calleza.Enums.SkillType.DANCE_PARTY;
                case SkillType.FOOD_SPAWNER: return Calleza.Enums.SkillType.FOOD_TIME;
                case SkillType.INVISIBLE: return Calleza.Enums.SkillType.INVISIBLE;
                case SkillType.LIVING_SHADOW: return Calleza.Enums.SkillType.LIVING_SHADOW;
                case SkillType.SMOKE: return Calleza.Enums.SkillType.SMOKE;
                case SkillType.DASH_ATTACK: return Calleza.Enums.SkillType.DASH_ATTACK;
                case SkillType.LURE: return Calleza.Enums.SkillType.LURE;
                case SkillType.FOOD_POISON: return Calleza.Enums.SkillType.FOOD_POISON;
                case SkillType.TORPEDO: return Calleza.Enums.SkillType.TORPEDO;
                // Sent as AREA_DMG, which the server mapping turns back into AREA_DAMAGE rather
                // than TORPEDO_SHOCKWAVE.
                case SkillType.TORPEDO_SHOCKWAVE: return Calleza.Enums.SkillType.AREA_DMG;
                case SkillType.FRONT_POO_EXPLOSION: return Calleza.Enums.SkillType.FRONT_POO_EXPLOSION;
                // Any client skill not listed, NONE included, is sent as POO after the error is
                // logged.
                default:
                    Debug.LogErrorFormat("Client skill: {0} not supported", type);
                    return Calleza.Enums.SkillType.POO;
            }
        }
        
        /// <summary>
        /// SOLAR_FLARED_FISH is the prefab key the solar flare skill uses to load its target
        /// overlay.
        /// </summary>
        public static string CONFUSED_FISH = "ConfusedFish";
        public static string DANCING_FISH = "DancingFish";
        public static string SOLAR_FLARED_FISH = "SolarFlaredFish";
    }
}

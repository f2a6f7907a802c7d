/*
 * NONE is 0, so a default value means no skill. The other skills run from POO at 1 to
 * FRONT_POO_EXPLOSION at 24, and inserting a member mid-list would shift every later value.
 */
namespace EatMe.Skills
{
    public enum SkillType
    {
        NONE,
		POO,
		CONFUSION,
		POO_EXPLOSION_BOMB,
		POO_ELECTRIC_BOMB,
		SHELL,
		INVISIBLE,
		PULL_HOOK,
		SPEED_UP,
		FOOD_SPAWNER,
		LIVING_SHADOW,
		SUICIDE_ATTACK,
		TELEPORTATION,
		DANCE_PARTY,
		SOLAR_FLARE,
		BLOW_UP,
		AREA_DAMAGE,
		SHRINK,
		SMOKE,
		DASH_ATTACK,
		LURE,
		FOOD_POISON,
		TORPEDO,
		TORPEDO_SHOCKWAVE,
        FRONT_POO_EXPLOSION
    }
}

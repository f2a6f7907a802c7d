/*
 * Gathers string keys for leaderboards and achievements as compile-time constants. Each value is
 * the field name upper-cased with an _ID suffix. Because they are const, other assemblies get the
 * value copied in at build time, so changing one means rebuilding those callers as well.
 */
using EatMe.Leaderboard;
using UnityEngine;

namespace EatMe.GPGConstants{

	public static class GPGSIDs{
		/// <summary>
		/// Leaderboard keys, this one and leaderboard_highest_score, sit among the achievement
		/// keys, so the grouping comes from the prefix, not from the position in the list.
		/// </summary>
		public const string leaderboard_longest_life = "LEADERBOARD_LONGEST_LIFE_ID";
		public const string achievement_egg_shooter = "ACHIEVEMENT_EGG_SHOOTER_ID";
		public const string achievement_play_10_games = "ACHIEVEMENT_PLAY_10_GAMES_ID";
		public const string achievement_bomb_lover = "ACHIEVEMENT_BOMB_LOVER_ID";
		public const string achievement_double = "ACHIEVEMENT_DOUBLE_ID";
		public const string achievement_always_at_the_top = "ACHIEVEMENT_ALWAYS_AT_THE_TOP_ID";
		public const string achievement_poluting_the_ocean = "ACHIEVEMENT_POLUTING_THE_OCEAN_ID";
		public const string achievement_target = "ACHIEVEMENT_TARGET_ID";
		public const string achievement_tasty = "ACHIEVEMENT_TASTY_ID";
		/// <summary>
		/// The test, test1 to test4 entries are declared like every other key here and get no
		/// different handling from this class.
		/// </summary>
		public const string achievement_test3 = "ACHIEVEMENT_TEST3_ID";
		public const string achievement_test = "ACHIEVEMENT_TEST_ID";
		public const string achievement_play_100_games = "ACHIEVEMENT_PLAY_100_GAMES_ID";
		public const string achievement_as_a_team = "ACHIEVEMENT_AS_A_TEAM_ID";
		public const string achievement_assassin = "ACHIEVEMENT_ASSASSIN_ID";
		public const string achievement_always_no2 = "ACHIEVEMENT_ALWAYS_NO2_ID";
		public const string achievement_be_a_huge_fish = "ACHIEVEMENT_BE_A_HUGE_FISH_ID";
		public const string achievement_be_a_monster_fish = "ACHIEVEMENT_BE_A_MONSTER_FISH_ID";
		public const string achievement_be_a_medium_fish = "ACHIEVEMENT_BE_A_MEDIUM_FISH_ID";
		public const string achievement_test1 = "ACHIEVEMENT_TEST1_ID";
		public const string achievement_test2 = "ACHIEVEMENT_TEST2_ID";
		public const string achievement_first_baby = "ACHIEVEMENT_FIRST_BABY_ID";
		public const string achievement_test4 = "ACHIEVEMENT_TEST4_ID";
		public const string leaderboard_highest_score = "LEADERBOARD_HIGHEST_SCORE_ID";
		public const string achievement_get_on_leaderboard = "ACHIEVEMENT_GET_ON_LEADERBOARD_ID";
		public const string achievement_first_kill = "ACHIEVEMENT_FIRST_KILL_ID";
		public const string achievement_killer = "ACHIEVEMENT_KILLER_ID";
		public const string achievement_play_1000_games = "ACHIEVEMENT_PLAY_1000_GAMES_ID";
		public const string achievement_hate_bomb = "ACHIEVEMENT_HATE_BOMB_ID";
	}

}

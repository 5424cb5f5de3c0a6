/// <summary>
/// String constants naming the Google Play Games IDs for this game: one achievement per member of
/// the Achievements enum, twelve in all. There are fifteen per-level five-star leaderboards, plus
/// one board for all levels at five stars and one for unlocking all achievements. Each achievement
/// constant's name matches an Achievements member, so the two lists must change together. Because
/// the fields are const, their values are copied into each referencing assembly at compile time.
/// Changing one therefore needs those assemblies rebuilt. The declaration order carries no meaning.
/// </summary>
public static class CarneyvaleGPGS
{
	public const string leaderboard_all_achievements_unlock = "LEADERBOARD_ALL_ACHIEVEMENTS_UNLOCK_ID";
	public const string achievement_flawless_run = "ACHIEVEMENT_FLAWLESS_RUN_ID";
	public const string leaderboard_level_15__5_stars = "LEADERBOARD_LEVEL_15_5_STARS_ID";
	public const string achievement_star_performer = "ACHIEVEMENT_STAR_PERFORMER_ID";
	public const string achievement_top_performer = "ACHIEVEMENT_TOP_PERFORMER_ID";
	public const string achievement_up_the_tempo = "ACHIEVEMENT_UP_THE_TEMPO_ID";
	public const string leaderboard_all_levels__5_stars = "LEADERBOARD_ALL_LEVELS_5_STARS_ID";
	public const string leaderboard_level_2__5_stars = "LEADERBOARD_LEVEL_2_5_STARS_ID";
	public const string leaderboard_level_14__5_stars = "LEADERBOARD_LEVEL_14_5_STARS_ID";
	public const string leaderboard_level_7__5_stars = "LEADERBOARD_LEVEL_7_5_STARS_ID";
	public const string leaderboard_level_1__5_stars = "LEADERBOARD_LEVEL_1_5_STARS_ID";
	public const string achievement_perfect_runner = "ACHIEVEMENT_PERFECT_RUNNER_ID";
	public const string leaderboard_level_13__5_stars = "LEADERBOARD_LEVEL_13_5_STARS_ID";
	public const string leaderboard_level_6__5_stars = "LEADERBOARD_LEVEL_6_5_STARS_ID";
	public const string achievement_over_the_top = "ACHIEVEMENT_OVER_THE_TOP_ID";
	public const string leaderboard_level_12__5_stars = "LEADERBOARD_LEVEL_12_5_STARS_ID";
	public const string leaderboard_level_5__5_stars = "LEADERBOARD_LEVEL_5_5_STARS_ID";
	public const string achievement_superstar = "ACHIEVEMENT_SUPERSTAR_ID";
	public const string achievement_life_saver = "ACHIEVEMENT_LIFE_SAVER_ID";
	public const string leaderboard_level_9__5_stars = "LEADERBOARD_LEVEL_9_5_STARS_ID";
	public const string achievement_star_dreamer = "ACHIEVEMENT_STAR_DREAMER_ID";
	public const string leaderboard_level_11__5_stars = "LEADERBOARD_LEVEL_11_5_STARS_ID";
	public const string leaderboard_level_4__5_stars = "LEADERBOARD_LEVEL_4_5_STARS_ID";
	public const string achievement_ace_performer = "ACHIEVEMENT_ACE_PERFORMER_ID";
	public const string achievement_elite_mission = "ACHIEVEMENT_ELITE_MISSION_ID";
	public const string leaderboard_level_8__5_stars = "LEADERBOARD_LEVEL_8_5_STARS_ID";
	public const string achievement_rocket_rodeo = "ACHIEVEMENT_ROCKET_RODEO_ID";
	public const string leaderboard_level_10__5_stars = "LEADERBOARD_LEVEL_10_5_STARS_ID";
	public const string leaderboard_level_3__5_stars = "LEADERBOARD_LEVEL_3_5_STARS_ID";
}

/// <summary>
/// Holds the game's goal catalogue as three static tables of Goal records and offers lookups and
/// debug printing over them. The tables are general goals, goals tied to a badge or powerup, and
/// goals tied to a zone. Each entry is built once through a fourteen-argument constructor that ends
/// with an image key and display text, and most entries name another goal as prerequisite,
/// sometimes one in a different table or declared further down the same one. GetGoalFromID resolves
/// any id by scanning the three tables in turn, while the per-table getters index or search just
/// one table. Every member is static, so no instance state exists.
/// </summary>
public class GoalModel {
	/// <summary>
	/// Difficulty tiers are passed as the second constructor argument of every entry below. They
	/// are plain static ints rather than const or an enum. C# runs static field initializers in
	/// textual order, so these three must stay declared above the tables. If a table were moved
	/// above them, it would read the default 0 for every tier while being built.
	/// </summary>
	public static int EASY = 0;
	/// <summary>
	/// Rewards are never derived from the tier in this class. Two MEDIUM goals such as MULTI_4 and
	/// LEFT_OUT carry 5000 and 75000.
	/// </summary>
	public static int MEDIUM = 1;
	/// <summary>
	/// Difficulty need not rise along a prerequisite chain. PAUSE_EXTRA_100 is EASY though it
	/// follows PAUSE_EXTRA_15, and FEED_DOG_150 is EASY after the MEDIUM FEED_DOG_50.
	/// </summary>
	public static int HARD = 2;

	/// <summary>
	/// Goals with no zone, badge, powerup or animal condition. Every entry passes the DEBUG member
	/// in those four slots, and GoalID.DEBUG as prerequisite where a chain starts. Array order is
	/// not dependency order: EAT_750 names POWERUPS_20, which is declared further down, so
	/// prerequisites must be resolved by id. In the COMBO_5_10 to COMBO_3_30 entries, the
	/// multiplier equals the number of combos named in the text (5 or 3) and count runs 0 to 4 as
	/// the length rises. The COMBO_1_ entries carry counts 1 to 5 with multiplier 1.
	/// </summary>
	public static Goal[] GENERIC = {
		// Must have id, difficulty, reward, ignore, manycount, count, multiplier, prerequisite, zoneTypeRequired, equippableBadge, requiredPowerup, animalRequired, displayImage, displayText
		new Goal(GoalID.GETTING_STARTED, EASY, 3000, false, true, 4, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_rookie", "Complete the tutorial."),

		new Goal(GoalID.MULTI_3, EASY, 3000, false, false, 3, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 3 simultaneous combos."),
		new Goal(GoalID.MULTI_4, MEDIUM, 5000, false, false, 4, 1, GoalID.MULTI_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 4 simultaneous combos."),
		new Goal(GoalID.MULTI_5, MEDIUM, 7500, true, false, 5, 1, GoalID.MULTI_4, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 5 simultaneous combos."),
		new Goal(GoalID.MULTI_6, HARD, 10000, true, false, 6, 1, GoalID.MULTI_5, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 6 simultaneous combos."),

		new Goal(GoalID.END_MULTI_2, EASY, 7500, false, false, 2, 1, GoalID.MULTI_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Have 2 combos active as the timer runs out."),
		new Goal(GoalID.END_MULTI_3, MEDIUM, 10000, true, false, 3, 1, GoalID.END_MULTI_2, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Have 3 combos active as the timer runs out."),

		new Goal(GoalID.SHORTEST_COMBO_3, EASY, 7500, false, false, 3, 1, GoalID.COMBO_5_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Play a match where the shortest combo made is 3 or longer."),
		new Goal(GoalID.SHORTEST_COMBO_4, EASY, 12500, false, false, 4, 1, GoalID.SHORTEST_COMBO_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Play a match where the shortest combo made is 4 or longer."),
		new Goal(GoalID.SHORTEST_COMBO_5, MEDIUM, 20000, true, false, 5, 1, GoalID.SHORTEST_COMBO_4, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Play a match where the shortest combo made is 5 or longer."),
		new Goal(GoalID.SHORTEST_COMBO_6, HARD, 50000, false, false, 6, 1, GoalID.SHORTEST_COMBO_5, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Play a match where the shortest combo made is 6 or longer."),

		new Goal(GoalID.COMBO_1_15, EASY, 3000, false, false, 1, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Make a combo that's at least 15 foods long."),
		new Goal(GoalID.COMBO_1_20, MEDIUM, 5000, false, false, 2, 1, GoalID.COMBO_1_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Make a combo that's at least 20 foods long."),
		new Goal(GoalID.COMBO_1_25, MEDIUM, 7500, false, false, 3, 1, GoalID.COMBO_1_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Make a combo that's at least 25 foods long."),
		new Goal(GoalID.COMBO_1_30, MEDIUM, 10000, false, false, 4, 1, GoalID.COMBO_1_25, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Make a combo that's at least 30 foods long."),
		new Goal(GoalID.COMBO_1_35, HARD, 15000, true, false, 5, 1, GoalID.COMBO_1_30, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_scombos", "Make a combo that's at least 35 foods long."),

		new Goal(GoalID.COMBO_5_10, EASY, 5000, false, true, 0, 5, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 5 combos that are at least 10 foods long."),
		new Goal(GoalID.COMBO_5_15, MEDIUM, 7500, false, true, 1, 5, GoalID.COMBO_1_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 5 combos that are at least 15 foods long."),
		new Goal(GoalID.COMBO_3_20, MEDIUM, 7500, false, true, 2, 3, GoalID.COMBO_1_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 3 combos that are at least 20 foods long."),
		new Goal(GoalID.COMBO_3_25, MEDIUM, 12500, true, true, 3, 3, GoalID.COMBO_1_25, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 3 combos that are at least 25 foods long."),
		new Goal(GoalID.COMBO_3_30, HARD, 15000, false, true, 4, 3, GoalID.COMBO_1_30, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 3 combos that are at least 30 foods long."),

		new Goal(GoalID.COMBOS_50, EASY, 5000, false, true, 50, 1, GoalID.COMBO_3_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 50 combos."),
		new Goal(GoalID.COMBOS_100, EASY, 7500, false, true, 100, 1, GoalID.COMBOS_50, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 100 combos."),
		new Goal(GoalID.COMBOS_150, EASY, 9000, false, true, 150, 1, GoalID.COMBOS_100, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 150 combos."),
		new Goal(GoalID.COMBOS_250, MEDIUM, 10000, false, true, 250, 1, GoalID.COMBOS_150, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 250 combos."),
		new Goal(GoalID.COMBOS_500, MEDIUM, 12500, true, true, 500, 1, GoalID.COMBOS_250, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 500 combos."),
		new Goal(GoalID.COMBOS_750, HARD, 15000, false, true, 750, 1, GoalID.COMBOS_500, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Make 750 combos."),

		new Goal(GoalID.EAT_750, MEDIUM, 7500, false, true, 750, 1, GoalID.POWERUPS_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Eat 750 foods."),
		new Goal(GoalID.EAT_1000, MEDIUM, 10000, false, true, 1000, 1, GoalID.EAT_750, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Eat 1000 foods."),
		new Goal(GoalID.EAT_1250, HARD, 12500, true, true, 1250, 1, GoalID.EAT_1000, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mcombos", "Eat 1250 foods."),

		new Goal(GoalID.POINTS_30000, EASY, 3000, false, false, 30000, 1, GoalID.COMBO_1_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 30,000 points."),
		new Goal(GoalID.POINTS_40000, MEDIUM, 5000, false, false, 40000, 1, GoalID.POINTS_30000, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 40,000 points."),
		new Goal(GoalID.POINTS_50000, MEDIUM, 7500, false, false, 50000, 1, GoalID.POINTS_40000, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 50,000 points."),
		new Goal(GoalID.POINTS_60000, MEDIUM, 15000, true, false, 60000, 1, GoalID.POINTS_50000, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 60,000 points."),

		new Goal(GoalID.UNAIDED, MEDIUM, 50000, false, false, 1, 1, GoalID.POINTS_40000, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_unaided", "Complete a level without using any powerups."),

		new Goal(GoalID.LEFT_OUT, MEDIUM, 75000, false, false, 1, 1, GoalID.COMBOS_50, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_leftout", "Complete a level without feeding one of the animals."),

		new Goal(GoalID.POWERUP_3, EASY, 3000, false, false, 3, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Use 3 powerups in a single level."),
		new Goal(GoalID.POWERUP_5, EASY, 5000, false, false, 5, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Use 5 powerups in a single level."),
		new Goal(GoalID.POWERUP_7, MEDIUM, 7500, true, false, 7, 1, GoalID.POWERUP_5, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Use 7 powerups in a single level."),
		new Goal(GoalID.POWERUP_10, HARD, 10000, true, false, 10, 1, GoalID.POWERUPS_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Use 10 powerups in a single level."),

		new Goal(GoalID.POWERUPS_15, EASY, 5000, false, true, 15, 1, GoalID.POWERUP_5, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Activate powerups 15 times."),
		new Goal(GoalID.POWERUPS_20, EASY, 7500, false, true, 20, 1, GoalID.POWERUPS_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Activate powerups 20 times."),
		new Goal(GoalID.POWERUPS_30, MEDIUM, 10000, false, true, 30, 1, GoalID.POWERUPS_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Activate powerups 30 times."),
		new Goal(GoalID.POWERUPS_50, HARD, 12500, true, true, 50, 1, GoalID.POWERUPS_30, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_powerup", "Activate powerups 50 times.")
	};

	/// <summary>
	/// Goals bound to an equipped badge or to a powerup type. Entries from ROOKIE_3 through
	/// FINAL_POWERUP_3 set a BadgeType and leave the powerup as DEBUG. The ALCHEMIST_BLUE entries
	/// set both BadgeType.ALCHEMIST and PowerupType.BLUE_POTION. The rest, from SHUFFLE_USE_7 on,
	/// leave the badge as DEBUG and set only a powerup. Many of these name GoalID.POWERUP_3 from
	/// GENERIC as prerequisite, so resolving them needs a lookup spanning tables. ROOKIE_7 names
	/// ROOKIE_POINTS_25000, declared after it, and both SHAPER_COMBO_1_30 and SHAPER_COMBO_1_35
	/// name SHAPER_COMBO_1_25.
	/// </summary>
	public static Goal[] SPECIAL = {
		// Must have id, difficulty, reward, ignore, manycount, count, multiplier, prerequisite, zoneTypeRequired, equippableBadge, requiredPowerup, animalRequired, displayImage, displayText
		new Goal(GoalID.ROOKIE_3, EASY, 3000, false, true, 3, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_start", "Tap a glowing hint 3 times while the rookie badge is equipped."),
		new Goal(GoalID.ROOKIE_7, EASY, 5000, false, true, 7, 1, GoalID.ROOKIE_POINTS_25000, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_start", "Tap a glowing hint 7 times while the rookie badge is equipped."),
		new Goal(GoalID.ROOKIE_10, EASY, 7500, false, true, 10, 1, GoalID.ROOKIE_7, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_start", "Tap a glowing hint 10 times while the rookie badge is equipped."),

		new Goal(GoalID.ROOKIE_POINTS_25000, EASY, 3000, false, false, 25000, 1, GoalID.ROOKIE_3, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 25,000 points with the rookie badge."),
		new Goal(GoalID.ROOKIE_POINTS_30000, MEDIUM, 7500, false, false, 30000, 1, GoalID.ROOKIE_POINTS_25000, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 30,000 points with the rookie badge."),
		new Goal(GoalID.ROOKIE_POINTS_40000, HARD, 10000, true, false, 40000, 1, GoalID.ROOKIE_POINTS_30000, ZoneType.DEBUG, BadgeType.ROOKIE, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 40,000 points with the rookie badge."),

		new Goal(GoalID.JOKER_1000, EASY, 5000, true, false, 1000, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.JOKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_joker", "Get at least 1000 points by using joker's powerup."),

		new Goal(GoalID.JOKER_POINTS_35000, EASY, 3000, false, false, 35000, 1, GoalID.JOKER_1000, ZoneType.DEBUG, BadgeType.JOKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 35,000 points with the joker badge."),
		new Goal(GoalID.JOKER_POINTS_40000, MEDIUM, 5000, false, false, 40000, 1, GoalID.JOKER_POINTS_35000, ZoneType.DEBUG, BadgeType.JOKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 40,000 points with the joker badge."),
		new Goal(GoalID.JOKER_POINTS_50000, MEDIUM, 7500, true, false, 50000, 1, GoalID.JOKER_POINTS_40000, ZoneType.DEBUG, BadgeType.JOKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_points", "Score at least 50,000 points with the joker badge."),

		new Goal(GoalID.SHAPER_COMBOS_250, EASY, 7500, false, true, 250, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make 250 combos with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBOS_500, MEDIUM, 10000, true, true, 500, 1, GoalID.SHAPER_COMBOS_250, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make 500 combos with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBOS_750, HARD, 12500, false, true, 750, 1, GoalID.SHAPER_COMBOS_500, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make 750 combos with the shape-shifter badge."),

		new Goal(GoalID.SHAPER_COMBO_1_15, EASY, 3000, false, false, 15, 1, GoalID.SHAPER_COMBO_1_10, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make a combo that's at least 15 foods long with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBO_1_20, EASY, 5000, false, false, 20, 1, GoalID.SHAPER_COMBO_1_15, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make a combo that's at least 20 foods long with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBO_1_25, MEDIUM, 7500, false, false, 25, 1, GoalID.SHAPER_COMBO_1_20, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make a combo that's at least 25 foods long with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBO_1_30, HARD, 10000, true, false, 30, 1, GoalID.SHAPER_COMBO_1_25, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make a combo that's at least 30 foods long with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_COMBO_1_35, HARD, 12500, true, false, 35, 1, GoalID.SHAPER_COMBO_1_25, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Make a combo that's at least 35 foods long with the shape-shifter badge."),

		new Goal(GoalID.SHAPER_EAT_750, EASY, 7500, false, true, 750, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Eat 750 foods with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_EAT_1000, MEDIUM, 10000, false, true, 1000, 1, GoalID.SHAPER_EAT_750, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Eat 1000 foods with the shape-shifter badge."),
		new Goal(GoalID.SHAPER_EAT_1250, HARD, 12500, true, true, 1250, 1, GoalID.SHAPER_EAT_1000, ZoneType.DEBUG, BadgeType.SHAPER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_mask", "Eat 1250 foods with the shape-shifter badge."),

		new Goal(GoalID.GOLD_COMBO_2, EASY, 7500, true, false, 2, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 2 gold foods in a single combo."),
		new Goal(GoalID.GOLD_COMBO_3, MEDIUM, 12500, true, false, 3, 1, GoalID.GOLD_COMBO_2, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 3 gold foods in a single combo."),

		new Goal(GoalID.GOLD_EAT_7, EASY, 5000, false, false, 7, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 7 golden foods in a single level."),
		new Goal(GoalID.GOLD_EAT_10, MEDIUM, 10000, true, false, 10, 1, GoalID.GOLD_EAT_7, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 10 golden foods in a single level"),
		new Goal(GoalID.GOLD_EAT_25, EASY, 7500, false, true, 25, 1, GoalID.GOLD_EAT_7, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 25 golden foods."),
		new Goal(GoalID.GOLD_EAT_50, MEDIUM, 10000, true, true, 50, 1, GoalID.GOLD_EAT_25, ZoneType.DEBUG, BadgeType.GOLDER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_gold", "Eat 50 golden foods."),

		new Goal(GoalID.CLOCK_3000, EASY, 7500, false, false, 3000, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.CLOCKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_clock", "Get 3000 points during the extra clockmaster time."),
		new Goal(GoalID.CLOCK_5000, MEDIUM, 10000, true, false, 5000, 1, GoalID.CLOCK_3000, ZoneType.DEBUG, BadgeType.CLOCKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_clock", "Get 5000 points during the extra clockmaster time."),
		new Goal(GoalID.CLOCK_7500, HARD, 12500, false, false, 7500, 1, GoalID.CLOCK_5000, ZoneType.DEBUG, BadgeType.CLOCKER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_clock", "Get 7500 points during the extra clockmaster time."),

		new Goal(GoalID.FINAL_EAT_10, EASY, 3000, false, false, 10, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.FINISHER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_touch", "Make a combo that's at least 10 foods long with your final flurry."),
		new Goal(GoalID.FINAL_EAT_15, MEDIUM, 5000, false, false, 15, 1, GoalID.FINAL_EAT_10, ZoneType.DEBUG, BadgeType.FINISHER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_touch", "Make a combo that's at least 15 foods long with your final flurry."),
		new Goal(GoalID.FINAL_EAT_20, HARD, 7500, true, false, 20, 1, GoalID.FINAL_EAT_15, ZoneType.DEBUG, BadgeType.FINISHER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_touch", "Make a combo that's at least 20 foods long with your final flurry."),

		new Goal(GoalID.FINAL_POWERUP_2, EASY, 5000, false, false, 2, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.FINISHER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_touch", "Use 2 powerups during your final flurry."),
		new Goal(GoalID.FINAL_POWERUP_3, MEDIUM, 7500, true, false, 3, 1, GoalID.FINAL_POWERUP_2, ZoneType.DEBUG, BadgeType.FINISHER, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_touch", "Use 3 powerups during your final flurry."),

		new Goal(GoalID.ALCHEMIST_BLUE_5, EASY, 5000, false, false, 5, 1, GoalID.DEBUG, ZoneType.DEBUG, BadgeType.ALCHEMIST, PowerupType.BLUE_POTION, AnimalType.DEBUG, "image.goal_blue", "Use 5 blue potions in a single level."),
		new Goal(GoalID.ALCHEMIST_BLUE_7, MEDIUM, 7500, true, false, 7, 1, GoalID.ALCHEMIST_BLUE_5, ZoneType.DEBUG, BadgeType.ALCHEMIST, PowerupType.BLUE_POTION, AnimalType.DEBUG, "image.goal_blue", "Use 7 blue potions in a single level."),
		new Goal(GoalID.ALCHEMIST_BLUE_20, EASY, 7500, true, true, 20, 1, GoalID.ALCHEMIST_BLUE_5, ZoneType.DEBUG, BadgeType.ALCHEMIST, PowerupType.BLUE_POTION, AnimalType.DEBUG, "image.goal_blue", "Use 20 blue potions."),

		new Goal(GoalID.SHUFFLE_USE_7, EASY, 3000, true, true, 7, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.SHUFFLE, AnimalType.DEBUG, "image.goal_shuffle", "Use a shuffle 7 times."),

		new Goal(GoalID.BOMB_SAME_FOOD_2, EASY, 7500, true, false, 2, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.BOMB, AnimalType.DEBUG, "image.goal_bomb", "Bomb the same food 2 times in a single level."),
		new Goal(GoalID.BOMB_USE_10_FOODS, EASY, 5000, false, false, 10, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.BOMB, AnimalType.DEBUG, "image.goal_bomb", "Use a single bomb on 10 foods."),
		new Goal(GoalID.BOMB_USE_15_FOODS, EASY, 7500, true, false, 15, 1, GoalID.BOMB_USE_10_FOODS, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.BOMB, AnimalType.DEBUG, "image.goal_bomb", "Use a single bomb on 15 foods."),

		new Goal(GoalID.POTION_USE_20, EASY, 7500, true, true, 20, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.RED_POTION, AnimalType.DEBUG, "image.goal_potions", "Use 20 potions."),
		new Goal(GoalID.RED_POTION_USE_7, EASY, 5000, false, true, 7, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.RED_POTION, AnimalType.DEBUG, "image.goal_red", "Use a red potion 7 times."),
		new Goal(GoalID.YELLOW_POTION_USE_7, EASY, 5000, false, true, 7, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.YELLOW_POTION, AnimalType.DEBUG, "image.goal_yellow", "Use a yellow potion 7 times."),
		new Goal(GoalID.YELLOW_POTION_MORPH, MEDIUM, 10000, true, false, 1, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.YELLOW_POTION, AnimalType.DEBUG, "image.goal_yellow", "Use a yellow potion to morph a powerup into food."),
		new Goal(GoalID.GREEN_POTION_USE_7, EASY, 5000, false, true, 7, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.GREEN_POTION, AnimalType.DEBUG, "image.goal_green", "Use a green potion 7 times"),
		new Goal(GoalID.GREEN_POTION_MORPH, MEDIUM, 10000, true, false, 1, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.GREEN_POTION, AnimalType.DEBUG, "image.goal_green", "Use a green potion to morph a powerup into food."),

		new Goal(GoalID.PAUSE_EAT_15, EASY, 3000, false, false, 15, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Eat 15 foods in a single level while the timer is paused."),
		new Goal(GoalID.PAUSE_EAT_20, EASY, 5000, false, false, 20, 1, GoalID.PAUSE_EAT_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Eat 20 foods in a single level while the timer is paused."),
		new Goal(GoalID.PAUSE_EAT_25, MEDIUM, 7500, true, false, 25, 1, GoalID.PAUSE_EAT_20, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Eat 25 foods in a single level while the timer is paused."),

		new Goal(GoalID.PAUSE_EXTRA_15, EASY, 5000, false, false, 3, 1, GoalID.POWERUP_3, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Get 15 extra seconds in a single level by using the hourglass."),
		new Goal(GoalID.PAUSE_EXTRA_25, MEDIUM, 12500, true, false, 5, 1, GoalID.PAUSE_EXTRA_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Get 25 extra seconds in a single level by using the hourglass."),
		new Goal(GoalID.PAUSE_EXTRA_100, EASY, 10000, true, true, 20, 1, GoalID.PAUSE_EXTRA_15, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.PAUSE, AnimalType.DEBUG, "image.goal_pause", "Get an extra 100 seconds by using hourglasses.")
	};

	/// <summary>
	/// Goals bound to a zone, laid out as three same-shaped 32-entry blocks for Backyard, Safari
	/// and Tundra. Each block holds a play-count goal, feed-each and sides pairs, five per-animal
	/// series at 25, 50, 75, 150 and 250, and a two-step zone powerup series. Per-animal entries
	/// set AnimalType, powerup entries set PowerupType, and the rest leave both as DEBUG. In each
	/// block the 50 tier names the zone powerup's 7-use goal, which is declared at the block's end.
	/// </summary>
	public static Goal[] ZONE = {
		// Backyard:
		new Goal(GoalID.BACKYARD_PLAY_3, EASY, 3000, false, true, 3, 1, GoalID.DEBUG, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_backyard", "Play the Backyard level 3 times."),
		new Goal(GoalID.BACKYARD_FEED_EACH_5, EASY, 7500, false, false, 5, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_backyard", "Make at least 5 combos with each Backyard animal."),
		new Goal(GoalID.BACKYARD_FEED_EACH_7, MEDIUM, 10000, true, false, 7, 1, GoalID.BACKYARD_FEED_EACH_5, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_backyard", "Make at least 7 combos with each Backyard animal."),

		new Goal(GoalID.BACKYARD_SIDES_3, EASY, 5000, false, false, 3, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_backyard", "Make at least 3 combos from each side of the Backyard."),
		new Goal(GoalID.BACKYARD_SIDES_5, MEDIUM, 7500, true, false, 5, 1, GoalID.BACKYARD_SIDES_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_backyard", "Make at least 5 combos from each side of the Backyard."),

		new Goal(GoalID.FEED_DOG_25, EASY, 3000, false, false, 25, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DOG, "image.goal_dog", "Feed 25 dogs in a single level."),
		new Goal(GoalID.FEED_CAT_25, EASY, 3000, false, false, 25, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.CAT, "image.goal_cat", "Feed 25 cats in a single level."),
		new Goal(GoalID.FEED_RABBIT_25, EASY, 3000, false, false, 25, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RABBIT, "image.goal_rabbit", "Feed 25 rabbits in a single level."),
		new Goal(GoalID.FEED_MOUSE_25, EASY, 3000, false, false, 25, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MOUSE, "image.goal_mouse", "Feed 25 mice in a single level."),
		new Goal(GoalID.FEED_PARROT_25, EASY, 3000, false, false, 25, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.PARROT, "image.goal_parrot", "Feed 25 parrots in a single level."),

		new Goal(GoalID.FEED_DOG_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DOG, "image.goal_dog", "Feed 50 dogs in a single level."),
		new Goal(GoalID.FEED_CAT_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.CAT, "image.goal_cat", "Feed 50 cats in a single level."),
		new Goal(GoalID.FEED_RABBIT_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RABBIT, "image.goal_rabbit", "Feed 50 rabbits in a single level."),
		new Goal(GoalID.FEED_MOUSE_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MOUSE, "image.goal_mouse", "Feed 50 mice in a single level."),
		new Goal(GoalID.FEED_PARROT_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.PARROT, "image.goal_parrot", "Feed 50 parrots in a single level."),

		new Goal(GoalID.FEED_DOG_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_DOG_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DOG, "image.goal_dog", "Feed 75 dogs in a single level."),
		new Goal(GoalID.FEED_CAT_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_CAT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.CAT, "image.goal_cat", "Feed 75 cats in a single level."),
		new Goal(GoalID.FEED_RABBIT_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_RABBIT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RABBIT, "image.goal_rabbit", "Feed 75 rabbits in a single level."),
		new Goal(GoalID.FEED_MOUSE_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_MOUSE_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MOUSE, "image.goal_mouse", "Feed 75 mice in a single level."),
		new Goal(GoalID.FEED_PARROT_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_PARROT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.PARROT, "image.goal_parrot", "Feed 75 parrots in a single level."),

		new Goal(GoalID.FEED_DOG_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_DOG_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DOG, "image.goal_dog", "Feed 150 dogs."),
		new Goal(GoalID.FEED_CAT_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_CAT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.CAT, "image.goal_cat", "Feed 150 cats."),
		new Goal(GoalID.FEED_RABBIT_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_RABBIT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RABBIT, "image.goal_rabbit", "Feed 150 rabbits."),
		new Goal(GoalID.FEED_MOUSE_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_MOUSE_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MOUSE, "image.goal_mouse", "Feed 150 mice."),
		new Goal(GoalID.FEED_PARROT_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_PARROT_50, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.PARROT, "image.goal_parrot", "Feed 150 parrots."),

		new Goal(GoalID.FEED_DOG_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_DOG_150, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DOG, "image.goal_dog", "Feed 250 dogs."),
		new Goal(GoalID.FEED_CAT_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_CAT_150, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.CAT, "image.goal_cat", "Feed 250 cats."),
		new Goal(GoalID.FEED_RABBIT_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_RABBIT_150, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RABBIT, "image.goal_rabbit", "Feed 250 rabbits."),
		new Goal(GoalID.FEED_MOUSE_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_MOUSE_150, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MOUSE, "image.goal_mouse", "Feed 250 mice."),
		new Goal(GoalID.FEED_PARROT_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_PARROT_150, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.PARROT, "image.goal_parrot", "Feed 250 parrots."),

		new Goal(GoalID.USE_MOWER_7, EASY, 5000, false, true, 7, 1, GoalID.BACKYARD_PLAY_3, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.MOWER, AnimalType.DEBUG, "image.goal_mower", "Use the lawnmower 7 times."),
		new Goal(GoalID.USE_MOWER_10, MEDIUM, 7500, true, true, 10, 1, GoalID.USE_MOWER_7, ZoneType.BACKYARD, BadgeType.DEBUG, PowerupType.MOWER, AnimalType.DEBUG, "image.goal_mower", "Use the lawnmower 10 times."),

		// Safari:
		new Goal(GoalID.SAFARI_PLAY_3, EASY, 3000, false, true, 3, 1, GoalID.DEBUG, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_safari", "Play the Safari level 3 times."),
		new Goal(GoalID.SAFARI_FEED_EACH_5, EASY, 7500, false, false, 5, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_safari", "Make at least 5 combos with each Safari animal."),
		new Goal(GoalID.SAFARI_FEED_EACH_7, MEDIUM, 10000, true, false, 7, 1, GoalID.SAFARI_FEED_EACH_5, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_safari", "Make at least 7 combos with each Safari animal."),

		new Goal(GoalID.SAFARI_SIDES_3, EASY, 5000, false, false, 3, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_safari", "Make at least 3 combos from each side of the Safari."),
		new Goal(GoalID.SAFARI_SIDES_5, MEDIUM, 7500, true, false, 5, 1, GoalID.SAFARI_SIDES_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_safari", "Make at least 5 combos from each side of the Safari."),

		new Goal(GoalID.FEED_LION_25, EASY, 3000, false, false, 25, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.LION, "image.goal_lion", "Feed 25 lions in a single level."),
		new Goal(GoalID.FEED_ELEPHANT_25, EASY, 3000, false, false, 25, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.ELEPHANT, "image.goal_elephant", "Feed 25 elephants in a single level."),
		new Goal(GoalID.FEED_MONKEY_25, EASY, 3000, false, false, 25, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MONKEY, "image.goal_monkey", "Feed 25 monkeys in a single level."),
		new Goal(GoalID.FEED_WARTHOG_25, EASY, 3000, false, false, 25, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.WARTHOG, "image.goal_warthog", "Feed 25 warthogs in a single level."),
		new Goal(GoalID.FEED_FLAMINGO_25, EASY, 3000, false, false, 25, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FLAMINGO, "image.goal_flamingo", "Feed 25 flamingos in a single level."),

		new Goal(GoalID.FEED_LION_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.LION, "image.goal_lion", "Feed 50 lions in a single level."),
		new Goal(GoalID.FEED_ELEPHANT_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.ELEPHANT, "image.goal_elephant", "Feed 50 elephants in a single level."),
		new Goal(GoalID.FEED_MONKEY_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MONKEY, "image.goal_monkey", "Feed 50 monkeys in a single level."),
		new Goal(GoalID.FEED_WARTHOG_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.WARTHOG, "image.goal_warthog", "Feed 50 warthogs in a single level."),
		new Goal(GoalID.FEED_FLAMINGO_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FLAMINGO, "image.goal_flamingo", "Feed 50 flamingos in a single level."),

		new Goal(GoalID.FEED_LION_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_LION_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.LION, "image.goal_lion", "Feed 75 lions in a single level."),
		new Goal(GoalID.FEED_ELEPHANT_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_ELEPHANT_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.ELEPHANT, "image.goal_elephant", "Feed 75 elephants in a single level."),
		new Goal(GoalID.FEED_MONKEY_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_MONKEY_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MONKEY, "image.goal_monkey", "Feed 75 monkeys in a single level."),
		new Goal(GoalID.FEED_WARTHOG_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_WARTHOG_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.WARTHOG, "image.goal_warthog", "Feed 75 warthogs in a single level."),
		new Goal(GoalID.FEED_FLAMINGO_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_FLAMINGO_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FLAMINGO, "image.goal_flamingo", "Feed 75 flamingos in a single level."),

		new Goal(GoalID.FEED_LION_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_LION_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.LION, "image.goal_lion", "Feed 150 lions."),
		new Goal(GoalID.FEED_ELEPHANT_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_ELEPHANT_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.ELEPHANT, "image.goal_elephant", "Feed 150 elephants."),
		new Goal(GoalID.FEED_MONKEY_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_MONKEY_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MONKEY, "image.goal_monkey", "Feed 150 monkeys."),
		new Goal(GoalID.FEED_WARTHOG_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_WARTHOG_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.WARTHOG, "image.goal_warthog", "Feed 150 warthogs."),
		new Goal(GoalID.FEED_FLAMINGO_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_FLAMINGO_50, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FLAMINGO, "image.goal_flamingo", "Feed 150 flamingos."),

		new Goal(GoalID.FEED_LION_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_LION_150, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.LION, "image.goal_lion", "Feed 250 lions."),
		new Goal(GoalID.FEED_ELEPHANT_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_ELEPHANT_150, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.ELEPHANT, "image.goal_elephant", "Feed 250 elephants."),
		new Goal(GoalID.FEED_MONKEY_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_MONKEY_150, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.MONKEY, "image.goal_monkey", "Feed 250 monkeys."),
		new Goal(GoalID.FEED_WARTHOG_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_WARTHOG_150, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.WARTHOG, "image.goal_warthog", "Feed 250 warthogs."),
		new Goal(GoalID.FEED_FLAMINGO_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_FLAMINGO_150, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FLAMINGO, "image.goal_flamingo", "Feed 250 flamingos."),

		new Goal(GoalID.USE_TORNADO_7, EASY, 5000, false, true, 7, 1, GoalID.SAFARI_PLAY_3, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.TORNADO, AnimalType.DEBUG, "image.goal_tornado", "Use the tornado 7 times."),
		new Goal(GoalID.USE_TORNADO_10, MEDIUM, 7500, true, true, 10, 1, GoalID.USE_TORNADO_7, ZoneType.SAFARI, BadgeType.DEBUG, PowerupType.TORNADO, AnimalType.DEBUG, "image.goal_tornado", "Use the tornado 10 times."),

		// Tundra:
		new Goal(GoalID.TUNDRA_PLAY_3, EASY, 3000, false, true, 3, 1, GoalID.DEBUG, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_tundra", "Play the Tundra level 3 times."),
		new Goal(GoalID.TUNDRA_FEED_EACH_5, EASY, 7500, false, false, 5, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_tundra", "Make at least 5 combos with each Tundra animal."),
		new Goal(GoalID.TUNDRA_FEED_EACH_7, MEDIUM, 10000, true, false, 7, 1, GoalID.TUNDRA_FEED_EACH_5, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_tundra", "Make at least 7 combos with each Tundra animal."),

		new Goal(GoalID.TUNDRA_SIDES_3, EASY, 5000, false, false, 3, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_tundra", "Make at least 3 combos from each side of the Tundra."),
		new Goal(GoalID.TUNDRA_SIDES_5, MEDIUM, 7500, true, false, 5, 1, GoalID.TUNDRA_SIDES_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, "image.goal_tundra", "Make at least 5 combos from each side of the Tundra."),

		new Goal(GoalID.FEED_BEAVER_25, EASY, 3000, false, false, 25, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAVER, "image.goal_beaver", "Feed 25 beavers in a single level."),
		new Goal(GoalID.FEED_FOX_25, EASY, 3000, false, false, 25, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FOX, "image.goal_fox", "Feed 25 foxes in a single level."),
		new Goal(GoalID.FEED_BEAR_25, EASY, 3000, false, false, 25, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAR, "image.goal_bear", "Feed 25 bears in a single level."),
		new Goal(GoalID.FEED_SQUIRREL_25, EASY, 3000, false, false, 25, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.SQUIRREL, "image.goal_squirrel", "Feed 25 squirrels in a single level."),
		new Goal(GoalID.FEED_RAM_25, EASY, 3000, false, false, 25, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RAM, "image.goal_ram", "Feed 25 rams in a single level."),

		new Goal(GoalID.FEED_BEAVER_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAVER, "image.goal_beaver", "Feed 50 beavers in a single level."),
		new Goal(GoalID.FEED_FOX_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FOX, "image.goal_fox", "Feed 50 foxes in a single level."),
		new Goal(GoalID.FEED_BEAR_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAR, "image.goal_bear", "Feed 50 bears in a single level."),
		new Goal(GoalID.FEED_SQUIRREL_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.SQUIRREL, "image.goal_squirrel", "Feed 50 squirrels in a single level."),
		new Goal(GoalID.FEED_RAM_50, MEDIUM, 7500, false, false, 50, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RAM, "image.goal_ram", "Feed 50 rams in a single level."),

		new Goal(GoalID.FEED_BEAVER_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_BEAVER_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAVER, "image.goal_beaver", "Feed 75 beavers in a single level."),
		new Goal(GoalID.FEED_FOX_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_FOX_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FOX, "image.goal_fox", "Feed 75 foxes in a single level."),
		new Goal(GoalID.FEED_BEAR_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_BEAR_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAR, "image.goal_bear", "Feed 75 bears in a single level."),
		new Goal(GoalID.FEED_SQUIRREL_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_SQUIRREL_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.SQUIRREL, "image.goal_squirrel", "Feed 75 squirrels in a single level."),
		new Goal(GoalID.FEED_RAM_75, HARD, 10000, true, false, 75, 1, GoalID.FEED_RAM_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RAM, "image.goal_ram", "Feed 75 rams in a single level."),

		new Goal(GoalID.FEED_BEAVER_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_BEAVER_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAVER, "image.goal_beaver", "Feed 150 beavers."),
		new Goal(GoalID.FEED_FOX_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_FOX_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FOX, "image.goal_fox", "Feed 150 foxes."),
		new Goal(GoalID.FEED_BEAR_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_BEAR_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAR, "image.goal_bear", "Feed 150 bears."),
		new Goal(GoalID.FEED_SQUIRREL_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_SQUIRREL_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.SQUIRREL, "image.goal_squirrel", "Feed 150 squirrels."),
		new Goal(GoalID.FEED_RAM_150, EASY, 7500, false, true, 150, 1, GoalID.FEED_RAM_50, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RAM, "image.goal_ram", "Feed 150 rams."),

		new Goal(GoalID.FEED_BEAVER_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_BEAVER_150, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAVER, "image.goal_beaver", "Feed 250 beavers."),
		new Goal(GoalID.FEED_FOX_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_FOX_150, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.FOX, "image.goal_fox", "Feed 250 foxes."),
		new Goal(GoalID.FEED_BEAR_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_BEAR_150, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.BEAR, "image.goal_bear", "Feed 250 bears."),
		new Goal(GoalID.FEED_SQUIRREL_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_SQUIRREL_150, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.SQUIRREL, "image.goal_squirrel", "Feed 250 squirrels."),
		new Goal(GoalID.FEED_RAM_250, MEDIUM, 12500, true, true, 250, 1, GoalID.FEED_RAM_150, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.RAM, "image.goal_ram", "Feed 250 rams."),

		new Goal(GoalID.USE_SNOWBALL_7, EASY, 5000, false, true, 7, 1, GoalID.TUNDRA_PLAY_3, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.SNOWBALL, AnimalType.DEBUG, "image.goal_tornado", "Use the snowball 7 times."),
		new Goal(GoalID.USE_SNOWBALL_10, MEDIUM, 7500, true, true, 10, 1, GoalID.USE_SNOWBALL_7, ZoneType.TUNDRA, BadgeType.DEBUG, PowerupType.SNOWBALL, AnimalType.DEBUG, "image.goal_tornado", "Use the snowball 10 times.")
	};

	/// <summary>
	/// The constructor is empty. Every table and method is static, so an instance carries no state
	/// and callers can use the class without creating one.
	/// </summary>
	public GoalModel() {
	}

	/// <summary>
	/// Returns a fixed literal rather than the sum of GENERIC.Length, SPECIAL.Length and
	/// ZONE.Length. Adding or removing table entries leaves this value unchanged until it is edited
	/// by hand.
	/// </summary>
	public static int NumGoals(){
		return 208;
	}
	
	/// <summary>
	/// Finds a goal by id across all three tables, searching GENERIC, then SPECIAL, then ZONE, and
	/// returns the first entry whose id matches. If the same id appeared in two tables, the earlier
	/// table's entry would win. Each call is a linear scan whose cost grows with the tables' size.
	/// Unlike the per-table getters below, a miss yields a Goal built from GoalID.DEBUG rather than
	/// a parameterless one.
	/// </summary>
	public static Goal GetGoalFromID(GoalID id){
		// Generic
		foreach(Goal g in GENERIC){
			// Ids are compared with ==. No table entry uses GoalID.DEBUG as its own id, so looking
			// up DEBUG passes through all three loops and ends at the fallback below.
			if(g.id == id){
				// Returns at the first match, so SPECIAL and ZONE are not scanned once a GENERIC
				// entry is found.
				return g;
			}
		}
		
		// Special
		foreach(Goal g in SPECIAL){
			// Reached only when no GENERIC entry matched. For example, BOMB_USE_10_FOODS resolves
			// here, while its prerequisite POWERUP_3 resolves in the GENERIC loop on a separate
			// call.
			if(g.id == id){
				return g;
			}
		}
		
		// Zone
		foreach(Goal g in ZONE){
			// ZONE is scanned last, so a zone goal costs a pass over every GENERIC and SPECIAL
			// entry before its own block is reached. FEED_RAM_250, near the end of ZONE, is found
			// only after comparing against nearly every goal in the class.
			if(g.id == id){
				return g;
			}
		}

		// id not found! return a bad goal
		Goal badGoal = new Goal(GoalID.DEBUG);
		// The fallback is a fresh object on every miss, built by passing GoalID.DEBUG to the
		// one-argument constructor, so repeated misses never share an instance.
		return badGoal;
	}

	/* ==================================================================== *
	 * =========================== GENERIC GOALS ========================== *
	 * ==================================================================== */
	public static Goal GetGenericGoal(int index){
		// Direct positional access. The index must lie from 0 to GENERIC.Length - 1, and any other
		// value, negative included, throws IndexOutOfRangeException instead of returning a
		// fallback. Positions follow declaration order, so index 0 is GETTING_STARTED and index 1
		// is MULTI_3. Inserting an entry shifts every later index.
		return GENERIC[index];
	}

	/// <summary>
	/// Searches only GENERIC. An id from SPECIAL or ZONE, such as ROOKIE_3, is treated as not found
	/// here even though GetGoalFromID would return it.
	/// </summary>
	public static Goal GetGenericGoal(GoalID id){
		// A parameterless Goal is built before the scan, on every call whether or not the id is
		// found, so a miss returns that value instead of null. This differs from GetGoalFromID,
		// whose miss value is built from GoalID.DEBUG.
		Goal g = new Goal();
		// Linear scan in declaration order. The first matching entry wins, and break ends the loop
		// there.
		for(int i = 0; i < GENERIC.Length; i++){
			// The match depends only on the id field. Difficulty, badge, zone and every other slot
			// of the entry play no part in it.
			if(GENERIC[i].id == id){
				g = GENERIC[i];
				break;
			}
		}
		// Returns the matched GENERIC entry, or the parameterless Goal created before the loop
		// when no id matched.
		return g;
	}



	/* ==================================================================== *
	 * =========================== SPECIAL GOALS ========================== *
	 * ==================================================================== */
	public static Goal GetSpecialGoal(int index){
		// Same contract as GetGenericGoal(int) but over SPECIAL. Index 0 is ROOKIE_3, and values
		// outside 0 to SPECIAL.Length - 1 throw IndexOutOfRangeException.
		return SPECIAL[index];
	}
	
	/// <summary>
	/// Searches only SPECIAL. A GENERIC id such as POWERUP_3 is not found here, even though many
	/// SPECIAL entries name it as prerequisite, and yields the parameterless Goal.
	/// </summary>
	public static Goal GetSpecialGoal(GoalID id){
		// Kept as the result when no SPECIAL entry matches. It is built up front, so the
		// construction cost is paid on hits as well as misses.
		Goal g = new Goal();
		// Scans in declaration order and stops at the first match through break.
		for(int i = 0; i < SPECIAL.Length; i++){
			if(SPECIAL[i].id == id){
				g = SPECIAL[i];
				break;
			}
		}
		return g;
	}



	/* ==================================================================== *
	 * ============================= ZONE GOALS =========================== *
	 * ==================================================================== */
	public static Goal GetZoneGoal(int index){
		// Zone entries sit in three consecutive 32-entry blocks, so indices 0 to 31 are Backyard,
		// 32 to 63 Safari and 64 to 95 Tundra. For example, index 32 is SAFARI_PLAY_3. Values
		// outside 0 to ZONE.Length - 1 throw IndexOutOfRangeException.
		return ZONE[index];
	}

	/// <summary>
	/// Searches only ZONE and, like the other per-table getters, returns a parameterless Goal on a
	/// miss. A Tundra id is reached only after comparing against all 64 Backyard and Safari
	/// entries.
	/// </summary>
	public static Goal GetZoneGoal(GoalID id){
		Goal g = new Goal();
		// The first match ends the scan through break. For FEED_LION_25, the sixth Safari entry at
		// index 37, the loop makes 38 comparisons (i from 0 to 37).
		for(int i = 0; i < ZONE.Length; i++){
			if(ZONE[i].id == id){
				g = ZONE[i];
				break;
			}
		}
		// Returns the matched zone entry, or the parameterless Goal built before the loop.
		return g;
	}


	/// <summary>
	/// Prints every table in declaration order, GENERIC then SPECIAL then ZONE, by delegating to
	/// the three per-table printers. Output format and destination come entirely from Goal.Print.
	/// </summary>
	public static void PrintAll(){
		PrintGeneric();
		PrintSpecial();
		PrintZone();
	}
	
	/// <summary>
	/// Calls Goal.Print on each GENERIC entry in array order. Nothing is filtered, so entries
	/// passing true in the ignore slot are printed too.
	/// </summary>
	public static void PrintGeneric(){
		foreach(Goal g in GENERIC){
			g.Print();			
		}
	}
	
	/// <summary>
	/// Same as PrintGeneric but over SPECIAL, in declaration order starting with ROOKIE_3.
	/// </summary>
	public static void PrintSpecial(){
		foreach(Goal g in SPECIAL){
			g.Print();			
		}
	}
	
	/// <summary>
	/// Same again over ZONE, so output runs through the Backyard, Safari and Tundra blocks in that
	/// order.
	/// </summary>
	public static void PrintZone(){
		foreach(Goal g in ZONE){
			g.Print();			
		}
	}
}

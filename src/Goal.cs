/*
 * A value type describing one goal: its points, repeat and progress settings, an icon and
 * description, and five link conditions that decide when it may be offered. IsAvailable first runs
 * every private link check against the player state in FTModel.Player and the board's animal
 * choices, then applies the completion rule. ConflictsWithBadge separately excludes certain goals
 * under specific badges. A link set to its DEBUG value means that link imposes no condition.
 */
using System.Text;
using UnityEngine;

public struct Goal {
	public GoalID id;
	public int difficulty;
	public int points;
	
	public bool repeatable;
	public bool progressive;
	public int amount;
	public int times;
	
	public GoalID goalLink; // Activates after Goal completed
	public ZoneType zoneLink; // Activates only in the active Zone
	public BadgeType badgeLink; // Activates only with the active Badge
	public PowerupType powerupLink; // Activates only with the Powerup unlocked
	public AnimalType animalLink; // Is in play
	
	public string icon;
	public string description;
	
	
	/// <summary>
	/// Sets only the id; every link is DEBUG, so each link check passes, points start at
	/// int.MinValue and the text fields read "DEBUG".
	/// </summary>
	public Goal(GoalID _id) : this(
		_id, 0, int.MinValue, false, false, 0, 0, 
		GoalID.DEBUG, ZoneType.DEBUG, BadgeType.DEBUG, PowerupType.DEBUG, AnimalType.DEBUG, 
		"DEBUG", "DEBUG"
	) { }
	
	public Goal(
		GoalID _id, int _difficulty, int _points, bool _repeatable, bool _progressive, int _amount, int _times,
		GoalID _goalLink, ZoneType _zoneLink, BadgeType _badgeLink, PowerupType _powerupLink, AnimalType _animalLink, 
		string _icon, string _description
	) {
		id = _id;
		difficulty = _difficulty;
		points = _points;
		
		repeatable = _repeatable;
		progressive = _progressive;
		amount = _amount;
		times = _times;
		
		goalLink = _goalLink;
		zoneLink = _zoneLink;
		badgeLink = _badgeLink;
		powerupLink = _powerupLink;
		animalLink = _animalLink;
		
		icon = _icon;
		description = _description;
	}
	
	/// <summary>
	/// Overwrites this instance's fields from other; difficulty keeps its current value. Because
	/// Goal is a struct, calling this on a copy leaves the original unchanged.
	/// </summary>
	public void CopyGoal(Goal other) {
		id = other.id;
		points = other.points;
		repeatable = other.repeatable;
		progressive = other.progressive;
		amount = other.amount;
		times = other.times;
		
		goalLink = other.goalLink;
		zoneLink = other.zoneLink;
		badgeLink = other.badgeLink;
		powerupLink = other.powerupLink;
		animalLink = other.animalLink;
		
		icon = other.icon;
		description = other.description;
	}
	
	/// <summary>
	/// All five links must pass before completion is considered. With onlyNew true, a goal
	/// qualifies only if it is not yet completed. With onlyNew false, a repeatable goal qualifies
	/// even when completed, for example a completed repeatable goal is valid, but the same call
	/// with onlyNew true rejects it.
	/// </summary>
	public bool IsAvailable(Board board, bool onlyNew) {
		bool valid = false;
		
		// Check Links
		if (IsValidGoalLink() && IsValidBadgeLink() && IsValidPowerupLink() && IsValidZoneLink() && IsValidAnimalLink(board.animalChoices)) {
			// Check if Completable
			if ((onlyNew && !FTModel.Player.IsGoalCompleted(this.id)) || (!onlyNew && (repeatable || !FTModel.Player.IsGoalCompleted(this.id)))) {
				valid = true;
			}
		}
		
		return valid;
	}
	
	/// <summary>
	/// Only ALCHEMIST, CLOCKER and SHAPER have exclusion lists; any other badge returns false.
	/// BOMB_SAME_FOOD_2 appears under both ALCHEMIST and CLOCKER.
	/// </summary>
	public bool ConflictsWithBadge(BadgeType badge) {
		bool conflicts = false;
		
		switch (badge) {
			case BadgeType.ALCHEMIST:
				if (id == GoalID.MASK_EAT_50 || id == GoalID.MASK_EAT_75 || id == GoalID.MASK_EAT_100 ||
					id == GoalID.MASK_COMBO_1_10 || id == GoalID.MASK_COMBO_1_15 || id == GoalID.MASK_COMBO_1_20 ||
					id == GoalID.SHUFFLE_USE_7 || id == GoalID.BOMB_SAME_FOOD_2 || id == GoalID.BOMB_USE_10_FOODS || id == GoalID.BOMB_USE_15_FOODS ||
					id == GoalID.PAUSE_EAT_15 || id == GoalID.PAUSE_EAT_20 || id == GoalID.PAUSE_EAT_25 || id == GoalID.PAUSE_EXTRA_15 || id == GoalID.PAUSE_EXTRA_25 || id == GoalID.PAUSE_EXTRA_100 ||
					id == GoalID.USE_MOWER_7 || id == GoalID.USE_MOWER_10 || id == GoalID.USE_TORNADO_7 || id == GoalID.USE_TORNADO_10 || id == GoalID.USE_SNOWBALL_7 || id == GoalID.USE_SNOWBALL_10
				) {
					conflicts = true;
				}
				break;
			case BadgeType.CLOCKER:
				if (id == GoalID.BOMB_SAME_FOOD_2) {
					conflicts = true;
				}
				break;
			case BadgeType.SHAPER:
				if (id == GoalID.SHUFFLE_USE_7 || id == GoalID.PAUSE_EAT_15 || id == GoalID.PAUSE_EAT_20 || id == GoalID.PAUSE_EAT_25 || id == GoalID.POTION_USE_20 ||
					id == GoalID.YELLOW_POTION_MORPH || id == GoalID.YELLOW_POTION_USE_7 ||
					id == GoalID.GREEN_POTION_MORPH || id == GoalID.GREEN_POTION_USE_7
				) {
					conflicts = true;
				}
				break;
		}
		
		return conflicts;
	}
	
	// ==========
	// PRIVATES
	// ==========
	
	private bool IsValidGoalLink() {
		// With no goal link the check passes; otherwise the linked goal must already be completed.
		return goalLink == GoalID.DEBUG || FTModel.Player.IsGoalCompleted(goalLink);
	}
	
	private bool IsValidBadgeLink() {
		// Compares against the player's single current badge, so a badge-linked goal drops out
		// when the badge changes.
		return badgeLink == BadgeType.DEBUG || badgeLink == FTModel.Player.badge;
	}
	
	private bool IsValidPowerupLink() {
		return powerupLink == PowerupType.DEBUG || FTModel.Player.IsUnlocked(powerupLink);
	}
	
	private bool IsValidZoneLink() {
		return zoneLink == ZoneType.DEBUG || zoneLink == FTModel.Player.zone;
	}
	
	/// <summary>
	/// Scans the whole array without stopping early. With an empty array only a DEBUG animal link
	/// passes, and a null array throws on Length.
	/// </summary>
	private bool IsValidAnimalLink(AnimalType[] valids) {
		bool found = false;
		
		for (int i=0; i<valids.Length; i++) {
			if (valids[i] == animalLink) {
				found = true;
			}
		}
		
		return (animalLink == AnimalType.DEBUG) || found;
	}
	
	public void Print() {
		Debug.Log(ToString());
	}
	
	/// <summary>
	/// Produces a single log line; difficulty, icon and description are not included.
	/// </summary>
	public override string ToString() {
		StringBuilder builder = new StringBuilder();
		
		builder.Append("ID: ");
		builder.Append(id);
		builder.Append(", Points: ");
		builder.Append(points);
		builder.Append(", Repeats: ");
		builder.Append(repeatable);
		builder.Append(", Progressive: ");
		builder.Append(progressive);
		builder.Append(", Amount: ");
		builder.Append(amount);
		builder.Append(", Times: ");
		builder.Append(times);
		
		builder.Append(", Goal-Link: ");
		builder.Append(goalLink);
		builder.Append(", Zone-Link: ");
		builder.Append(zoneLink);
		builder.Append(", Badge-Link: ");
		builder.Append(badgeLink);
		builder.Append(", Powerup-Link: ");
		builder.Append(powerupLink);
		builder.Append(", Animal-Link: ");
		builder.Append(animalLink);
		
		return builder.ToString();
	}
}

/*
 * Holds one player's progress and the rules that change it: level and XP, lifetime per-type
 * statistics, unlock piece counts for zones, animals, badges and powerups, goal records, tutorial
 * flags, bonus counters, sound settings and score lists. Init resets everything, grants the
 * NEWUSER_TABLE rewards and then picks the shown goals. FinishedLevel folds one finished level
 * into the statistics, turns the score components into XP and levels up through LevelUp, which
 * grants each level's reward through Unlock. Goal state lives in goalsRecord as one Vector4 per
 * GoalID, and RefreshGoals chooses the three current goals from that record together with the
 * unlock counts. Settings changes and FinishedLevel persist the whole object through
 * SavedProgress.
 */
using System;
using System.Text;

public class Avatar
{

    public static bool DISABLE_TUTORIALS = false;
    public static bool UNLOCK_ALL = false;

    /// <summary>
    /// Values stored in the x component of a goalsRecord entry, where 1 marks the goal completed
    /// for IsGoalCompleted; GoalUnseen and GoalSeen also write them into the w component.
    /// </summary>
    public const int NEVER_TOUCHED = 0;
    public const int PREVIOUSLY_COMPLETED = 1;

    /// <summary>
    /// Values for the w component of a goalsRecord entry; IsGoalRecent reports a goal as recent
    /// when w is 1.
    /// </summary>
    public const int OLD = 0;
    public const int NEW = 1;

    /// <summary>
    /// Length of one bonus dot cycle; AddBonusDot wraps the count back to 0 when it reaches this
    /// value.
    /// </summary>
    public const int BONUS_DOTS_MAX = 5;

    public string name;
	public LevelScoreModel	score;
	public int				oldLevel;
	public int				oldXP;
	public AnimalType		animal;
	public int				level;
	public int				currentXP;
	public ZoneType			zone;
	public BadgeType		badge;
	public AnimalType		unlocked_animal;
	public int				m_longest_combo;
	
	/// <summary>
	/// Lifetime counters indexed by casting an enum value to int; FinishedLevel adds to them and
	/// the getTotal methods sum them.
	/// </summary>
	public int[]			animalsFed;
	public int[] 			powerupsUsed;
	public int[] 			badgesUsed;
	public int[] 			zonesPlayed;
	
	/// <summary>
	/// Unlock progress: a zone needs 10 pieces, an animal 2 and a badge 3 to count as unlocked, and
	/// Unlock caps each count at that threshold.
	/// </summary>
	public int[]	 		m_zone_piece_count;
	public int[]	 		m_animal_piece_count;
	public int[]	 		m_badge_piece_count;
	public bool[]	 		m_is_powerup_unlocked;

    public bool             m_sound_enabled;
    public bool             m_music_enabled;

    /// <summary>
    /// Counts bonus games taken; only its value modulo 3 is ever read.
    /// </summary>
    public int              m_bonusgame_counter;
    public int              m_num_bonus_dots;
    /// <summary>
    /// Four played flags, one per tutorial, in the order PrintTutorials names them.
    /// </summary>
    public bool[]			tutorials;
    /// <summary>
    /// Per-goal record: x is the completed flag, y the amount, z the times and w the new flag.
    /// Readers index it with no key check, so every GoalID must be present before a lookup.
    /// </summary>
    public System.Collections.Generic.Dictionary<GoalID, UnityEngine.Vector4> goalsRecord;
    public Goal[]			goalsCurrent;
    /// <summary>
    /// RefreshGoals pairs slot i with the i-th entry of a three-table array, and goalsCurrent takes
    /// its length from this value when an Avatar is constructed.
    /// </summary>
    public static      int CURRENT_GOALS = 3;
    public int        totalGoalsCompleted;
    public int        totalLevelsPlayed;
    public int        highestScore;
    /// <summary>
    /// Six slots each from HighScoreModel.CreateArray; filled entries come before the first null,
    /// which the entry counters rely on.
    /// </summary>
    public HighScoreModel[]	highScores;
    public HighScoreModel[] friendScores;
    public float			m_playtime;
    public string			userId						= "";

    /// <summary>
    /// Sizes every per-type array from the model type counts but leaves goalsRecord empty and
    /// goalsCurrent full of nulls, so Init must run before any goal lookup or RefreshGoals.
    /// </summary>
    public Avatar()
    {
		userId				= "";
		name				= null;
        score               = new LevelScoreModel();	// score data
        m_zone_piece_count      = new int[ZoneModel.NumTypes()];	// zone unlocking piece count
        m_animal_piece_count    = new int[AnimalModel.NumTypes()];	// animal unlocking piece count
        m_badge_piece_count     = new int[BadgeModel.NumTypes()];	// badge unlocking piece count
        m_is_powerup_unlocked   = new bool[PowerupModel.NumTypes()];	// powerup unlocking
        animalsFed          = new int[AnimalModel.NumTypes()];
        powerupsUsed        = new int[PowerupModel.NumTypes()];
        badgesUsed          = new int[BadgeModel.NumTypes()];
        zonesPlayed         = new int[ZoneModel.NumTypes()];
        tutorials           = new bool[4];
        highScores          = new HighScoreModel[6];
        friendScores        = new HighScoreModel[6];
		goalsCurrent		= new Goal[CURRENT_GOALS];
		goalsRecord			= new System.Collections.Generic.Dictionary<GoalID, UnityEngine.Vector4>();
	}

    /// <summary>
    /// Rewards granted in order by Init: ten BACKYARD pieces reach the zone threshold of 10, two
    /// pieces per animal reach 2, three ROOKIE pieces reach 3 and three powerups are switched on.
    /// The MODE row changes nothing, because Unlock ignores that type.
    /// </summary>
    private static object[,] NEWUSER_TABLE = new object[,]
	{
		{RewardType.MODE,	GameMode.SNACK_ATTACK},
        {RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ZONE_PIECE, ZoneType.BACKYARD},
		{RewardType.ANIMAL,	AnimalType.DOG},
		{RewardType.ANIMAL,	AnimalType.DOG},
		{RewardType.ANIMAL,	AnimalType.CAT},
		{RewardType.ANIMAL,	AnimalType.CAT},
		{RewardType.ANIMAL,	AnimalType.RABBIT},
		{RewardType.ANIMAL,	AnimalType.RABBIT},
		{RewardType.ANIMAL,	AnimalType.MOUSE},
		{RewardType.ANIMAL,	AnimalType.MOUSE},
		{RewardType.ANIMAL,	AnimalType.LION},
        {RewardType.ANIMAL,	AnimalType.LION},
        {RewardType.ANIMAL,	AnimalType.ELEPHANT},
        {RewardType.ANIMAL,	AnimalType.ELEPHANT},
        {RewardType.ANIMAL,	AnimalType.MONKEY},
        {RewardType.ANIMAL,	AnimalType.MONKEY},
        {RewardType.ANIMAL,	AnimalType.WARTHOG},
        {RewardType.ANIMAL,	AnimalType.WARTHOG},
		{RewardType.ANIMAL,	AnimalType.BEAVER},
		{RewardType.ANIMAL,	AnimalType.BEAVER},
		{RewardType.ANIMAL,	AnimalType.FOX},
		{RewardType.ANIMAL,	AnimalType.FOX},
		{RewardType.ANIMAL,	AnimalType.BEAR},
		{RewardType.ANIMAL,	AnimalType.BEAR},
        {RewardType.ANIMAL,	AnimalType.SQUIRREL},
		{RewardType.ANIMAL,	AnimalType.SQUIRREL},
        {RewardType.BADGE, BadgeType.ROOKIE},
        {RewardType.BADGE, BadgeType.ROOKIE},
        {RewardType.BADGE, BadgeType.ROOKIE},
        {RewardType.POWERUP, PowerupType.MOWER},
        {RewardType.POWERUP, PowerupType.MASK},
        {RewardType.POWERUP, PowerupType.SHUFFLE}
	};

    /// <summary>
    /// Stores the same reference in every slot and returns the array it was given, so passing null
    /// clears it and passing an object shares that one object across all slots.
    /// </summary>
    public static HighScoreModel[] FillArray(HighScoreModel[] array, HighScoreModel val)
    {
        int len = array.Length;
        for (int i = 0; i < len; ++i)
        {
            array[i] = val;
        }
        return array;
    }

    /// <summary>
    /// Cycles 0, 1, 2 as the counter grows; a counter of 7, for example, gives 1. Peek leaves the
    /// counter alone.
    /// </summary>
    public int PeekNextBonusGameType()
    {
        int j = m_bonusgame_counter % 3;
        return j;
    }

    /// <summary>
    /// Returns what Peek would return, then advances the counter so the next call yields the next
    /// type in the cycle.
    /// </summary>
    public int PopNextBonusGameType()
    {
        int j = PeekNextBonusGameType();

        m_bonusgame_counter++;
        return j;
    }

    public float getTotalTimePlayed()
    {
        return m_playtime;
    }

	/// <summary>
	/// The setter saves only when the value actually changes, so writing the same value again does
	/// not touch the save.
	/// </summary>
	public bool MusicEnabled
	{
		get {
			return m_music_enabled;
		}
		set {
			
			if( m_music_enabled != value ) {
                m_music_enabled = value;
                Save();
			}
		}
	}

	/// <summary>
	/// Follows the same save-on-change rule as MusicEnabled.
	/// </summary>
	public bool SoundEnabled
	{
		get {
			return m_sound_enabled;
		}
		set {
			
			if (m_sound_enabled != value) {
				m_sound_enabled = value;
				Save();
			}
		}
	}
	
	/// <summary>
	/// Raw piece count from 0 to 10; IsUnlocked(ZoneType) compares it with 10.
	/// </summary>
	public int NumPiecesForZone(ZoneType zone)
	{
		return m_zone_piece_count[(int) zone];
	}
	
	/// <summary>
	/// Sums the lifetime feed counts over every animal type; the two methods below do the same for
	/// zones and powerups.
	/// </summary>
	public int getTotalAnimalsFed()
	{
		int				num = 0;
		
		foreach(int i in animalsFed) { num += i; }
		
		return num;
	}
	
	public int getTotalPlayCount()
	{
		int				num = 0;
		
		foreach(int i in zonesPlayed) { num += i; }
		
		return num;
	}
	
	public int getTotalPowerupsUsed()
	{
		int				num = 0;
		
		foreach(int i in powerupsUsed) { num += i; }
		
		return num;
	}
	
	/// <summary>
	/// True once the current score model records at least one level score; InitScores replaces
	/// score and so resets this.
	/// </summary>
	public bool JustPlayedALevel
	{
		get {
			return score.m_level_score_times > 0;
		}
	}
	
	/// <summary>
	/// Makes this a new player: level 1 with sound and music on, nothing played, the
	/// NEWUSER_TABLE rewards with the rookie badge on, an untouched record for every goal and the first
	/// three goals open to it.
	/// </summary>
	public Avatar Init()
	{
		name				= "Player";
		level				= 1;
		oldLevel			= 1;
		currentXP			= 0;
		oldXP				= 0;
		animal				= AnimalType.DOG;
		unlocked_animal		= AnimalType.DEBUG;
		zone				= ZoneType.BACKYARD;
		badge				= BadgeType.ROOKIE;
		m_longest_combo		= 0;
		m_sound_enabled		= true;
		m_music_enabled		= true;
		m_bonusgame_counter	= 0;
		m_num_bonus_dots	= 0;
		totalGoalsCompleted	= 0;
		totalLevelsPlayed	= 0;
		highestScore		= 0;
		m_playtime			= 0;
		// Fresh arrays drop any counts from an earlier player, because Unlock below adds to them
		// rather than setting them.
		m_zone_piece_count      = new int[ZoneModel.NumTypes()];
		m_animal_piece_count    = new int[AnimalModel.NumTypes()];
		m_badge_piece_count     = new int[BadgeModel.NumTypes()];
		m_is_powerup_unlocked   = new bool[PowerupModel.NumTypes()];
		animalsFed          = new int[AnimalModel.NumTypes()];
		powerupsUsed        = new int[PowerupModel.NumTypes()];
		badgesUsed          = new int[BadgeModel.NumTypes()];
		zonesPlayed         = new int[ZoneModel.NumTypes()];
		tutorials           = new bool[4];
		InitScores();

		// Every GoalID from 0 to NumGoals minus 1 gets a record before anything reads goalsRecord,
		// since a missing key makes the indexer throw KeyNotFoundException.
		goalsRecord.Clear();
		for (int i = 0; i < GoalModel.NumGoals(); i++) {
			goalsRecord[(GoalID)i] = new UnityEngine.Vector4(NEVER_TOUCHED, 0, 0, OLD);
		}
		// Placeholder goals give RefreshGoals a non-null goal to test in each slot; a DEBUG goal
		// is never open, so every slot gets refilled.
		for (int i = 0; i < CURRENT_GOALS; i++) {
			goalsCurrent[i] = new Goal(GoalID.DEBUG);
		}

		// Rewards go in before RefreshGoals, because whether a goal is open depends on the unlock
		// counts they set.
		for (int i = 0; i < NEWUSER_TABLE.GetLength(0); i++) {
			Unlock((RewardType)NEWUSER_TABLE[i, 0], NEWUSER_TABLE[i, 1]);
		}
		RefreshGoals();

		return this;
	}

	/// <summary>
	/// Replaces each current goal that is met or that the player's zone and badge no longer allow
	/// with the first open goal of its table: GENERIC, SPECIAL, ZONE. A goal is open when it is not
	/// completed, its prerequisite is, its zone and badge are the player's and its links are
	/// unlocked. A slot with no open goal holds a DEBUG goal.
	/// </summary>
	public void RefreshGoals()
	{
		// Slot 0 draws from GENERIC, slot 1 from SPECIAL and slot 2 from ZONE, so the three slots
		// never compete for the same table.
		Goal[][] tables = { GoalModel.GENERIC, GoalModel.SPECIAL, GoalModel.ZONE };
		for (int i = 0; i < CURRENT_GOALS; i++) {
			if (IsGoalOpen(goalsCurrent[i])) {
				continue;
			}
			// The DEBUG goal goes in first so that a table with no open goal leaves the slot
			// holding DEBUG instead of the goal just rejected.
			goalsCurrent[i] = new Goal(GoalID.DEBUG);
			foreach (Goal goal in tables[i]) {
				if (IsGoalOpen(goal)) {
					goalsCurrent[i] = goal;
					break;
				}
			}
		}
	}

	/// <summary>
	/// DEBUG in a link field means no requirement. IsUnlocked(goal) is an any-of test, so there one
	/// unlocked link is enough, while the zone and badge links must also equal the player's current
	/// zone and badge.
	/// </summary>
	private bool IsGoalOpen(Goal goal)
	{
		return goal.id != GoalID.DEBUG && !IsGoalCompleted(goal.id) &&
			(goal.goalLink == GoalID.DEBUG || IsGoalCompleted(goal.goalLink)) &&
			(goal.zoneLink == ZoneType.DEBUG || goal.zoneLink == zone) &&
			(goal.badgeLink == BadgeType.DEBUG || goal.badgeLink == badge) &&
			IsUnlocked(goal);
	}

	/// <summary>
	/// Replaces the score model and both six-slot score lists with empty ones.
	/// </summary>
	public void InitScores() {
		score				= new LevelScoreModel();
		highScores			= HighScoreModel.CreateArray();
		friendScores		= HighScoreModel.CreateArray();
	}
	
	public void InitGoals() {
	}
	
	// update finished level status and total score
	public void FinishedLevel(int _score, int longestCombo, int[] _animalsFed, int[] _powerupsUsed, float playtime)
	{
		int				i;
		int				total_to_level_up;
		
		// Per-level counters: one more level played, counted under the badge and zone it was
		// played with.
		totalLevelsPlayed++;
		
		// update all our stats
		badgesUsed[(int) badge]++;
		zonesPlayed[(int) zone]++;
		
		if(longestCombo > m_longest_combo) {
			m_longest_combo = longestCombo;
		}
		
		// The animal fed most this level becomes the player's animal, and only a strictly larger
		// count replaces max, so ties keep the lower index: feeds of {3, 5, 5} pick index 1. If
		// nothing was fed, animal stays as it was. Both argument arrays must be at least as long
		// as the stored ones.
		int max = 0;
		for(i = 0; i < animalsFed.Length; i++) {
			if(_animalsFed[i] > max) {
				animal = (AnimalType) i;
				max = _animalsFed[i];
			}
			animalsFed[i] += _animalsFed[i];
		}
		
		for(i = 0; i < powerupsUsed.Length; i++) {
			powerupsUsed[i] += _powerupsUsed[i];
		}
		
		// UpdateScores runs first, so the score components summed below already include this
		// level.
		score.UpdateScores(_score);
		if (_score > highestScore)
		{
			highestScore = _score;
		}
		// XP earned is the sum of the six score components of FTModel.Player's score model, not of
		// this object's own score field.
		total_to_level_up		= FTModel.Player.score.m_level_score + 
			FTModel.Player.score.m_global_score + 
			FTModel.Player.score.m_high_score + 
			FTModel.Player.score.m_friend_score + 
			FTModel.Player.score.m_goals_score+
			FTModel.Player.score.m_bonus_score;
		
		// Keeps the level and XP from before this level's XP is applied.
		oldXP			= currentXP;
		oldLevel		= level;
		
		// Spends the earned XP one level at a time. Suppose the next level needs 100 XP: with
		// currentXP 80 and 50 earned, 20 fills the level and currentXP restarts at 0. Any XP
		// reward from LevelUp joins the 30 left, and the next pass adds the rest to currentXP if
		// it falls short of the following level. Reaching level 50 throws away whatever is left.
		while(total_to_level_up > 0) {
			// we're going to overflow!
			if(!IsMaxLevel() && (currentXP + total_to_level_up) >= UnlockModel.GetXPRequiredForLevel(level+1)) {
				// how many points away from this level were we?
				total_to_level_up -= (UnlockModel.GetXPRequiredForLevel(level+1) - currentXP);
				
				// start off with nothing
				currentXP = 0;
				
				// level up!
				total_to_level_up += LevelUp();
				if(IsMaxLevel()) {
					total_to_level_up = 0; 
				}
			}
			else {
				currentXP += total_to_level_up;
				total_to_level_up = 0;
			}
		}

        // increment playtime
        m_playtime += playtime;

		// Every finished level is saved at once.
		Save();
	}

	/// <summary>
	/// Raises every count to its unlock threshold and switches on every powerup. It does not save,
	/// and it skips the side rules in Unlock, such as ending the tutorials.
	/// </summary>
	public void UnlockAll()
	{
		int	i = 0;
		int	j = 0;
		
		i = 0; j = m_is_powerup_unlocked.Length;
		for (; i < j; i++) {
			m_is_powerup_unlocked[i] = true;
		}
		
		i = 0; j = m_badge_piece_count.Length;
		for (; i < j; i++) {
			m_badge_piece_count[i] = 3;
		}
		
		i = 0; j = m_animal_piece_count.Length;
		for (; i < j; i++) {
			m_animal_piece_count[i] = 2;
		}
		
		i = 0; j = m_zone_piece_count.Length;
		for (; i < j; i++) {
			m_zone_piece_count[i] = 10;
		}
	}
	
	/// <summary>
	/// Levels stop at 50, where nothing changes and 0 is returned. Below that, the new level's
	/// reward is granted and its XP value, or 0 for any other reward, goes back to FinishedLevel to
	/// spend.
	/// </summary>
	public int LevelUp()
	{
		// are we leveling up?
		int				reward;
		
		reward			= 0;
		
		// sanity checks
		if(level < 50) {
			++level;
			reward = Unlock(level);
		}

		return reward;
	}

    public bool IsMaxLevel()
	{
		return IsMaxLevel(level);
	}

    /// <summary>
    /// Any level of 50 or more counts as the maximum; LevelUp uses the same cap.
    /// </summary>
    public bool IsMaxLevel(int level)
    {
        return level >= 50;
    }


    /// <summary>
    /// Marks every tutorial as played, empties the bonus dots and completes GETTING_STARTED, which
    /// also adds one to totalGoalsCompleted.
    /// </summary>
    public void ClearTutorials()
    {
        tutorials = Util.FillArray(tutorials, true);

        // reset bonus counter
        m_num_bonus_dots = 0;

        // reset goal 
        FinishGoal(GoalID.GETTING_STARTED);
    }
	
	/// <summary>
	/// Looks up the reward type and value that UnlockModel gives for this level and grants it.
	/// </summary>
	public int Unlock(int level)
	{
		RewardType				type = UnlockModel.GetRewardTypeForLevel(level);
		object					reward = UnlockModel.GetRewardForLevel(level);
		
		return Unlock(type, reward);
	}
	
	//returns integer value of a XP reward
	//if it's a different reward, will return 0
	public int Unlock(RewardType type, object reward)
	{
		int				returnReward		= 0;
		int				i;
		
		// reward is unboxed according to type: an enum value for the unlock types and an int for
		// XP. An object of another type throws InvalidCastException.
		switch(type) {
			case RewardType.POWERUP:
				m_is_powerup_unlocked[(int) reward] = true;
				break;
				
			case RewardType.BADGE:
            {
                // Any badge other than ROOKIE ends the tutorial phase: a GETTING_STARTED goal in
                // slot 0 is recorded with its target amount and times and completed, and all
                // tutorial flags are set.
                if ((BadgeType)reward != BadgeType.ROOKIE)
                {
                    if (goalsCurrent[0].id == GoalID.GETTING_STARTED)
                    {
                        SetGoal(goalsCurrent[0].id, goalsCurrent[0].amount, goalsCurrent[0].times);
                        FinishGoal(goalsCurrent[0].id);
                    }

                    // unlocking a new badge means they're done learning the game
                    for (i = 0; i < tutorials.Length; ++i)
                    {
                        tutorials[i] = true;
                    }
                }
                
				// The count caps at 3, so extra pieces of a badge that is already unlocked change
				// nothing.
				m_badge_piece_count[(int) reward]++;
				if (m_badge_piece_count[(int) reward] > 3) {
					m_badge_piece_count[(int) reward] = 3;
				}
				
				// specific unlock rules for badges!
				if((BadgeType) reward == BadgeType.ALCHEMIST) {
					m_is_powerup_unlocked[(int) PowerupType.ALCHEMY] = true;
				}
            }
				break;
				
			case RewardType.ZONE_PIECE:
				// The powerup rules fire only on the piece that brings the count to exactly 10.
				// Later pieces only clamp the count back to 10 and do not fire them again.
				m_zone_piece_count[(int) reward]++;
				if (m_zone_piece_count[(int) reward] == 10) {
					// some zones have special unlock rules and certain powerups
					switch((ZoneType) reward) {
						case ZoneType.SAFARI:
							m_is_powerup_unlocked[(int) PowerupType.MOWER]	= true;
							break;
						
						case ZoneType.TUNDRA:
							m_is_powerup_unlocked[(int) PowerupType.MASK]	= true;
							break;
					}
				} else if (m_zone_piece_count[(int) reward] > 10) {
					m_zone_piece_count[(int) reward] = 10;
				}
				break;
				
			case RewardType.ANIMAL:
				// The count caps at 2, the animal unlock threshold.
				m_animal_piece_count[(int) reward]++;
				if (m_animal_piece_count[(int) reward] > 2) {
					m_animal_piece_count[(int) reward] = 2;
				}
				break;
			
			case RewardType.MODE:
		        break;
				
			// XP is the one reward with a non-zero result: it is credited to the score's bonus
			// component and also returned.
			case RewardType.XP:
				returnReward = (int)reward;
                score.AddBonusScore(returnReward);
				break;
		}
		
		return returnReward;
	}

    // unlock checks
    public bool IsUnlocked(ZoneType zone)
    {
        // DEBUG means no link and is never unlocked, and the early return keeps it from being used
        // as an array index.
        if (zone == ZoneType.DEBUG)
        {
            return false;
        }

        return m_zone_piece_count[(int)zone] >= 10;
    }

    public bool IsUnlocked(AnimalType animal)
    {
        if (animal == AnimalType.DEBUG)
        {
            return false;
        }

        return m_animal_piece_count[(int)animal] >= 2;
    }

    public bool IsUnlocked(BadgeType badge)
    {
        if (badge == BadgeType.DEBUG)
        {
            return false;
        }

        return m_badge_piece_count[(int)badge] >= 3;
    }

    public bool IsUnlocked(PowerupType powerup)
    {
        if (powerup == PowerupType.DEBUG)
        {
            return false;
        }

        return m_is_powerup_unlocked[(int)powerup];
    }

    public bool IsUnlocked(Goal goal)
    {
        // A goal with no links is always unlocked. Otherwise any single unlocked link is enough: a
        // goal linked to an unlocked zone and a locked badge passes.
        bool	achieved = false;

        if ((goal.zoneLink == ZoneType.DEBUG) &&
            (goal.badgeLink == BadgeType.DEBUG) &&
            (goal.powerupLink == PowerupType.DEBUG) &&
            (goal.animalLink == AnimalType.DEBUG)) {
            achieved = true;
        }
        else if (IsUnlocked(goal.zoneLink)		|| 
            IsUnlocked(goal.badgeLink)		||
            IsUnlocked(goal.powerupLink)	||
            IsUnlocked(goal.animalLink))
        {

            achieved = true;
        }

        return achieved;
    }

    public int GetGoalAmount(GoalID goal)
    {
        // Int32.MinValue stands for the DEBUG goal, which has no record; other ids read y from
        // goalsRecord.
        int amount = Int32.MinValue;

        if (goal != GoalID.DEBUG)
        {
            amount = (int)goalsRecord[goal].y;
        }

        return amount;
    }

    public int GetGoalTimes(GoalID goal)
    {
        // Same as GetGoalAmount but reads the times count from z.
        int times = Int32.MinValue;

        if (goal != GoalID.DEBUG)
        {
            times = (int)goalsRecord[goal].z;
        }

        return times;
    }

    public float GetGoalRatio(Goal goal, float amount, float times)
    {
        // Progress as a fraction of the target. Goals needing more than one time measure times,
        // and so do the listed COMBO_1 goals; the rest measure amount. An amount of 250 toward a
        // target of 500 gives 0.5. The result is not clamped, so overshooting gives more than 1,
        // and a zero target gives float infinity or NaN.
        float	ratio	= 0;

        if (goal.id != GoalID.DEBUG)
        {
            if (goal.times > 1)
            {
                ratio = times / goal.times;
            }
            else
            {
                switch (goal.id)
                {
                    case GoalID.COMBO_1_15:
                    case GoalID.COMBO_1_20:
                    case GoalID.COMBO_1_25:
                    case GoalID.COMBO_1_30:
                    case GoalID.COMBO_1_35:
                        ratio = times / goal.times;
                        break;
                    default:
                        ratio = amount / goal.amount;
                        break;
                }
            }
        }

        return ratio;
    }
    
    public float GetGoalRatio(Goal goal)
    {
        // Reads progress from FTModel.Player's goal record, whichever Avatar it is called on.
        return GetGoalRatio(goal,
            (float)FTModel.Player.GetGoalAmount(goal.id),
            (float)FTModel.Player.GetGoalTimes(goal.id));
    }
    
    public bool IsGoalRecent(GoalID goal)
    {
        // True when the record's w flag is exactly 1.
        bool recent = false;

        if (goal != GoalID.DEBUG)
        {
            recent = goalsRecord[goal].w == 1;
        }

        return recent;
    }

    public bool IsGoalCompleted(GoalID goal)
    {
        // True when the record's x flag is exactly 1; DEBUG is never completed.
        bool previous = false;

        if (goal != GoalID.DEBUG)
        {
            previous = goalsRecord[goal].x == 1;
        }

        return previous;
    }

    public bool IsGoalAchieved(Goal goal)
    {
        return IsGoalAchieved(goal, GetGoalAmount(goal.id), GetGoalTimes(goal.id));
    }

    public bool IsGoalAchieved(Goal goal, int amount, int times)
    {
        // The listed COMBO goals count only times; every other goal needs both amount and times to
        // reach their targets. DEBUG is never achieved, so the MinValue values the getters return
        // for it are never compared.
        bool achieved = false;

        if (goal.id != GoalID.DEBUG)
        {

            switch (goal.id)
            {
                case GoalID.COMBO_1_15:
                case GoalID.COMBO_1_20:
                case GoalID.COMBO_1_25:
                case GoalID.COMBO_1_30:
                case GoalID.COMBO_1_35:
                case GoalID.COMBO_5_10:
                case GoalID.COMBO_5_15:
                case GoalID.COMBO_3_20:
                case GoalID.COMBO_3_25:
                case GoalID.COMBO_3_30:
                    achieved = times >= goal.times;
                    break;
                default:
                    achieved = amount >= goal.amount &&
                        times >= goal.times;
                    break;
            }
        }

        return achieved;
    }

	//this goal will not have happened yet
	public void GoalUnseen(GoalID goal)
	{
		// Sets w to 1, the value IsGoalRecent reports as recent, and keeps x, y and z.
		if (goal != GoalID.DEBUG) {
            goalsRecord[goal] = new UnityEngine.Vector4(goalsRecord[goal].x, goalsRecord[goal].y, goalsRecord[goal].z, PREVIOUSLY_COMPLETED);
		}
	}

    //have looked at and seen this badge
    public void GoalSeen(GoalID goal)
    {
        // Sets w back to 0, so IsGoalRecent reports false.
        if (goal != GoalID.DEBUG) {
            goalsRecord[goal] = new UnityEngine.Vector4(goalsRecord[goal].x, goalsRecord[goal].y, goalsRecord[goal].z, NEVER_TOUCHED);
        }
    }

    public void IncrementGoal(GoalID goal, int amount)
    {
        IncrementGoal(goal, amount, 1);
    }
    public void IncrementGoal(GoalID goal, int amount, int times)
    {
        // Adds to amount and times in place; the two-argument form counts one time per call.
        if (goal != GoalID.DEBUG)
        {
			goalsRecord[goal] = new UnityEngine.Vector4(goalsRecord[goal].x, goalsRecord[goal].y + amount, goalsRecord[goal].z + times, goalsRecord[goal].w);
		}
    }

    public void SetGoal(GoalID goal, int amount)
    {
        SetGoal(goal, amount, 1);
    }
    public void SetGoal(GoalID goal, int amount, int times)
    {
        // Overwrites amount and times but keeps the completed and new flags.
        if (goal != GoalID.DEBUG)
        {
            goalsRecord[goal] = new UnityEngine.Vector4(goalsRecord[goal].x, amount, times, goalsRecord[goal].w);
        }
    }

    // reset goal progress towards getting a new badge
    public void ResetGoal(GoalID goal)
    {
        // Zeroes progress and sets the new flag, but leaves the completed flag as it is.
        if (goal != GoalID.DEBUG)
        {
            goalsRecord[goal] = new UnityEngine.Vector4(goalsRecord[goal].x, 0, 0, NEW);
        }
    }

    // accomplished a badge!
    public void FinishGoal(GoalID goal)
    {
        // Each call adds one to totalGoalsCompleted, even for a goal already marked completed.
        if (goal != GoalID.DEBUG) {
            ++totalGoalsCompleted;
            goalsRecord[goal] = new UnityEngine.Vector4(PREVIOUSLY_COMPLETED, goalsRecord[goal].y, goalsRecord[goal].z, goalsRecord[goal].w);
        }
    }

	public bool PlayedTutorial(int _index)
	{
		// The id minus 100003 gives a slot from 0 to 3. Unlike FlagTutorial this has no range
		// check, so an id outside the four slots throws IndexOutOfRangeException.
		int			index		= _index - 100003;
		
		return tutorials[index];
	}
	
	public void FlagTutorial(int _index)
	{
		int			index		= _index - 100003;
		// Ids outside the four slots are logged and ignored.
		if(index < 0 || index >= tutorials.Length) {
			UnityEngine.Debug.Log("TUTORIAL FLAG OUTSIDE OF BOUNDS! " + index + ", original " + _index);
		}
		else {
			tutorials[index] = true;
		}
	}


    public int NumBonusDots()
    {
        return m_num_bonus_dots;
    }

    // return the index of the bonus dot we just earned
    public int AddBonusDot()
    {
        // Returns the slot before counting it, then wraps at BONUS_DOTS_MAX: with 4 dots this
        // returns 4 and resets the count to 0.
        int index = m_num_bonus_dots;

        m_num_bonus_dots = (m_num_bonus_dots + 1) % BONUS_DOTS_MAX;

        return index;
    }

    public void CleanBonusDots()
    {
        // Only a count of 4, one short of the cycle, resets to 0; smaller counts are kept.
        if (m_num_bonus_dots == (BONUS_DOTS_MAX - 1))
        {
            m_num_bonus_dots = 0;
        }
    }

    // High score quick accessors:
    public int GetHighScoreEntries()
    {
        // Counts filled entries up to the first null: {a, b, null, c} gives 2.
        int count = 0;
        int len = highScores.Length;

        for (int i = 0; i < len; ++i)
        {
            if (highScores[i] != null)
            {
                count++;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    public int GetFriendScoreEntries()
    {
        int count = 0;
        int len = friendScores.Length;

        // Returns 0 unless friends are playing, then counts entries up to the first null, the same
        // way as GetHighScoreEntries.
        if (HasFriendsPlaying())
        {
            for (int i = 0; i < len; ++i)
            {
                if (friendScores[i] != null)
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
        }

        return count;
    }

    public bool HasFriendsPlaying()
    {
        // FTModel answers false for any Avatar other than its current player.
        return FTModel.HasFriendsPlaying(this);
    }


    /////////////////////////////////////////////////////
    // DEBUG ONLY STUFF
    public void Print()
    {
        // Logs the summary line, then each counter under a name made by casting its index back to
        // the enum.
        UnityEngine.Debug.Log(this.ToString());

        UnityEngine.Debug.Log("Zone Stats ");
        for (int i = 0; i < zonesPlayed.Length; ++i)
        {
            UnityEngine.Debug.Log((ZoneType)i + ": " + zonesPlayed[i]);
        }

        UnityEngine.Debug.Log("Animal Stats ");
        for (int i = 0; i < animalsFed.Length; ++i)
        {
            UnityEngine.Debug.Log((AnimalType)i + ": " + animalsFed[i]);
        }

        UnityEngine.Debug.Log("Powerup Stats ");
        for (int i = 0; i < powerupsUsed.Length; ++i)
        {
            UnityEngine.Debug.Log((PowerupType)i + ": " + powerupsUsed[i]);
        }
        UnityEngine.Debug.Log("Badge Stats ");
        for (int i = 0; i < badgesUsed.Length; ++i)
        {
            UnityEngine.Debug.Log((BadgeType)i + ": " + badgesUsed[i]);
        }
    }

    public void PrintHighScores()
    {
        UnityEngine.Debug.Log("Printing High Scores");
        int len = highScores.Length;
        for (int i = 0; i < len; ++i)
        {
            if (highScores[i] != null)
            {
                highScores[i].Print();
            }
        }
    }

    public void PrintFriendScores()
    {
        UnityEngine.Debug.Log("Printing Friend Scores");
        int len = friendScores.Length;
        for (int i = 0; i < len; ++i)
        {
            if (friendScores[i] != null)
            {
                friendScores[i].Print();
            }
        }
    }

    public void PrintTutorials()
    {
        UnityEngine.Debug.Log("1). Tutorial Eating: " + tutorials[0]);
        UnityEngine.Debug.Log("2). Tutorial Combos: " + tutorials[1]);
        UnityEngine.Debug.Log("3). Tutorial Powerups: " + tutorials[2]);
        UnityEngine.Debug.Log("4). Tutorial Multiples: " + tutorials[3]);
    }

    public void PrintBonuses()
    {
        UnityEngine.Debug.Log("Num bonus dots: " + m_num_bonus_dots);
    }

    public void PrintUnlocks()
    {
        // Each section shows unlocked status against the same thresholds IsUnlocked uses: 3 for
        // badges, 2 for animals and 10 for zones.
        UnityEngine.Debug.Log("Printing UnlockModel");
        int i, j;
        StringBuilder sb = new StringBuilder();
        sb.Append("------------------------------------------------------------------------------\n");
        sb.Append("Unlocks\n");
        sb.Append("------------------------------------------------------------------------------\n");

        for (i = 0, j = m_is_powerup_unlocked.Length; i < j; ++i)
        {
            sb.Append(((PowerupType)i).ToString());
            sb.Append(" = ");
            sb.Append(m_is_powerup_unlocked[(int)i]);
            sb.Append("\n");
        }

        sb.Append("\n");

        for (i = 0, j = m_badge_piece_count.Length; i < j; ++i)
        {
            sb.Append(((BadgeType)i).ToString());
            sb.Append(" = ");
            sb.Append(m_badge_piece_count[i] >= 3);
            sb.Append(" ");
            sb.Append(m_badge_piece_count[i]);
            sb.Append("/");
            sb.Append(3);
            sb.Append("\n");
        }

        sb.Append("\n");

        for (i = 0, j = m_animal_piece_count.Length; i < j; ++i)
        {
            sb.Append(((AnimalType)i).ToString());
            sb.Append(" = ");
            sb.Append(m_animal_piece_count[i] >= 2);
            sb.Append(" ");
            sb.Append(m_animal_piece_count[i]);
            sb.Append("/");
            sb.Append(2);
            sb.Append("\n");
        }

        sb.Append("\n");

        for (i = 0, j = m_zone_piece_count.Length; i < j; ++i)
        {
            sb.Append(((ZoneType)i).ToString());
            sb.Append(" = ");
            sb.Append(m_zone_piece_count[i] >= 10);
            sb.Append(" ");
            sb.Append(m_zone_piece_count[i]);
            sb.Append("/");
            sb.Append(10);
            sb.Append("\n");
        }

        sb.Append("------------------------------------------------------------------------------");
        UnityEngine.Debug.Log(sb.ToString());
    }

    public void PrintGoals()
    {
        // Copies the keys into an array first and then logs one line per goal record.
        GoalID[] keys = new GoalID[goalsRecord.Keys.Count];
        goalsRecord.Keys.CopyTo(keys, 0);

        foreach (GoalID key in keys)
        {
            PrintGoal(key);
        }
    }

    public void PrintGoal(GoalID type)
    {
        UnityEngine.Debug.Log(GoalToString(type));
    }

    public string GoalToString(GoalID type)
    {
        // x and w show TRUE only when exactly 1. An id with no record throws KeyNotFoundException.
        string value;
        string amount;
        string times;
        string unseen;

        value = type.ToString() + " previously completed: " +
            ((goalsRecord[type].x != 1) ? "FALSE" : "TRUE");

        amount = ", amount: " +
            (goalsRecord[type].y).ToString();
        times = ", times: " +
            (goalsRecord[type].z).ToString();
        unseen = ", new: " +
            ((goalsRecord[type].w != 1) ? "FALSE" : "TRUE");

        value += amount;
        value += times;
        value += unseen;

        return value;
    }
    /////////////////////////////////////////////////////

    public override string ToString()
    {
        // XP is shown against the requirement for the next level, fetched from UnlockModel.
        StringBuilder sb = new StringBuilder();

        sb.Append(this.GetType().ToString());
        sb.Append(' ');
        sb.Append(name);
        sb.Append(", Level: ");
        sb.Append(level);
        sb.Append(", XP: ");
        sb.Append(currentXP);
        sb.Append('/');
        sb.Append(UnlockModel.GetXPRequiredForLevel(level + 1));
        sb.Append(", Badge: ");
        sb.Append(badge);
        sb.Append(", Highest Score: ");
        sb.Append(highestScore);
        sb.Append(", Longest Combo: ");
        sb.Append(m_longest_combo);
        sb.Append(", Total Levels: ");
        sb.Append(totalLevelsPlayed);
        return sb.ToString();
    }

    public bool DoesSaveExist()
    {
        // Persistence is handed to SavedProgress; Restore loads into this existing object instead
        // of creating a new one.
        return SavedProgress.Exists();
    }

    public static void DeleteSave()
    {
        SavedProgress.Delete();
    }

    public void Save()
    {
        SavedProgress.Save(this);
    }

    public void Restore()
    {
        SavedProgress.Load(this);
    }
}

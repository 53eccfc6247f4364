using UnityEngine;

/// <summary>
/// Serialized enums are stored by numeric value, so inserting entries mid-list changes what saved
/// scenes and prefabs refer to.
/// </summary>
[System.Serializable]
public enum MessageType
{
	MESSAGE_TYPE_NONE,
	MESSAGE_TYPE_BUBBLE,
}

[System.Serializable]
public enum RACER_ABILITIES
{
	UNITS_PER_HOLE,
	UNITS_PER_RUN,
	UNITS_PER_TROT,
	UNITS_PER_WALK,
	UNITS_CHANCE_PERCENT,
	EXTRA_COIN_PERCENT,
	EXTRA_ENERGY_PERCENT,
	EXTRA_XP_PERCENT,
	
	/// <summary>
	/// Stays last so its value equals the number of abilities before it, 8 here; new abilities go
	/// above it or anything sized by it misses them.
	/// </summary>
	NUM_ABILITIES,		// count of how many entries in enum
}

[System.Serializable]
public enum STABLE_CONTEXT_BUTTONS
{
    FEED_BUTTON = 0,
    TRAIN_BUTTON,
    BUY_TRADE_BUTTON,
    RENAME_BUTTON,

    /// <summary>
    /// Explicit 0 start makes the buttons usable as array indices, giving a count of 4 here.
    /// </summary>
    NUM_STABLE_CONTEXT_BUTTONS  // number of buttons
}
[System.Serializable]
public enum MoveTypes
{
	MOVE_NONE,
	MOVE_WALK,
	MOVE_TROT,
	MOVE_RUN,
	
	/// <summary>
	/// MOVE_NONE is counted too, so this is 4 while only three real move types exist.
	/// </summary>
	NUM_MOVE_TYPES,		// count of how many move types in enum
}

[System.Serializable]
public enum RACER_TYPE
{
	/// <summary>
	/// TYPE_NONE takes 0, leaving the three arena racers at 1 to 3 ahead of the stable horses.
	/// </summary>
	TYPE_NONE,

	SPRINTER,			// 1st arena racetrack
	TROTTER,			// 2nd arena racetrack
	POWER_WALKER,		// 3rd arena racetrack
	
	// ordinary stable horses
	CRAZY,
	CHARISMATIC,
	ENERGETIC,
	JACK_ALL_TRADES,
	INTELLIGENT,
}

// the prefab object indices of the objects in the returning objects list
[System.Serializable]
public enum ReturingObjectIndex
{
    /// <summary>
    /// Values index the returning objects prefab list, so reordering or renumbering here picks a
    /// different prefab for each pickup.
    /// </summary>
    RED0 = 0,               // coin 0
    RED1 = 1,               // coin 1
    ORANGE0 = 2,            // trophy 
    ORANGE1 = 3,            // chest 0
    YELLOW0 = 4,            // XP 0
    YELLOW1 = 5,            // XP 1
    GREEN0 = 6,             // energy

    /// <summary>
    /// Equals the number of prefab indices, 7, because the entries run 0 to 6 with no gaps; a new
    /// pickup needs the next index and must go above this.
    /// </summary>
    MAX_IND
}

[System.Serializable]
public enum TUTORIAL_LEAGUE_RESULT
{
    NOT_HANDLED = 0,        // state in LeagueRunner was needed, but wasn't there
    HANDLED = 1,            // state was handled okay
    DONT_SHOW_DONE_BUTTON = 2, // don't show done button after NuvieCircleAnim would show it
}

[System.Serializable]
public enum TUTORIAL_RACE_RESULT
{
    NOT_HANDLED = 0,             // state in LeagueRunner was needed, but wasn't there
    HANDLED = 1,                 // state was handled okay
    SEND_TO_LEAGUE_UI = 2,       // show items in LeagueUI(show explain Nuvie or results?)
    SEND_TO_STABLE = 3,          // show ADs for stable screen
    DONT_SHOW_DONE_BUTTON = 4,   // don't show done button after NuvieCircleAnim would show it
}

[System.Serializable]
public enum TUTORIAL_SHOP_UI
{
    NOT_HANDLED = 0,            // state in LeagueRunner was needed, but wasn't there
    HANDLED = 1,                // state was handled okay
    DONT_SHOW_DONE_BUTTON = 2,  // don't show done button after NuvieCircleAnim would show it
}

[System.Serializable]
public enum TUTOR_ADVANCE_TYPES
{
	ADVANCE_ON_TAP,               // the user input is a tap on the TapToContinue
	ADVANCE_ON_USER_CONDITION,    // the game does something on its own and waits for some condition
}

[System.Serializable]
public enum SHOP_STATES
{
    NORMAL,
    PURCHASE_WARN,
    PURCHASE_WAIT,
    PURCHASE_SUCCESS,
    PURCHASE_FAIL,
}

[System.Serializable]
public enum TUTOR_PLAY_STATES
{
	TUTOR_PLAY,			       // playing
	TUTOR_PAUSE,		       // paused during a state
	TUTOR_STOP,                // stop playing tutorial
}

// tutorial stages
[System.Serializable]
public enum TUTOR_STAGES
{
	/// <summary>
	/// Pinned to 0 so a default or unset stage reads as invalid rather than as a real step; the
	/// stages after it number upward in tutorial order.
	/// </summary>
	STAGE_INVALID = 0,
	STAGE_INITIAL,				// initial countdown values etc						
		
	STAGE_FIRST_RACE_INTRO,		// user, "time to race, select a horse with tap..."
	STAGE_FIRST_RACE_KEY,		// user told to press feed button
	STAGE_WHERE_IS_HORSE,		// in case she left race

	STAGE_STABLE_FIRST_TIME,	// ads pointing at things for first time
	STAGE_STABLE_NEED_ENERGY,	// teaches about energy
	STAGE_STABLE_FEED_HORSE,	// teach how to feed horse
	
	STAGE_RACE2,				// race with 2 horses
	
	STAGE_BONUS_INTRO,			// shows the horse losing a race and getting a loot prize
	STAGE_LEVEL_UP_INTRO,       // levels up and advances to next arena
	
	STAGE_RESULTS,				// explains the you came in Nth place
	STAGE_GOLDEN_APPLE,			// tells the user lots of smaller prizes they can get	
	
	STAGE_GOLDEN_HORSESHOE,		// teaches about goldenHorseshoe, pointing to count in the Nuvie
	STAGE_GOLDEN_HORSESHOE_USE,	// explains how to use
	
	STAGE_RACE3,				// now user has goldenHorseshoe, walks through using one
	STAGE_GOLDEN_HORSESHOE_EXPLAIN,  // shows it used and explains what happened /restore energy how much 30 sec
	STAGE_CORRAL_UNLOCKED,		// tells about the corral unlocking
	
	STAGE_STABLE_TRADE_BUTTON,	// explains how to trade happy horse for a new one

	STATE_HORSE_BUY_EXPLAIN1,   // "when you get this color I'll tell you what to do with it" explain happy
	STATE_HORSE_BUY_REMINDER,   // user is told about the reminder Ad

	STAGE_RACE4,				// race 2 horses - are you there?
	STAGE_ABILITY_SUMMARY, 		// results comparison of horse A with horse X

	STATE_STABLE_TRAIN,			// visit stable, tap the train button

	STAGE_RACE5,				// teaches how to move up in leagues	
	STAGE_STANDING_EXPLAIN,		// explains about being in push me etc, speedups

	STAGE_IN_APP_PURCHASE_EXPLAIN,   // explains about in app purchases
    STAGE_FEED_TRAIN_REMINDER,   // tell user to feed and train when can

	STAGE_CLEAN_UP,				// remove tutorial stuff, put back iniital tutorial values
	STAGE_TUTORIAL_DONE,		// wrap to fix prefs, send out lots of prefs via PlayerPrefsAccess & SavePrefsToDisk

	/// <summary>
	/// Must stay last: its value counts every stage above, including STAGE_INVALID, so adding a
	/// stage anywhere before it shifts this count.
	/// </summary>
	NUM_STAGES                  // number of stages in enum above
}

[System.Serializable]
public enum POSITION		// for coin chips etc
{
	LEFT,
	RIGHT,
	TOP,
	BOTTOM,
}

[System.Serializable]
public enum TapToContinuePosition
{
    TOP_CENTER,         // center top on screen
    BOTTOM_CENTER,
    RIGHT_SIDE,
}

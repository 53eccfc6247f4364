/*
 * Declares shared game enums, where each NUM_ member equals the count of entries before it, plus a
 * helper that builds a random racer name from three word lists.
 */
using UnityEngine;
using System;

[Serializable]
public enum CountdownState {
	COUNTDOWN_3 = 0,
	COUNTDOWN_2 = 1,
	COUNTDOWN_1 = 2,
	COUNTDOWN_GO = 3,
	
	NUM_COUNTDOWN_STATES = 4
}

[Serializable]
public enum LEAGUE_TYPES {
	COPPER_LEAGUE = 0,
	BRONZE_LEAGUE = 1,
	SILVER_LEAGUE = 2,
	GOLD_LEAGUE = 3,
	PLATINUM_LEAGUE = 4,
	
	NUM_LEAGUES = 5
}

[Serializable]
public enum HORSE_SELECTION_CONTEXT_BUTTONS {
	BUY_BUTTON = 0,
	DONE_BUTTON = 1,
	
	NUM_BUTTONS = 2
}

[Serializable]
public enum BonusTypes {
	BONUS_NONE = 0,
	BONUS_COIN = 1,
	BONUS_XP = 2,
	BONUS_SPEED = 3,
	BONUS_ENERGY = 4,
	
	NUM_BONUS_TYPES = 5
}

[Serializable]
public enum GAME_MENU {
	RACE_MENU = 0,
	LEAGUE_MENU = 1,
	SHOP_MENU = 2,
	STATS_MENU = 3,
	TAPJOY_MENU = 4,
	GARAGE_MENU = 5,
	RACER_SELECTION_MENU = 6,
	
	NUM_MENUS = 7,
	/// <summary>
	/// NO_MENU lies outside 0 to NUM_MENUS - 1, so loops bounded by NUM_MENUS never reach it.
	/// </summary>
	NO_MENU = 999
}

[Serializable]
public enum BallDragStates {
	BALL_DRAG_NONE = 0,
	BALL_DRAGGING = 1
}

[Serializable]
public enum ARROW_DIR {
	N_ARROW = 0,
	NE_ARROW = 1,
	NW_ARROW = 2,
	S_ARROW = 3,
	SE_ARROW = 4,
	SW_ARROW = 5,
	E_ARROW = 6,
	W_ARROW = 7
}

[Serializable]
public class RacingHelperFunctions : MonoBehaviour
{
	/// <summary>
	/// Joins one random piece from each list with single spaces; empty pieces add nothing.
	/// </summary>
	public static string generate_racer_name(string[] names_0, string[] names_1, string[] names_2)
	{
		string racer_name = string.Empty;
		foreach (string[] names in new string[][] { names_0, names_1, names_2 }) {
			// Integer Random.Range excludes its upper bound, so every index of the list can be
			// picked.
			string piece = names[UnityEngine.Random.Range(0, names.Length)];
			if (piece.Length > 0) {
				// The space goes only before a second or later piece, so the pieces Swift, empty
				// and Star give Swift Star.
				racer_name += (racer_name.Length > 0 ? " " : string.Empty) + piece;
			}
		}
		return racer_name;
	}
}

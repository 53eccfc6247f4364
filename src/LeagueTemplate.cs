/*
 * Holds inspector-set settings for one league: AI racer points and textures, coin and point
 * payouts, the AI roll-time range, the victory reward and trophy, and coin and XP multipliers, all
 * exposed through plain getters.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class LeagueTemplate : MonoBehaviour
{
	/// <summary>
	/// These counts set only the default array sizes below; the inspector can resize serialized
	/// arrays.
	/// </summary>
	public static int NUM_AI_RACERS = 8;
	public static int NUM_PAYOUTS = 5;

	public string m_template_name;
	public string m_next_league;
	public int[] m_standing_points = new int[NUM_AI_RACERS];
	public Texture[] m_ai_racer_textures = new Texture[NUM_AI_RACERS];
	public int[] m_coin_payout = new int[NUM_PAYOUTS];
	public int[] m_point_payout = new int[NUM_PAYOUTS];
	/// <summary>
	/// NonSerialized keeps this flag out of Unity's saved data, so it is false each time the object
	/// loads.
	/// </summary>
	[NonSerialized] public bool m_did_recieve_reward;
	public string m_top_racer;
	public float m_min_ai_roll_time = 4.0f;
	public float m_max_ai_roll_time = 5.0f;
	public GameObject m_victory_reward;
	public Texture m_victory_trophy;
	public float m_coin_bonus_multiplier = 1.0f;
	public float m_xp_per_walk_multiplier = 1.0f;
	public float m_xp_per_trot_multiplier = 1.0f;
	public float m_xp_per_run_multiplier = 1.0f;
	public float m_xp_bonus_multiplier = 1.0f;
	
	virtual public float min_ai_roll_time () {
		return m_min_ai_roll_time;
	}
	
	virtual public float max_ai_roll_time () {
		return m_max_ai_roll_time;
	}
	
	virtual public string top_racer () {
		return m_top_racer;
	}
	
	virtual public RewardGeneric victory_reward () {
		// Finds the component by type name; the as cast gives null when the reward object has no
		// RewardGeneric.
		return m_victory_reward.GetComponent("RewardGeneric") as RewardGeneric;
	}
	
	virtual public float coin_bonus_multiplier () {
		return m_coin_bonus_multiplier;
	}

	virtual public float xp_per_walk_multiplier () {
		return m_xp_per_walk_multiplier;
	}

	virtual public float xp_per_trot_multiplier () {
		return m_xp_per_trot_multiplier;
	}

	virtual public float xp_per_run_multiplier () {
		return m_xp_per_run_multiplier;
	}

	virtual public float xp_bonus_multiplier () {
		return m_xp_bonus_multiplier;
	}
}

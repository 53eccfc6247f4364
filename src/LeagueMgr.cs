/*
 * Keeps league standings: LeagueMgr holds the LeagueTemplate components found in the scene and one
 * LeagueInstance, whose Participant list mixes AI racers seeded from a template with the player's
 * non-empty garage racers. Participants order by points, and every append or sort marks the cached
 * AI permutation stale. Save and load go through PlayerPrefs, and flag_league_saved tells
 * LeagueMgr whether a saved league exists. load_instance_data has to run before init, or init
 * builds the default first league instead of keeping the saved one. After a race,
 * update_racer_standings adds payout points, re-sorts the list and reports how far the player's
 * index moved.
 */
using System;

using UnityEngine;

[Serializable]
public class Participant : IComparable
{
	public Participant() {}
	
	public string m_name;
	public int m_points;
	public bool m_is_ai;
	public Texture m_racer_texture;
	
	public virtual void init_player_participant(string new_name)
	{
		m_name = new_name;
		m_points = 0;
		m_is_ai = false;
		m_racer_texture = null;
	}
	
	// IComparable
	public virtual int CompareTo(object other)
	{
		// Compares by m_points alone, so lower points compare as smaller and ties compare equal; a
		// non-Participant argument also gives 0.
		int result = 0;
		if (other is Participant)
		{
			Participant other_particpant = other as Participant;
        	result = m_points.CompareTo(other_particpant.m_points);
		}
		return result;
	}
	
	public virtual void save_instance_data(int index)
	{
		// Keys carry the list index, so a participant saved at index 3 is written under
		// participant_3_* keys and must be loaded back with index 3; the texture is not saved.
		PlayerPrefs.SetString("participant_" + index + "_name", m_name);
		PlayerPrefs.SetInt("participant_" + index + "_points", m_points);
		PlayerPrefs.SetInt("participant_" + index + "_is_ai", m_is_ai ? 1 : 0);
	}
	
	public virtual void load_instance_data(int index)
	{
		// Missing keys fall back to a placeholder name, zero points and non-AI.
		m_name = PlayerPrefs.GetString("participant_" + index + "_name", "Fubaz");
		m_points = PlayerPrefs.GetInt("participant_" + index + "_points", 0);
		m_is_ai = PlayerPrefs.GetInt("participant_" + index + "_is_ai", 0) != 0;

	}
}

[Serializable]
public class LeagueResults
{ 
	public int m_coin_awarded; 
	public int m_league_positions_won; 			// I dont need, can infer from old/new player position in article generation
	public int m_race_position; 
	public string m_prize_won; 
	public int m_levels_gained;
	public RewardGeneric m_total_level_rewards_gained; 
	
	public LeagueResults() 
	{ 
		// Only coin, positions and race position are filled by update_racer_standings; the prize
		// starts empty and the level rewards start as a new RewardGeneric instance.
		m_prize_won = string.Empty; 
		m_total_level_rewards_gained = ScriptableObject.CreateInstance("RewardGeneric") as RewardGeneric;
	} 
}

// this is the participant information for a particular instance
// of a league
[Serializable]
public class LeagueInstance
{
	public LeagueInstance() 
	{
		m_league_template_name = string.Empty;
		m_permutation = new int[10];
		m_participants = new UnityScript.Lang.Array();
	}
	
	public virtual string template_name() 			{ return m_league_template_name; }
	public virtual void change_template_name(string template_name) { m_league_template_name = template_name; }
	
	public virtual int num_participants() 			{ return m_participants.length; }
	public virtual Participant participant(int index) { return m_participants[index] as Participant; }
	
	public virtual void append_participant(Participant new_participant) 
	{ 
		m_participants.Add(new_participant);
		// The permutation holds participant indices, so any change to the list's size or order
		// marks it stale.
		m_valid_permutation = false;
	}
	
	public virtual void sort_participants()	
	{ 
		m_participants.Sort();
		m_valid_permutation = false; 
	}
	
	// save/load/nuke - if we did not load instance data we might create it from default stuff
	public virtual void save_instance_data()
	{
		// Only the template name, participant count and participants are saved; the permutation
		// and textures are rebuilt after load.
		PlayerPrefs.SetString("m_league_template_name", m_league_template_name);
		PlayerPrefs.SetInt("num_participants", m_participants.length);
		for (int i=0; i<m_participants.length; i++)
		{	
			Participant p = m_participants[i] as Participant;
			p.save_instance_data(i);
		}

		// LeagueMgr.load_instance_data reads this flag to decide whether to load a saved league at
		// all.
		PlayerPrefs.SetInt("flag_league_saved", 1);		// pseudo bool toggle off of this
	}
	
	public virtual bool load_instance_data()
	{
		m_league_template_name = PlayerPrefs.GetString("m_league_template_name");
		// A missing key gives an empty string in PlayerPrefs, so a league that was never saved
		// takes the Copper name and reports false.
		if (m_league_template_name == string.Empty)
		{
			m_league_template_name = "Copper";
			return false;
		}
		else
		{
			int NUM_PARTICIPANTS = PlayerPrefs.GetInt("num_participants");
			// A zero or missing count also reports failure, leaving the name set but no
			// participants loaded.
			if (NUM_PARTICIPANTS <= 0) return false;
			
			for (int i=0; i<NUM_PARTICIPANTS; i++)
			{	
				Participant loaded_participant = new Participant();
				loaded_participant.load_instance_data(i);
				// Slots are filled in saved order; each loaded texture stays null until
				// reload_participant_textures runs.
				m_participants[i] = loaded_participant;
			}
			return true;
		}
	}
	
	public virtual void nuke_instance_data()
	{
		m_participants.Clear();
	}
	
	
	public virtual void generate_ai_participant_permutation()
	{
		if (m_participants.length <= 0)
		{
			Debug.LogError("Trying to generate a ai participant permutation but there are no participants");
			return;
		}
		
		// generate the list of AI racers
		UnityScript.Lang.Array ai_racers = new UnityScript.Lang.Array();
		for (int i=0; i<m_participants.length; i++)
		{
			Participant p = m_participants[i] as Participant;
			// Stores list indices, not participants, and skips human entries: for a list of [AI,
			// player, AI] the input is [0, 2].
			if (p != null && p.m_is_ai) ai_racers.Add(i);
		}

		// The result replaces m_permutation and stays valid until the next append or sort.
		m_permutation = MathHelper.generate_random_permutation(ai_racers);
		ai_racers = null;
		m_valid_permutation = true;
	}
	
	public virtual bool is_participant_permutation_valid() 
	{ 
		return m_valid_permutation; 
	}
	
	public virtual void reload_participant_textures(LeagueTemplate league_template)
	{
		int ai_index = 0;
		for (int i=0; i<m_participants.length; i++)
		{
			Participant p = m_participants[i] as Participant;
			if (p != null && p.m_is_ai)
			{
				// Textures go out in the order AI entries appear in the current list, so the first
				// AI after sorting gets texture 0; the template must hold at least as many AI
				// textures as there are AI participants.
				p.m_racer_texture = league_template.m_ai_racer_textures[ai_index];
				ai_index = ai_index + 1;
			}
		}
	}
	
	public virtual int[] participant_permutation()
	{
		// An invalid permutation is only logged; the stale or initial array is still returned.
		if (!is_participant_permutation_valid()) Debug.LogError("participant_permutation_valid is false");
		return m_permutation;
	}
	
	public virtual void replace_participant(string old_participant, string new_participant)
	{
		for (int i=0; i<m_participants.length; i++)
		{
			Participant p = m_participants[i] as Participant;
			// Renames the first participant with that name, AI or not, and stops there.
			if (p.m_name == old_participant)
			{
				p.m_name = new_participant;
				return;
			}
		}
		
		Debug.LogError("Trying to replace a participant that does not exist");
	}
	
	#region private
	
	private string m_league_template_name;
	private int[] m_permutation;				// since this is used by the Simulation we need to always have an int set
	private bool m_valid_permutation;
	private UnityScript.Lang.Array m_participants;
	#endregion
}

[Serializable]
public class LeagueMgr : ScriptableObject
{
	#region private
	
	/// <summary>
	/// Of these tables only LEAGUE_NAMES is read here; its first entry is the league init builds on
	/// a first play.
	/// </summary>
	private string[] LEAGUE_NAMES = { "Copper", "Bronze", "Silver", "Gold", "Platinum" };
	private bool[] IS_NEW = { true, true, false, false, false };
	private bool[] IS_LOCKED = { false, true, true, true, true };
	private bool[] IS_AVAILABLE = { true, true, true, false, false };
	private int[] ENTRANCE_FEE = { 0, 100, 200, 300, 400 };
	
	private UnityScript.Lang.Array m_league_templates;
	private LeagueInstance m_league_instance;
	private LeagueTemplate m_current_league_template;
	/// <summary>
	/// Set from the LeagueInstance load result, so it stays false when no flag was saved or the
	/// saved name or count was missing.
	/// </summary>
	private bool m_league_instance_data_loaded;
	
	#endregion
	
	
	#region public

	public LeagueMgr() 
	{
		m_league_templates = new UnityScript.Lang.Array();
	}
	
	public virtual void init(Garage garage)
	{
		// change_to_league and find_template_league search only m_league_templates, so the scene's
		// templates must be collected before any league is resolved.
		load_template_leagues();
		
		if (!m_league_instance_data_loaded)
		{
			Debug.LogWarning("LeagueMgr init called but instance data not loaded yet. is this first play");
			
			// first time we want to create the default instance
			if (m_league_instance == null) m_league_instance = new LeagueInstance();
			// With no saved league loaded, the default league is built from the first league name
			// and the garage's current racers.
			if (!change_to_league(LEAGUE_NAMES[0], garage))
			{
				Debug.LogError("Could not initialize default Copper league template");
			}
		}
		
		if (m_league_instance != null)
		{
			// Whether loaded or freshly built, the template is resolved from the instance's stored
			// name, and the AI textures, which are never saved, are assigned again.
			m_current_league_template = find_template_league(m_league_instance.template_name());
			m_league_instance.reload_participant_textures(m_current_league_template);
		}
		else
			Debug.LogError("m_league_instance is null when league mgr init was called");
	}
	
	public virtual void load_instance_data()
	{	
		int flag_league_saved = PlayerPrefs.GetInt("flag_league_saved", 0);
		if (flag_league_saved != 0)
		{
			if (m_league_instance == null) m_league_instance = new LeagueInstance();
			
			m_league_instance_data_loaded = m_league_instance.load_instance_data();
		}
	}
	
	public virtual bool change_to_league(string name, Garage garage)
	{	
		// Returns false without changes when there is no instance or no template of that name;
		// otherwise the old participant list is discarded.
		if (m_league_instance == null) return false;
		
		LeagueTemplate new_league_template = find_template_league(name);
		if (new_league_template)
		{
			// set the template
			m_current_league_template = new_league_template;
			
			// create the new participant list
			m_league_instance.nuke_instance_data();
			m_league_instance.change_template_name(name);
			
			// The length of m_standing_points sets the AI count, and m_ai_racer_textures must be
			// at least that long; standing points {50, 30, 10} give three AI racers, the first
			// named m_top_racer with 50 points.
			int num_ai_participants = m_current_league_template.m_standing_points.Length;
			for (int i=0; i<num_ai_participants; i++)
			{	
				Participant p = new Participant();
				if (i == 0)
					p.m_name = m_current_league_template.m_top_racer;
				else
					p.m_name = GameHelperFunctions.find_random_racer_name();
					
				p.m_points = m_current_league_template.m_standing_points[i];
				p.m_is_ai = true;
				p.m_racer_texture = m_current_league_template.m_ai_racer_textures[i];
				m_league_instance.append_participant(p);
			}
			
			int num_person_participants = Garage.num_racer_slots();
			for (int i=0; i<num_person_participants; i++)
			{
				Racer racer = garage.racer_slot(i);
				// Each non-empty garage slot joins as a human participant with zero points and the
				// racer's own name and texture.
				if (!racer.is_empty())
				{
					Participant p = new Participant();
					p.m_name = racer.racer_name();
					p.m_points = 0;
					p.m_is_ai = false;
					p.m_racer_texture = racer.racer_texture();
					m_league_instance.append_participant(p);
				}
			}
			
			// sort the participant list
			m_league_instance.sort_participants();
			return true;
		}
		else
			return false;
	}
	
	public virtual string current_league_name()
	{
		string league_name = string.Empty;
		
		// Both name getters return an empty string until init or change_to_league has set a
		// template.
		if (m_current_league_template)
			league_name = m_current_league_template.m_template_name;
		
		return league_name;
	}
	
	public virtual string next_league_name()
	{
		string next_league_name = string.Empty;
		
		if (m_current_league_template)
			next_league_name = m_current_league_template.m_next_league;
		
		return next_league_name;
	}
	
	public virtual LeagueInstance league_instance()
	{
		return m_league_instance;
	}
	
	// display somewhere and then update teh standings
	// out_league_results receives the info about the race
	public virtual bool update_racer_standings(Racer racer, int race_position, LeagueResults out_league_results, Garage garage)
	{		
		if (!racer) return false;
		
		// get our root items from the league template
		int new_league_coin = 0;
		// Positions outside a payout array earn nothing from it; coin and points are checked
		// separately, so the two arrays may differ in length.
		if (MathHelper.within (race_position, 0, m_current_league_template.m_coin_payout.Length))
			new_league_coin = m_current_league_template.m_coin_payout[race_position];

		// get our root items from the league template
		int new_league_points = 0;
		if (MathHelper.within (race_position, 0, m_current_league_template.m_point_payout.Length))
			new_league_points = m_current_league_template.m_point_payout[race_position];
		
		
		// get the position before we play
		if (m_league_instance == null) return false;
			
			
		// find the player in the the list 
		string racer_name = racer.racer_name();
		bool found = false;
		Participant to_update = null;
		int new_player_position = 0;
		int num_athletes = m_league_instance.num_participants();
		// Matches the player's participant by name, as find_racer_current_league_position does.
		for (int i=0; i<num_athletes; i++)
		{
			Participant p = m_league_instance.participant(i);
			// The loop does not break, so if several human participants share the name, the last
			// one is the one updated.
			if (racer_name == p.m_name && !p.m_is_ai)
			{
				found = true;
				to_update = p;
				// This is the index before points are added and the list is re-sorted.
				new_player_position = i;
			}
		}
		
		if (!found) return false;
		
		// update the racer - we need to clamp to positive numbers - negative numbers will crash
		// the palm os version
		to_update.m_points += new_league_points;
		if (to_update.m_points < 0) to_update.m_points = 0;

		// Re-sorting also marks the AI permutation stale.
		m_league_instance.sort_participants();
		
		// The position is looked up again by name in the re-sorted list.
		int final_player_position = find_racer_current_league_position(racer);
		if (final_player_position < 0) return false;
		
		// set our league results for race result display - plus 1 since race_position is zero based
		out_league_results.m_coin_awarded = new_league_coin;
		out_league_results.m_league_positions_won = new_player_position - final_player_position;
		// The sign flip leaves final index minus old index: moving from index 2 to index 4 reports
		// 2, and from 4 to 2 reports -2.
		out_league_results.m_league_positions_won *= -1;
		out_league_results.m_race_position = race_position + 1;
		return true;
	}
	
	public virtual int find_racer_current_league_position(Racer racer)
	{
		string player_name = racer.racer_name();
		int num_athletes = m_league_instance.num_participants();
		for (int i=0; i<num_athletes; i++)
		{
			Participant p = m_league_instance.participant(i);
			if (player_name == p.m_name && !p.m_is_ai)
			{
				// Returns the first human participant with that name, or -1 when none matches.
				return i;
			}
		}
		return -1;
	}
		
	public virtual void load_template_leagues()
	{
		GameObject league_templates_object = GameObject.Find("LeagueTemplates");
		if (league_templates_object)
		{
			// Every LeagueTemplate component on the LeagueTemplates object is appended; if that
			// object is absent the list stays as it was.
			UnityScript.Lang.Array item_templates = league_templates_object.GetComponents(typeof(LeagueTemplate));
			foreach(LeagueTemplate t in item_templates)
			{
				m_league_templates.Add(t);
			}
		}
	}
	
	public virtual LeagueTemplate find_template_league(string template_name)
	{
		foreach(LeagueTemplate t in m_league_templates)
		{
			// The first template whose m_template_name matches is returned; null when none does.
			if (t.m_template_name == template_name)
				return t;
		}
		return null;
	}
	
	public virtual LeagueTemplate current_league_template()
	{
		return m_current_league_template;
	}

	#endregion
}

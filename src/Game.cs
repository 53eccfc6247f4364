/*
 * Keeps the race session state and lifetime stats for a horse racing game, and turns elapsed time
 * into racer energy. Each frame, process_update_tick converts the time that has built up into
 * energy ticks for the garage. process_logon_update grants the time spent away in a single call,
 * using a saved logoff date and time. Around each race, start_race must come first: it charges the
 * league energy fee once can_racer_race agrees. end_race comes after: it passes the finishing
 * place to the league manager, pays rewards, records ribbons and clears the racing state. The
 * counters are persisted to PlayerPrefs under keys that save_instance_data and load_instance_data
 * share.
 */
using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public class Game : ScriptableObject {
    /// <summary>
    /// Returned by feed_amount_energy; being static, one value serves every Game instance.
    /// </summary>
    public static int FEED_AMOUNT_ENERGY_GAINED = 1;
    public static int TRAIN_AMOUNT_ATTRIBUTE_GAINED = 1;
    public static int BASE_TRAIN_COST = 100;
    /// <summary>
    /// Energy a racer must hold to race and the amount start_race subtracts; can_racer_race and
    /// compute_time_to_next_race read it through league_energy_fee.
    /// </summary>
    public static int LEAGUE_ENERGY_FEE = 10;
    public static int FEED_COST;
    /// <summary>
    /// Seconds of game time per regeneration tick; each tick hands the garage TICK_AMOUNT seconds
    /// and the energy those seconds earn.
    /// </summary>
    static float TICK_AMOUNT = 1.0f;
    bool m_is_racing = false;                   // Are you racing
    bool m_race_result_screen_up = false;       // Are you on the screen where you see how many points you got
    bool m_league_victory_screen_up = false;    // Are you on the screen to see if you moved into a new league
    bool m_welcome_screen_up = true;            // Are you on the screen where you're introduced 
    bool m_quit_screen_up = false;              // Are you on the quit screen
    bool m_first_play_screen_up = false;        // Are you on the the screen where you're introduced in the first level
    /// <summary>
    /// Time below one tick carries over between frames, so three 0.4 s frames give one tick with
    /// 0.2 s left over.
    /// </summary>
    float m_tick_clock = 0;                     // Time elapsed since last tick
    LeagueResults m_league_results = new LeagueResults();       // Standings of the current LeagueInstance

    /// <summary>
    /// end_race updates the race, ribbon and money counts. save_instance_data and
    /// load_instance_data persist these counters together with m_is_first_race_over and
    /// m_recieved_league_bonus.
    /// </summary>
    int			m_total_races = 0;
    int			m_num_first_place_finish = 0;
    int			m_num_second_place_finish = 0;
    int			m_num_third_place_finish = 0;
    int			m_total_money_earned = 0;
    int			m_total_times_fed = 0;
    int			m_total_times_trained = 0;
    bool        m_is_first_race_over = false;   // Has the first race been completed?
    bool        m_tutorial_cheat = false;
    bool        m_recieved_league_bonus = false;
	
	/// <summary>
	/// Resets only the per-session race state and raises the first play screen; lifetime counters
	/// and the other screen flags keep their values, and a later load_instance_data recomputes the
	/// first play flag from the saved first-race state.
	/// </summary>
	public void init(){
		m_tick_clock = 0;
		m_is_racing = false;
		m_race_result_screen_up = false;
		m_is_first_race_over = false;
		
		change_first_play_screen_up( true );
	}
	
    // Race stuff
	public bool is_racing(){ return m_is_racing; }
	public void change_is_racing(bool racing){ m_is_racing = racing; }
	
    public bool is_first_race_over(){ return m_is_first_race_over; }
    public void change_is_first_race_over(bool on_off){ m_is_first_race_over = on_off; }	
	
    public bool is_race_result_screen_up(){ return m_race_result_screen_up; }
    public void change_race_result_screen_up(bool new_value){ m_race_result_screen_up = new_value; }
    public bool is_league_victory_screen_up(){ return m_league_victory_screen_up; }
    public void change_league_victory_screen_up(bool new_value){ m_league_victory_screen_up = new_value; }
    public bool is_first_play_screen_up(){ return m_first_play_screen_up; }
    public void change_first_play_screen_up(bool new_value){ m_first_play_screen_up = new_value; }
    public bool is_welcome_screen_up(){ return m_welcome_screen_up; }
    public void change_welcome_screen_up(bool new_value){ m_welcome_screen_up = new_value; }
    public bool is_quit_screen_up(){ return m_quit_screen_up; }
    public void change_quit_screen_up(bool new_value){ m_quit_screen_up = new_value; }
	
    public int num_total_races( ){ return m_total_races; }
    public void change_num_total_races( int race_num ){ m_total_races = race_num; }
    public int num_first_place_finish(){ return m_num_first_place_finish; }
    public int num_second_place_finish(){ return m_num_second_place_finish; }
    public int num_third_place_finish(){ return m_num_third_place_finish; }
    public int total_money_earned(){ return m_total_money_earned; }
    public int total_times_fed(){ return m_total_times_fed; }
    public void increment_times_fed(){ m_total_times_fed++; }
    public void reset_times_fed(){ m_total_times_fed=0; }	
    public int total_times_trained(){ return m_total_times_trained; }
    public void increment_times_trained(){ m_total_times_trained++; }	
    public void reset_times_trained(){ m_total_times_trained=0; }	
    public void change_recieved_league_bonus( bool new_value ){ m_recieved_league_bonus = new_value; }	
    public bool recieved_league_bonus( ){ return m_recieved_league_bonus;  }	
	
    /// <summary>
    /// Credits regeneration for time the game was closed. The saved date is split on '/' and read
    /// as month, day, year; the saved time is split on ':' and read as hours, minutes, seconds.
    /// Both must keep the MM/dd/yyyy and HH:mm:ss layout used for the current values below.
    /// </summary>
    public void process_logon_update( Garage garage, Player the_player ) {
		String[] date = PlayerPrefs.GetString("last_logoff_date", String.Empty).Split('/');
		String[] time = PlayerPrefs.GetString("last_logoff_time", String.Empty).Split(':');
		// With no saved date, GetString returns the empty default, Split yields one empty element,
		// and the method returns without granting anything.
		if( date[0] == String.Empty ) { return; }
		
        // Get save and current times in integers for easy subtraction
        String[] todays_date = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture).Split('/');
        // The clamp below stops a negative total from draining energy.
        String[] the_time	 = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture).Split(':');
        int seconds_elapsed = 0;
        // Days between the two dates as the calendar counts them, across month and year ends.
        seconds_elapsed += (int)( new DateTime(Convert.ToInt16(todays_date[2]), Convert.ToInt16(todays_date[0]), Convert.ToInt16(todays_date[1]))
                                - new DateTime(Convert.ToInt16(date[2]), Convert.ToInt16(date[0]), Convert.ToInt16(date[1])) ).TotalSeconds;
		
        // Time elapsed in seconds
        seconds_elapsed += ( (Convert.ToInt16(the_time[0])-Convert.ToInt16(time[0]))* 60 * 60 );
        seconds_elapsed += ( (Convert.ToInt16(the_time[1])-Convert.ToInt16(time[1]))* 60 );
        // Each field is subtracted on its own and may go negative, and the day part makes up for
        // it: leaving at 23:30:00 and returning at 00:10:00 the next day gives 86400 - 82800 -
        // 1200 + 0 = 2400 seconds.
        seconds_elapsed += ( (Convert.ToInt16(the_time[2])-Convert.ToInt16(time[2])) );        
		
		seconds_elapsed = (seconds_elapsed <= 0 ) ? 0 : seconds_elapsed;
		// At 1 energy per 600 seconds, 3600 seconds elapsed gives 6 energy.
		float energy_to_add = (float)seconds_elapsed * seconds_to_energy(the_player);
		// The whole gap reaches the garage as one update rather than as per-second ticks.
		garage.process_update_tick(energy_to_add, seconds_elapsed, true);		
		
	}	
	
	
    /// <summary>
    /// Returns the largest m_buy_cost among the buttons' templates, or 0 when the array is null or
    /// empty or holds no usable template. Entries that are not RacerTemplateButton are logged and
    /// skipped; buttons without a template are skipped silently.
    /// </summary>
    public int find_highest_price_from_templates( UnityScript.Lang.Array template_array ) {
		
		int highPrice = 0;
        if (  template_array == null ){ return highPrice; }
        if ( template_array.length == 0 ){ return highPrice; }

        for (int i=0;i<template_array.length;i++) {
            RacerTemplateButton racerButton = template_array[i] as RacerTemplateButton;
            if( !racerButton ){ Debug.LogWarning( "find_highest_price_from_templates: Invalid template found when trying to find highest price" ); continue; }

            RacerTemplate candidateTemplate = racerButton.racer_template();
            if( !candidateTemplate ){ continue; }
            if( candidateTemplate.m_buy_cost > highPrice ){
                highPrice = candidateTemplate.m_buy_cost;
            }
        }
        return highPrice;
	}

    public int find_lowest_price_from_templates( UnityScript.Lang.Array template_array ) {
		// Seeding with the highest price lets any cheaper template replace it: with costs 300, 100
		// and 250 the seed is 300 and the result is 100. When no template is usable, the seed is 0
		// and 0 comes back.
		int lowPrice = find_highest_price_from_templates(template_array);
		
        if (  template_array == null ){ return lowPrice; }
        if ( template_array.length == 0 ){ return lowPrice; }
		
        for (int i=0;i<template_array.length;i++) {
            RacerTemplateButton racerButton = template_array[i] as RacerTemplateButton;
            if( !racerButton ){ Debug.LogWarning( "Invalid template found when trying to find highest price" ); continue; }
			
            RacerTemplate candidateTemplate = racerButton.racer_template();
            if( !candidateTemplate ){ continue; }
            if( candidateTemplate.m_buy_cost < lowPrice ){
                lowPrice = candidateTemplate.m_buy_cost;
            }
        }
        return lowPrice;
	}
	
	
    /// <summary>
    /// Called once per frame: adds Time.deltaTime to the clock and gives the garage one tick of
    /// energy for each whole TICK_AMOUNT of time built up.
    /// </summary>
    public void process_update_tick( Garage garage, Player the_player ) {
		m_tick_clock += Time.deltaTime;
		// At most five ticks run per call, and the fifth zeroes the clock, so a 7.3 s frame grants
		// five ticks and the other 2.3 s are not counted.
		int max_ticks = 5; // catch all
		int num_ticks = 0;
		
		while ( m_tick_clock >= TICK_AMOUNT ){
			m_tick_clock -= TICK_AMOUNT;					
			float energy_to_add = TICK_AMOUNT * seconds_to_energy( the_player );
			garage.process_update_tick( energy_to_add, TICK_AMOUNT );
			if( ++num_ticks >= max_ticks ){ m_tick_clock = 0; break; }
		}
    }

	
    /// <summary>
    /// Takes the fee and sets the racing flag only when can_racer_race passes; otherwise it logs a
    /// warning and returns false with nothing changed.
    /// </summary>
    public bool start_race( LeagueMgr league_mgr, Racer racer ) {
		if( !can_racer_race( league_mgr, racer ) ){ 
			Debug.LogWarning( "start_race called with a racer (" + racer.racer_name() + ") that can't race" ); 
			return false; 
		}
		
		float fee = (float)league_energy_fee();
		racer.increment_current_energy(-fee);
		change_is_racing(true);
		
		return true;
	}

    /// <summary>
    /// Settles a finished race. race_position is zero-based: 0, 1 and 2 earn the blue, red and
    /// yellow ribbons and bump the matching counters, and any other place leaves m_prize_won empty.
    /// Coin and ribbons apply only when update_racer_standings returns true; the cleanup after that
    /// block runs either way.
    /// </summary>
    public void end_race( Game game_logic, LeagueMgr league_mgr, Racer racer, Player the_player, int race_position, LeagueResults out_league_results, Garage garage, TutorialMgr tutorial_mgr ) {
		// The tutorial is told of the race before the standings change.
		tutorial_mgr.handle_end_race( game_logic, the_player, garage );
        // Inform that league mgr of the end of the race and where we placed
		if( league_mgr.update_racer_standings( racer, race_position, out_league_results, garage ) ){
            // And recieve rewards
			the_player.increment_coin( out_league_results.m_coin_awarded, racer );
			m_total_money_earned += out_league_results.m_coin_awarded;
			switch ( race_position ) {
			case 0:
				racer.incrememt_num_big_prizes_won();
				out_league_results.m_prize_won = "Blue Ribbon"; 
				m_num_first_place_finish++;
				break;
			case 1:
				racer.incrememt_num_medium_prizes_won();
				out_league_results.m_prize_won = "Red Ribbon"; 
				m_num_second_place_finish++;			
				break;
			case 2:
				racer.incrememt_num_small_prizes_won();
				out_league_results.m_prize_won = "Yellow Ribbon"; 
				m_num_third_place_finish++;			
				break;
			default:
				out_league_results.m_prize_won = String.Empty;
				break;
			}
			
			// level_count is read here, before reset_level_count clears it at the end of the
			// method.
			out_league_results.m_levels_gained = the_player.level_count();
			the_player.reward_levels_flush( out_league_results.m_total_level_rewards_gained );
		}
		
        // Process the end of the race
        LeagueInstance league_instance = league_mgr.league_instance();
        // A missing league instance is only logged; the counters and flags below are still
        // updated.
        if( league_instance !=null )
            league_instance.generate_ai_participant_permutation();
        else
            Debug.LogError("could not find league instance");
		
		m_total_races++;
		change_is_racing(false);
		
		// Cleared after every race, so the speed buff never carries into the next one.
		racer.change_speed_buff( false );
		
		change_is_first_race_over(true);
		the_player.reset_level_count();
	}
	
	
    /// <summary>
    /// Passes when the slot holds a racer whose current energy is at least the fee: with a fee of
    /// 10, 9.5 fails and 10 passes.
    /// </summary>
    public bool can_racer_race( LeagueMgr league_mgr, Racer racer ) {
		if( racer.is_empty() ){ return false; }		
		float energy_fee = league_energy_fee();
		float racer_current_energy = racer.current_energy();
		if( racer_current_energy < energy_fee ){ return false; }
		return true; 
	}
	
    /// <summary>
    /// Returns true at the first occupied slot whose racer can race; false when every slot is empty
    /// or short of energy.
    /// </summary>
    public bool can_any_racer_race( LeagueMgr league_mgr, Garage garage ) {

		for(int idx = 0; idx < Garage.num_racer_slots(); idx++ ){
            Racer r = garage.racer_slot(idx);
            if ( !r.is_empty() && can_racer_race(league_mgr, r) ) {
                return true;
            }
        }
		return false;
	}	
	
	/// <returns>
	/// seconds until racer has enough energy to race
	/// </returns>
    public int compute_time_to_next_race( LeagueMgr league_mgr, Racer racer, Player the_player ) {
        float energy_fee = (float)league_energy_fee();
		float racer_current_energy = racer.current_energy();
		if( racer_current_energy >= energy_fee ){ return 0; }
		
		float energy_wanted = energy_fee - racer_current_energy;
		energy_wanted -= energy_wanted * racer.ability_value( RACER_ABILITIES.EXTRA_ENERGY_PERCENT );
		float seconds_to_wait = energy_wanted * energy_to_seconds(the_player);
		return (int)seconds_to_wait;
    }
	
	/// <summary>
	/// Same computation as compute_time_to_next_race, aimed at max_energy instead of the fee; 0
	/// when the racer is already full.
	/// </summary>
	public int compute_time_to_fully_heal( LeagueMgr league_mgr, Racer racer, Player the_player ) {
		float current_energy = racer.current_energy();
		float max_energy = racer.max_energy();
		if( current_energy >= max_energy ){ return 0; }
		
		float energy_wanted = max_energy - current_energy;
		energy_wanted -= energy_wanted * racer.ability_value( RACER_ABILITIES.EXTRA_ENERGY_PERCENT );
		float seconds_to_wait = energy_wanted * energy_to_seconds(the_player);
		return (int)seconds_to_wait;
	}		
	
    /// <summary>
    /// Booleans are stored as 1 or 0 because PlayerPrefs holds only ints, floats and strings; every
    /// key must match the one load_instance_data reads.
    /// </summary>
    public void save_instance_data() {
		
		PlayerPrefs.SetInt("m_total_races", m_total_races);
		PlayerPrefs.SetInt("m_num_first_place_finish", m_num_first_place_finish);	
		PlayerPrefs.SetInt("m_num_second_place_finish", m_num_second_place_finish);	
		PlayerPrefs.SetInt("m_num_third_place_finish", m_num_third_place_finish);	
		PlayerPrefs.SetInt("m_total_money_earned", m_total_money_earned);	
        if( m_is_first_race_over )
    	    PlayerPrefs.SetInt("m_is_first_race_over", 1);
        else 
		    PlayerPrefs.SetInt("m_is_first_race_over", 0);
        if( m_recieved_league_bonus )
		    PlayerPrefs.SetInt("m_recieved_league_bonus", 1);
        else 
		    PlayerPrefs.SetInt("m_recieved_league_bonus", 0);
		PlayerPrefs.SetInt("m_total_times_fed", m_total_times_fed);
		PlayerPrefs.SetInt("m_total_times_trained", m_total_times_trained);
		
    }
	
	
    /// <summary>
    /// A counter with no saved key keeps its current value, so a fresh install keeps the field
    /// defaults; the two flags read as false.
    /// </summary>
    public void load_instance_data() {	
		m_total_races = PlayerPrefs.GetInt("m_total_races", m_total_races);
		m_num_first_place_finish = PlayerPrefs.GetInt("m_num_first_place_finish", m_num_first_place_finish);	
		m_num_second_place_finish = PlayerPrefs.GetInt("m_num_second_place_finish", m_num_second_place_finish);	
		m_num_third_place_finish = PlayerPrefs.GetInt("m_num_third_place_finish", m_num_third_place_finish);	
		m_total_money_earned = PlayerPrefs.GetInt("m_total_money_earned", m_total_money_earned);	
		int check_is_first_race_over = PlayerPrefs.GetInt("m_is_first_race_over", 0 );
		if( check_is_first_race_over != 0 )
		    m_is_first_race_over = true;
		else
		    m_is_first_race_over = false;
		// The first play screen is up exactly when no first race has been recorded.
		change_first_play_screen_up( m_is_first_race_over == false );
		
		int received_league_bonus = PlayerPrefs.GetInt("m_recieved_league_bonus", 0 );
		if( received_league_bonus != 0 )
		    m_recieved_league_bonus = true;
		else
		    m_recieved_league_bonus = false;
		
		m_total_times_fed = PlayerPrefs.GetInt("m_total_times_fed", m_total_times_fed);
		m_total_times_trained = PlayerPrefs.GetInt("m_total_times_trained", m_total_times_trained);
    }
	
    public LeagueResults league_results(){ return m_league_results; }	
	

    /// <summary>
    /// Seconds per energy point; seconds_to_energy and both wait-time methods derive from it, so
    /// changing it rescales all regeneration.
    /// </summary>
    public float energy_to_seconds( Player the_player ) { return MathHelper.minutes_to_seconds(10); }    // Gain 1 energy every 10 minutes
    /// <summary>
    /// Per-second energy rate as the reciprocal of energy_to_seconds, returning 0 instead of
    /// dividing when that value is not positive.
    /// </summary>
    public float seconds_to_energy( Player the_player ) { float base_energy_to_seconds = energy_to_seconds(the_player); return base_energy_to_seconds > 0 ? 1.0f / base_energy_to_seconds : 0 ; }

    public int league_energy_fee( ) { return Game.LEAGUE_ENERGY_FEE; }	
    public int feed_amount_energy( ) { return Game.FEED_AMOUNT_ENERGY_GAINED; }	
	
}

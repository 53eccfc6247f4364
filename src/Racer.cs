/*
 * Holds the state of one owned racer: cost, texture and description from its template, energy,
 * feed and train cooldowns, prize counts and ability levels. Its display name lives in a
 * BaseObject that init creates, so init must run before anything reads or writes the name,
 * including change_racer_template and load_instance_data. Each ability effect is a base value
 * times the current level; GameplayRacer reads these during races and process_update_tick reads
 * them for energy. State is stored in PlayerPrefs under keys ending in a slot index, and texture
 * and description are restored afterwards by matching the template name.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class Racer : ScriptableObject
{
	private static float FEED_COOLDOWN = 60;
	private static float TRAIN_COOLDOWN = MathHelper.hours_to_seconds(10);
	/// <summary>
	/// Race units paid when roll_for_extra_race_units succeeds.
	/// </summary>
	public static float EXTRA_RACE_UNITS = 5.0f;

	private BaseObject m_base_object;
	private string m_racer_template_name = string.Empty;
	private Texture m_texture;
	private int m_buy_cost;
	private float m_current_feed_cooldown;
	private float m_current_train_cooldown;
	private float m_max_energy = 100;
	private float m_current_energy = 10;
	private int m_num_small_prizes_won;
	private int m_num_medium_prizes_won;
	private int m_num_big_prizes_won;
	/// <summary>
	/// Set for the empty-slot template; empty racers skip update ticks and save only this flag.
	/// </summary>
	private bool m_is_empty;	
	private bool m_has_speed_buff;
	private string m_description = "I have no description :(";
	/// <summary>
	/// Energy gained on the last tick run with is_logon set.
	/// </summary>
	private float m_logon_energy_gain;

	//TRAINING ABILITIES
	public float[] m_ability_base_value = new float[(int)RACER_ABILITIES.NUM_ABILITIES];
	public float m_ability_current_level = 1.0f;
	public float m_ability_max_level = 10.0f;

	virtual public void init (RacerTemplate racer_template) {
		m_base_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
		change_racer_template(racer_template);
	}

	/// <summary>
	/// Starts the racer with full energy and both cooldowns cleared, so calling it on an existing
	/// racer also refills its energy.
	/// </summary>
	virtual public void change_racer_template (RacerTemplate racer_template)  {
		m_racer_template_name = racer_template.m_template_name;
		m_buy_cost = racer_template.m_buy_cost;
		change_racer_name(racer_template.m_display_name);
		m_current_energy = racer_template.m_max_energy;
		m_max_energy = racer_template.m_max_energy;
		m_description = racer_template.m_description;
		m_texture = racer_template.texture();
		m_is_empty = false;
		if (racer_template.m_template_name == RacerTemplate.EMPTY_RACER_STRING) {
			m_is_empty = true;
		}
		m_ability_max_level = racer_template.m_ability_max_level;
		m_ability_current_level = racer_template.m_ability_starting_level;
		fill_ability_base_values(racer_template);
		reset_feed_cooldown();
		reset_train_cooldown();
		}

	virtual public void init () {
		m_base_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
	}
	
	virtual public string racer_template_name () {
		return m_racer_template_name;
	}
	
	virtual public int buy_cost () {
		return m_buy_cost;
	}
	
	virtual public void change_buy_cost ( int new_cost )  {
		m_buy_cost = new_cost;
	}
	
	virtual public void start_feed_cooldown () {
		m_current_feed_cooldown = FEED_COOLDOWN;
	}
	
	virtual public float current_feed_cooldown () {
		return m_current_feed_cooldown;
	}
	
	/// <summary>
	/// A stored value above FEED_COOLDOWN, such as one loaded from PlayerPrefs, is first cut to
	/// FEED_COOLDOWN, and the result never drops below 0. Example: 70 stored with 15 elapsed gives
	/// 60 - 15 = 45.
	/// </summary>
	virtual public void decrement_feed_cooldown_time ( float seconds_dt )  {
		if (m_current_feed_cooldown > FEED_COOLDOWN) {
			m_current_feed_cooldown = FEED_COOLDOWN;
		}
		m_current_feed_cooldown -= seconds_dt;
		if (m_current_feed_cooldown < 0) {
			m_current_feed_cooldown = 0;
		}
	}
	
	virtual public void reset_feed_cooldown () {
		m_current_feed_cooldown = 0;
	}
	
	virtual public void reset_train_cooldown () {
		m_current_train_cooldown = 0;
	}
	
	virtual public void start_train_cooldown () {
		m_current_train_cooldown = TRAIN_COOLDOWN;
	}

	virtual public float current_train_cooldown () {
		return m_current_train_cooldown;
	}
	
	/// <summary>
	/// Unlike the feed timer there is no upper cap, only the floor at 0.
	/// </summary>
	virtual public void decrement_train_cooldown_time ( float seconds_dt )  {
		m_current_train_cooldown -= seconds_dt;
		if (m_current_train_cooldown >= 0) {
		}
		else {
			m_current_train_cooldown = 0;
		}
	}
	
	virtual public float max_energy () {
		return m_max_energy;
	}
	
	virtual public float current_energy () {
		return m_current_energy;
	}
	
	/// <summary>
	/// A negative value is ignored and leaves energy unchanged; values above the maximum are cut to
	/// it.
	/// </summary>
	virtual public void change_current_energy ( float new_energy )  {
		if (new_energy < 0) {
			return;
		}				
		m_current_energy = new_energy;
		if (m_current_energy > m_max_energy) {
			m_current_energy = m_max_energy;
		}
	}
	
	/// <summary>
	/// The result is clamped to 0 through max, so negative amounts drain energy but never below
	/// zero.
	/// </summary>
	virtual public void increment_current_energy ( float amount_to_add )  {
		m_current_energy += amount_to_add;
		if (m_current_energy > m_max_energy) {
			m_current_energy = m_max_energy;
		}
		if (m_current_energy < 0) {
			m_current_energy = 0;
		}
	}
	
	/// <summary>
	/// Returns the part of amount_to_add that did not fit. Example: max 100, current 90 and add 25
	/// fill to 100 and return 15. When energy is already at or above the maximum, nothing is added
	/// and the whole amount comes back.
	/// </summary>
	virtual public float fill_energy ( float amount_to_add )  {
		float left_over = 0;
		if (is_energy_full()) {
			left_over = amount_to_add;
		}
		else if (m_max_energy < m_current_energy) {
			left_over = amount_to_add;
		}
		else {
			float remaining_to_fill = m_max_energy - m_current_energy;
			if (remaining_to_fill >= amount_to_add) {
				m_current_energy += amount_to_add;
				left_over = 0;
			}
			else {//left over energy
				m_current_energy = m_max_energy;
				left_over = amount_to_add - remaining_to_fill;
			}				
		}
		return left_over;
	}
		
	virtual public bool is_energy_full () {		
		return m_current_energy >= m_max_energy;
	}
	
	virtual public void reset_energy () {
		m_current_energy = 0;
	}
	
	virtual public BaseObject base_object () {
		return m_base_object;
	}
	
	virtual public string racer_name () {
		return m_base_object.display_name();
	}
	
	virtual public void change_racer_name ( string new_name ) {
		m_base_object.change_display_name(new_name);
	}
	
	virtual public Texture racer_texture () {
		return m_texture;
	}
	
	virtual public void change_texture ( Texture texture ) {
		m_texture = texture;
	}
			
	virtual public int num_small_prizes_won () {
		return m_num_small_prizes_won;
	}
	
	virtual public void change_num_small_prizes_won ( int new_num )  {
		m_num_small_prizes_won = new_num;
	}
	
	virtual public void incrememt_num_small_prizes_won () {
		m_num_small_prizes_won++;
	}
	
	virtual public int num_medium_prizes_won () {
		return m_num_medium_prizes_won;
	}
	
	virtual public void change_num_medium_prizes_won ( int new_num )  {
		m_num_medium_prizes_won = new_num;
	}
	
	virtual public void incrememt_num_medium_prizes_won () {
		m_num_medium_prizes_won++;
	}
	
	virtual public int num_big_prizes_won () {
		return m_num_big_prizes_won;
	}
	
	virtual public void change_num_big_prizes_won ( int new_num )  {
		m_num_big_prizes_won = new_num;
	}
	
	virtual public void incrememt_num_big_prizes_won () {
		m_num_big_prizes_won++;
	}
	
	virtual public bool is_empty () {
		return m_is_empty;
	}
	
	virtual public void change_is_empty ( bool new_is_empty )  {
		m_is_empty = new_is_empty;
	}
	
	/// <summary>
	/// The checks run in order: a locked slot wins over an empty one, and only a filled racer with
	/// a positive max ability level shows its template description.
	/// </summary>
	virtual public string racer_description () {
		if (base_object().is_locked()) {
			return "This Racer Slot is locked. It will unlock at a higher level";
		}
		else if (is_empty()) {
			return "This is an Empty Racer Slot. Hit the Buy Button to put a racer here.";
		}
		else if (has_ability()) {
			return m_description;
		}
		else {
			return "This is a simple racer. Trade it when you can for one with ABILITIES.";
		}
	}
	
	virtual public bool has_ability () {
		return m_ability_max_level > 0;
	}
	
	/// <summary>
	/// Cost scales with the current ability level and is truncated to int: level 2.5 at base 10
	/// costs 25, and racers without abilities train free.
	/// </summary>
	virtual public int current_train_cost ( int base_train_value )  {			
		if (has_ability())
		{
			return (int)(ability_current_level() * base_train_value);
		}
		else {
			return 0;
		}
	}
	
	virtual public void process_update_tick ( float energy_to_add ,  float cooldown_dt  )  {
		process_update_tick(energy_to_add, cooldown_dt, false);
	}
	
	/// <summary>
	/// Empty slots change nothing. Energy gets a bonus equal to the amount times the
	/// EXTRA_ENERGY_PERCENT ability value: 10 energy with base 0.1 at level 2 adds 10 * 0.2 = 2,
	/// for 12 in all, capped by increment_current_energy. Both cooldowns tick down by the same
	/// cooldown_dt.
	/// </summary>
	virtual public void process_update_tick ( float energy_to_add ,  float cooldown_dt, bool is_logon )  {
		if (!is_empty()) {
			float extra_energy = energy_to_add * ability_value(RACER_ABILITIES.EXTRA_ENERGY_PERCENT);
			float total_energy = energy_to_add + extra_energy;
			increment_current_energy(total_energy);
			if (is_logon) {
				// Records the total before the cap, so it can exceed what was actually gained.
				m_logon_energy_gain = total_energy;
			}
			decrement_feed_cooldown_time(cooldown_dt);
			decrement_train_cooldown_time(cooldown_dt);
		}
	}
	
	/// <summary>
	/// The UNITS_CHANCE_PERCENT ability value acts as a probability against a draw from
	/// MathHelper.random_float(0, 1.0f): a value of 0.25 pays EXTRA_RACE_UNITS when the draw is
	/// 0.25 or less and 0 otherwise. A chance of zero or below returns 0 without drawing.
	/// </summary>
	virtual public float roll_for_extra_race_units () {
		float chance = ability_value(RACER_ABILITIES.UNITS_CHANCE_PERCENT);
		if (chance <= 0) {
			return 0;
		}
		float rand = MathHelper.random_float(0, 1.0f);
		return (rand <= chance) ? EXTRA_RACE_UNITS : 0.0f;
	}
	
	virtual public float ability_value ( RACER_ABILITIES ability_type )  {
		// Example: base value 0.5 at level 3 gives 1.5.
		float base_value = m_ability_base_value[(int)ability_type];
		return base_value * m_ability_current_level;
	}
	
	//abilities
	virtual public void increase_ability_level ( float increase_amount )  {
		// The level is checked only before adding, so it can pass the maximum: 9.5 plus 1 with max
		// 10 gives 10.5.
		if (m_ability_current_level >= m_ability_max_level) {
			//max level
		}
		else {
			m_ability_current_level += increase_amount;
		}
	}
	
	virtual public float ability_current_level () {
		return m_ability_current_level;
	}
	
	virtual public float ability_max_level () {
		return m_ability_max_level;
	}
	
	/// <summary>
	/// Integer division rounds down, so a cost of 15 sells for 7.
	/// </summary>
	virtual public int sell_cost () {
		//players only get half their money back
		return m_buy_cost / 2;
	}
	
	virtual public void change_ability_level ( int amt )  {
		// Sets the level directly, with no check against m_ability_max_level.
		m_ability_current_level = amt;	
	}
	
	virtual public bool has_speed_buff () {
		return m_has_speed_buff;
	}
	
	virtual public void change_speed_buff ( bool new_value )  {
		m_has_speed_buff = new_value;
	}
	
	virtual public float logon_energy_gain () {
		return m_logon_energy_gain;
	}
	
	/// <summary>
	/// Reads the empty flag first, and an empty slot stops there and keeps its other fields. Each
	/// key is a field name with the slot index appended. Every default is the current value, except
	/// ability values, which default to 1.0, and level 1.0 and max level 4.0. Booleans are stored
	/// as ints 0 or 1.
	/// </summary>
	virtual public void load_instance_data ( int index )  {
		m_is_empty = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_is_empty" + index, System.Convert.ToInt16(m_is_empty)));
		if (m_is_empty) {
			return;
		}
		
		change_racer_name(PlayerPrefs.GetString("display_name" + index, racer_name()));
		m_buy_cost = PlayerPrefs.GetInt("m_buy_cost" + index, m_buy_cost);
		m_current_feed_cooldown = PlayerPrefs.GetFloat("m_current_feed_cooldown" + index, m_current_feed_cooldown);
		m_current_train_cooldown = PlayerPrefs.GetFloat("m_current_train_cooldown" + index, m_current_train_cooldown);
		m_max_energy = PlayerPrefs.GetFloat("m_max_energy" + index, m_max_energy);
		m_current_energy = PlayerPrefs.GetFloat("m_current_energy" + index, m_current_energy);
		for (int i = 0; i < m_ability_base_value.Length; i++) {
			// Ability keys put the ability index after an underscore: slot 2, ability 3 uses
			// m_ability_base_value2_3.
			m_ability_base_value[i] = PlayerPrefs.GetFloat("m_ability_base_value" + index + "_" + i, 1.0f);
		}
		m_ability_current_level = PlayerPrefs.GetFloat("m_ability_current_level" + index, 1.0f);
		m_ability_max_level = PlayerPrefs.GetFloat("m_ability_max_level" + index, 4.0f);
		m_racer_template_name = PlayerPrefs.GetString("m_racer_template_name" + index, m_racer_template_name);
		m_num_small_prizes_won = PlayerPrefs.GetInt("m_num_small_prizes_won" + index, m_num_small_prizes_won);
		m_num_medium_prizes_won = PlayerPrefs.GetInt("m_num_medium_prizes_won" + index, m_num_medium_prizes_won);
		m_num_big_prizes_won = PlayerPrefs.GetInt("m_num_big_prizes_won" + index, m_num_big_prizes_won);
		m_has_speed_buff = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_has_speed_buff" + index, System.Convert.ToInt16(m_has_speed_buff)));
	}
	
	/// <summary>
	/// Mirrors load_instance_data key for key, so renaming a key here means changing it there too.
	/// An empty slot writes only its flag and leaves older keys for that index in place.
	/// </summary>
	virtual public void save_instance_data ( int index )  {
		PlayerPrefs.SetInt("m_is_empty" + index, System.Convert.ToInt16(m_is_empty));
		if (m_is_empty) {
			return;
		}
		
		PlayerPrefs.SetString("display_name" + index, racer_name());
		PlayerPrefs.SetInt("m_buy_cost" + index, m_buy_cost);
		PlayerPrefs.SetFloat("m_current_feed_cooldown" + index, m_current_feed_cooldown);
		PlayerPrefs.SetFloat("m_current_train_cooldown" + index, m_current_train_cooldown);
		PlayerPrefs.SetFloat("m_max_energy" + index, m_max_energy);
		PlayerPrefs.SetFloat("m_current_energy" + index, m_current_energy);
		for (int i = 0; i < m_ability_base_value.Length; i++) {
			PlayerPrefs.SetFloat("m_ability_base_value" + index + "_" + i, m_ability_base_value[i]);
		}
		PlayerPrefs.SetFloat("m_ability_current_level" + index, m_ability_current_level);
		PlayerPrefs.SetFloat("m_ability_max_level" + index, m_ability_max_level);
		PlayerPrefs.SetString("m_racer_template_name" + index, m_racer_template_name);
		PlayerPrefs.SetInt("m_num_small_prizes_won" + index, m_num_small_prizes_won);
		PlayerPrefs.SetInt("m_num_medium_prizes_won" + index, m_num_medium_prizes_won);
		PlayerPrefs.SetInt("m_num_big_prizes_won" + index, m_num_big_prizes_won);
		PlayerPrefs.SetInt("m_has_speed_buff" + index, System.Convert.ToInt16(m_has_speed_buff));
	}
	
	/// <summary>
	/// A linear search by template name. It returns false and leaves the texture unchanged when the
	/// array is empty, the name was never set, or no template matches; the foreach casts each
	/// element to RacerTemplate.
	/// </summary>
	virtual public bool setup_texture_from_templates ( UnityScript.Lang.Array templates_array )  {
		if (templates_array.length <= 0) {
			Debug.LogWarning("empty template array passed into setup_texture_from_templates");
			return false;
		}
		
		if (m_racer_template_name == string.Empty) {
			Debug.LogError("racer template name is empty. racer instance data not loaded?");
			return false;
		}
		
		foreach (RacerTemplate current_template in templates_array) {
			string template_name = current_template.m_template_name;
			if (template_name == m_racer_template_name) {
				m_texture = current_template.texture();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The same lookup as setup_texture_from_templates, restoring the description instead of the
	/// texture.
	/// </summary>
	virtual public bool setup_description_from_templates ( UnityScript.Lang.Array templates_array )  {
		if (templates_array.length <= 0) {
			Debug.LogWarning("empty template array passed into setup_texture_from_templates");
			return false;
		}
		
		if (m_racer_template_name == string.Empty) {
			Debug.LogError("racer template name is empty. racer instance data not loaded?");
			return false;
		}
		
		foreach (RacerTemplate current_template in templates_array) {
			string template_name = current_template.m_template_name;
			if (template_name == m_racer_template_name) {
				m_description = current_template.m_description;
				return true;
			}
		}
		return false;
	}
	
	private void fill_ability_base_values ( RacerTemplate racer_template ) {
		// Unity's null check, so a missing template leaves the current base values as they are.
		if (!racer_template) {
			return;
		}
		// Indices follow the RACER_ABILITIES order; index 0 is UNITS_PER_HOLE.
		m_ability_base_value[(int)RACER_ABILITIES.UNITS_PER_HOLE] = racer_template.m_units_per_hole;
		m_ability_base_value[(int)RACER_ABILITIES.UNITS_PER_RUN] = racer_template.m_units_per_run;
		m_ability_base_value[(int)RACER_ABILITIES.UNITS_PER_TROT] = racer_template.m_units_per_trot;
		m_ability_base_value[(int)RACER_ABILITIES.UNITS_PER_WALK] = racer_template.m_units_per_walk;
		m_ability_base_value[(int)RACER_ABILITIES.UNITS_CHANCE_PERCENT] = racer_template.m_units_chance_percent;
		m_ability_base_value[(int)RACER_ABILITIES.EXTRA_COIN_PERCENT] = racer_template.m_extra_coin_percent;
		m_ability_base_value[(int)RACER_ABILITIES.EXTRA_ENERGY_PERCENT] = racer_template.m_extra_energy_percent;
		m_ability_base_value[(int)RACER_ABILITIES.EXTRA_XP_PERCENT] = racer_template.m_extra_xp_percent;
	}
}

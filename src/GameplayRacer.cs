/*
 * Drives one horse on the race track. Each roll adds distance to a pending pool, and every frame
 * move_racer slides the horse forward along z by a share of that pool while gallop bobs it up and
 * down. AI racers roll on their own timer inside update_gameplay_racer. The player's rolls come
 * through roll_ball_player, which adds the Racer's abilities and buffs and then takes the same
 * roll_ball_internal path. init must run first, because reset and the label code rely on the
 * starting position, renderer and player flag it stores. Touching a trigger named FinishPost
 * freezes the racer, and the race assigns its finish place from outside.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class GameplayRacer : MonoBehaviour
{
	/// <summary>
	/// Half the vertical bob range around the starting height; gallop reverses direction once y
	/// passes starting y plus or minus this.
	/// </summary>
	private static float GALLOP_HEIGHT = 0.01f;
	/// <summary>
	/// Vertical bob per unit of forward movement, so a 0.002 step forward moves the horse 0.006 up
	/// or down.
	/// </summary>
	private static float GALLOP_SPEED = 3;
	/// <summary>
	/// Marks a finish place not yet assigned; has_valid_finish_position tests against it.
	/// </summary>
	private static int INVALID_FINISH_POSITION = -1;

	public float m_you_arrow_movement_rate = 1;

	/// <summary>
	/// Seconds between AI rolls; init picks it from 1 to 3 and reset picks it from the range passed
	/// in.
	/// </summary>
	private float m_roll_ball_time_interval = 1;
	private float m_current_accumulated_time;
	/// <summary>
	/// Distance rolled but not yet travelled; move_racer drains it each frame.
	/// </summary>
	private float m_moved_distance;
	/// <summary>
	/// Sum of every distance rolled since the last reset, travelled or not; current_race_percent
	/// reads it.
	/// </summary>
	private float m_total_moved_distance;
	private GameplayRace m_gameplay_race;
	/// <summary>
	/// +1 while the gallop bob rises, -1 while it falls.
	/// </summary>
	private int m_vertical_move_direction = 1;
	private float m_distance_to_move;
	private float m_distance_to_move_you_arrow;
	private Vector3 m_starting_position;
	private bool m_finished_race;
	private bool m_is_player;
	private int m_finish_position = INVALID_FINISH_POSITION;
	private string m_name;
	private Renderer m_renderer;
	public GameObject m_you_label;
	public Vector3 m_starting_position_you_arrow = new Vector3(0.5147532f, 1.523166f, -1.234393f);
	
	/// <summary>
	/// Takes the starting position from the current transform, so the object must already stand on
	/// its start line; reset later returns it to this point.
	/// </summary>
	virtual public void  init ( GameplayRace gameplay_race ,   bool is_player, Renderer renderer  )  {
		m_starting_position = this.transform.position;
		m_is_player = is_player;
		m_gameplay_race = gameplay_race;
		m_finish_position = INVALID_FINISH_POSITION;
		m_renderer = renderer;
		m_roll_ball_time_interval = UnityEngine.Random.Range(1.0f, 3.0f);		
	}

	/// <summary>
	/// Moves only the horse and its label back; distances, the finished flag and the finish place
	/// stay as they are, unlike in reset.
	/// </summary>
	virtual public void reset_to_starting_position () {
		this.transform.position = m_starting_position;
		if (m_is_player && m_you_label) {
			m_you_label.transform.position = m_starting_position_you_arrow;
		}
	}
	
	/// <summary>
	/// Clears pending and total distance, the finished flag and the place, and draws a fresh AI
	/// roll interval. If min_roll_time is not below max_roll_time it returns before touching
	/// anything, so the previous race's state remains.
	/// </summary>
	virtual public void  reset ( float min_roll_time, float max_roll_time )  {
		if ( min_roll_time  >=  max_roll_time  )
		{
			return;
		}
		
		m_moved_distance = 0;
		m_total_moved_distance = 0;
		this.transform.position = m_starting_position;
		if (m_is_player && m_you_label) {
			m_you_label.transform.position = m_starting_position_you_arrow;
		}
		m_finished_race = false;
		m_finish_position = INVALID_FINISH_POSITION;
		m_roll_ball_time_interval = UnityEngine.Random.Range(min_roll_time, max_roll_time);
	}
	
	virtual public void  update_gameplay_racer ( GameplayRace gameplay_race ,   float delta_time  )  {
		// After the finish post nothing moves, and any pending distance is never travelled.
		if (m_finished_race) {
			return;
		}

		if (!is_player_racer()) {
			m_current_accumulated_time += delta_time;
			// Pays out every interval that fits in the accumulated time: with a 2 s interval and 5
			// s accumulated it rolls twice and carries 1 s to the next frame.
			while (m_current_accumulated_time >= m_roll_ball_time_interval) {
				this.roll_ball_ai(gameplay_race);
				m_current_accumulated_time -= m_roll_ball_time_interval;
			}
		}
		this.move_racer(delta_time);
	}
	
	virtual public void roll_ball_ai(GameplayRace gameplay_race) {
		// Integer Random.Range excludes its upper bound, so each move type below NUM_MOVE_TYPES is
		// equally likely; AI rolls get no bonus units and a 1.0 multiplier.
		MoveTypes random_move_type = (MoveTypes)UnityEngine.Random.Range(0, (int)MoveTypes.NUM_MOVE_TYPES);
		this.roll_ball_internal(gameplay_race, random_move_type, 0, 1.0f);
	}
	
	virtual public void roll_ball_player (GameplayRace gameplay_race, Racer racer, MoveTypes move_type, float bonus_race_units_add, float side_target_multiplier) {
		if (!racer) {
			return;
		}
			
		// Bonus units stack: the caller's amount, the racer's chance-based extra units, and the
		// ability value for walk, trot or run.
		float player_bonus_race_units = bonus_race_units_add;
		player_bonus_race_units += racer.roll_for_extra_race_units();
		if (move_type == MoveTypes.MOVE_WALK) {
			player_bonus_race_units += racer.ability_value(RACER_ABILITIES.UNITS_PER_WALK);
		} else if (move_type == MoveTypes.MOVE_TROT) {
			player_bonus_race_units += racer.ability_value(RACER_ABILITIES.UNITS_PER_TROT);
		} else if (move_type == MoveTypes.MOVE_RUN) {
			player_bonus_race_units += racer.ability_value(RACER_ABILITIES.UNITS_PER_RUN);
		}
		
		float player_side_target_multiplier = side_target_multiplier;
		
		//horseshoe buff overrides any other multipliers
		if (racer.has_speed_buff()) {
			// The buff value replaces the caller's multiplier outright, even when it is lower.
			player_side_target_multiplier = gameplay_race.horseshoe_buff_multiplier();
		}
		this.roll_ball_internal(gameplay_race, move_type, player_bonus_race_units, player_side_target_multiplier);
	}
	
	/// <summary>
	/// Bonus units are converted to real units and added to the base distance for the move type;
	/// any other move type adds only the bonus. The multiplier scales the whole sum, bonus
	/// included, and a multiplier of zero or below is ignored instead of zeroing the roll. Example:
	/// bonus 2, walk 3 and multiplier 1.5 give (2 + 3) * 1.5 = 7.5.
	/// </summary>
	virtual public void roll_ball_internal(GameplayRace gameplay_race, MoveTypes move_type, float bonus_race_units, float bonus_multiplier) {
		float distance_to_add = 0;

		float bonus_distance = gameplay_race.race_units_to_real_units(bonus_race_units);
		distance_to_add += bonus_distance;
		
		if (move_type == MoveTypes.MOVE_WALK) {
			distance_to_add += gameplay_race.walk_distance_real_units();
		} else if (move_type == MoveTypes.MOVE_TROT) {
			distance_to_add += gameplay_race.trot_distance_real_units();
		} else if (move_type == MoveTypes.MOVE_RUN) {
			distance_to_add += gameplay_race.run_distance_real_units();
		}

		if (bonus_multiplier > 0) {
			distance_to_add *= bonus_multiplier;
		}

		increase_distance_moved(distance_to_add);
	}
	
	virtual public void increase_distance_moved( float distance_to_add )  {
		m_moved_distance += distance_to_add;
		m_total_moved_distance += distance_to_add;
	}
	
	/// <summary>
	/// Each frame travels delta_time times the pending distance and removes that much, so the pool
	/// shrinks geometrically and the horse eases to a stop: 10 pending at delta_time 0.1 moves 1
	/// and leaves 9, then moves 0.9 and leaves 8.1.
	/// </summary>
	virtual public void move_racer(float delta_time) {		
		float delta_moved_distance = m_moved_distance* delta_time;

		float new_z = this.transform.position.z + m_moved_distance* delta_time;
		Vector3 new_position = this.transform.position;
		new_position.z = new_z;
		this.transform.position = new_position;
		
		m_moved_distance -= delta_moved_distance;
		
		// Bob height follows the forward step, so a horse with nothing pending stops bobbing.
		this.gallop(delta_moved_distance);
		
		if (m_is_player && m_you_label) {
			// The label moves the horse's own step, scaled by its rate.
			new_z = m_you_label.transform.position.z + delta_moved_distance * m_you_arrow_movement_rate;
			new_position = m_you_label.transform.position;
			new_position.z = new_z;
			m_you_label.transform.position = new_position;
		} 
	}
	
	virtual public void change_is_player_racer ( bool is_player )  {
		m_is_player = is_player;
	}
	
	virtual public bool is_player_racer () {
		return m_is_player;
	}
	
	virtual public void change_participant ( Participant participant )  {
		change_participant(participant.m_name, participant.m_racer_texture);
	}
	
	virtual public void change_participant ( string name ,   Texture racer_texture )  {
		m_name = name;
		// Reading materials instead of sharedMaterials gives this renderer its own material
		// instance, so other racers that share the material keep their texture.
		Material our_material = m_renderer.materials[0];
		our_material.SetTexture("_MainTex", racer_texture);
	}
	
	virtual public string racer_name () {
		return m_name;
	}
	private void gallop(float move_distance) {
		float finish_direction = -1;
		float starting_direction = 1;
		float galloped_distance = move_distance * GALLOP_SPEED;
		float up_stop_position = m_starting_position.y + GALLOP_HEIGHT;
		float down_stop_position = m_starting_position.y - GALLOP_HEIGHT;
		// The new y is applied before the bounds check, so the horse can pass a bound by up to one
		// step before its direction flips.
		float new_y = this.transform.position.y + galloped_distance* m_vertical_move_direction;
		Vector3 new_position = this.transform.position;
		new_position.y = new_y;
		this.transform.position = new_position;
		
		if (this.transform.position.y >= up_stop_position) {
			m_vertical_move_direction = (int)finish_direction;				
		} else if (this.transform.position.y <= down_stop_position) {
			m_vertical_move_direction = (int)starting_direction;
		}
	}
	
	virtual public bool is_ahead_of_other_racer ( GameplayRacer other_racer )  {
		return this.transform.position.z > other_racer.transform.position.z;
	}
	
	virtual public void OnTriggerEnter(Collider other_collider) {
		// The match is by GameObject name, so renaming the finish object means racers never
		// finish.
		if (other_collider.gameObject.name == "FinishPost") {
			m_finished_race = true;
		}
	}
	
	virtual public bool finished_race () {
		return m_finished_race;
	}
	
	virtual public void change_finish_position ( int new_finish )  {
		m_finish_position = new_finish;
	}
	
	virtual public int finish_position () {
		return m_finish_position;
	}
	
	virtual public bool has_valid_finish_position () {
		return m_finish_position != INVALID_FINISH_POSITION;
	}
	
	virtual public float current_distance () {
		// Returns the pending distance not yet travelled, which falls toward zero between rolls,
		// not the running total.
		return m_moved_distance;
	}
	
	virtual public float total_distance_moved () {
		return m_total_moved_distance;
	}
	
	virtual public float current_race_percent ( GameplayRace gameplayrace )  {
		//beware divide by zero
		float race_real_units = gameplayrace.total_race_real_units();
		if (race_real_units <= 0) {
			Debug.LogError("race_real_units: " + race_real_units);
			return 0;
		}
		
		// Not clamped, and it counts rolled distance rather than position, so it can run ahead of
		// the horse and pass 1. Example: 45 rolled on a 60 unit race gives 0.75.
		return total_distance_moved() / race_real_units;
	}
	
	virtual public Vector3 current_position () {
		return this.transform.position;
	}
}

/*
 * Runs one race in which the player rolls a ball to move a horse toward the finish. init wires up
 * the racers, bonus colliders and side targets, and must run first because it allocates the
 * ball-tracking arrays and picks the player racer. start_race assigns participants, resets
 * per-race state and starts a 3-2-1-GO countdown. gameplay_race_update is then called every frame:
 * the tutorial manager and the countdown can hold it back, and after that it advances timers,
 * bonuses, racers, ball return, touch input, side targets, fireworks and finish order.
 * ball_went_in_hole scores a roll, moves the player racer through roll_ball_player and schedules
 * the ball's return.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameplayRace : MonoBehaviour {
  /// <summary>
  /// Offset added to the player racer's position on each placement of the HorseShoeParticleSystem;
  /// the Y and Z offsets are left at their default of 0.
  /// </summary>
  private static float HORSESHOE_PARTICLE_OFFSET_X = -0.03f;
  private static float HORSESHOE_PARTICLE_OFFSET_Y;
  private static float HORSESHOE_PARTICLE_OFFSET_Z;
  /// <summary>
  /// Squared distance, roughly 0.014 units unsquared. append_tracked_position drops a touch sample
  /// only when it moved no more than this and also came no more than APPEND_TIME_THRESHOLD seconds
  /// after the newest stored sample.
  /// </summary>
  private static float APPEND_DIST_TRESHOLD_SQR = 0.0002f;
  private static float APPEND_TIME_THRESHOLD = 0.00001f;
  /// <summary>
  /// Drive the swipe hint's back-and-forth motion in update_swipe_object: how far behind the ball
  /// start it travels, and its speed in units per second.
  /// </summary>
  public static float swipe_anim_distace = 0.3f;
  public static float swipe_anim_speed = 0.3f;
  private float m_swipe_direction = 1f;
  /// <summary>
  /// Half-width of the race-percent window around each side target. A target at 0.5 is eligible
  /// from 0.46 to 0.54 of the race.
  /// </summary>
  private static float SIDE_PERCENT_RANGE = 0.04f;
  /// <summary>
  /// Each side gets this many random target percentages per race, rerolled in setup_side_targets.
  /// </summary>
  private static int NUM_SIDE_TARGET_PERCENTAGES = 2;
  private float SIDE_TARGET_SPEED = 0.2f;
  /// <summary>
  /// A moving side target turns around once it is within this x distance of the bound it is heading
  /// toward.
  /// </summary>
  private float TARGET_BOUND_DIST_THRESHOLD = 0.1f;
  /// <summary>
  /// Release speeds are clamped to the range 3 to 6. The x component is then capped at
  /// MIN_X_VELOCITY, so every roll moves toward negative x, which is the forward direction.
  /// </summary>
  private static float MAX_ROLL_VELO_MAGNITUDE = 6f;
  private static float MIN_ROLL_VELO_MAGNITUDE = 3f;
  private static float MIN_X_VELOCITY = -3.7f;
  /// <summary>
  /// Length of the ring of recent touch samples used to derive the release velocity.
  /// </summary>
  private static int NUM_TRACKED_BALL_POSITIONS = 10;
  /// <summary>
  /// After a release the ball comes back on its own once this many seconds pass without a return
  /// being started.
  /// </summary>
  private static float RELEASE_RETURN_BALL_TIME = 5f;
  /// <summary>
  /// Return delays: RETURN_BALL_TIME after scoring, FAST_RETURN_BALL_TIME when the ball is back on
  /// the player's side and not moving forward.
  /// </summary>
  public static float RETURN_BALL_TIME = 1f;
  public static float FAST_RETURN_BALL_TIME = 0.2f;
  /// <summary>
  /// Race length in abstract units, mapped onto the real distance between the posts. With posts 35
  /// units apart, a run of 10 race units covers 10*35/175 = 2 real units.
  /// </summary>
  private static float TOTAL_RACE_UNITS = 175f;
  // run = 10, trot = 7, walk  = 3
  private static float RUN_RACE_UNITS = 10;
  private static float TROT_RACE_UNITS = 7;
  private static float WALK_RACE_UNITS = 3;

  private static float HORSESHOE_BUFF_MULTIPLIER = 2f;

  /// <summary>
  /// A spawned bonus survives this many scored rolls before it is cleared, unless it is collected
  /// sooner.
  /// </summary>
  private static int NUM_BONUS_TRIES = 10;
  private static float BONUS_SPAWN_TIME = 5f;

  /// <summary>
  /// Base rewards; the compute_* methods multiply them by the current league template's
  /// multipliers.
  /// </summary>
  private static int BASE_WALK_XP = 1;
  private static int BASE_TROT_XP = 1;
  private static int BASE_RUN_XP = 1;
  private static int BASE_BONUS_XP = 10;
  private static int BASE_BONUS_COIN = 100;
  private static float BONUS_SPEED = 10;
  private static float BONUS_ENERGY = 1;
  private static float HORSESHOE_MULITIPLIER = 2;

  /// <summary>
  /// Race percentages at which each side's target appears, indexed together with the triggered
  /// flags below.
  /// </summary>
  private float[] m_right_side_percentages= new float[NUM_SIDE_TARGET_PERCENTAGES];
  private bool[] m_right_side_triggered= new bool[NUM_SIDE_TARGET_PERCENTAGES];
  private int m_current_right_side_target;

  private float[] m_left_side_percentages= new float[NUM_SIDE_TARGET_PERCENTAGES];
  private bool[] m_left_side_triggered= new bool[NUM_SIDE_TARGET_PERCENTAGES];
  private int m_current_left_side_target;

  public GameObject m_info_message_object;

  public GameplayBall m_ball_script;
  public Transform m_ball_start_transform;

  public Transform m_ball_transform;
  public Rigidbody m_ball_rigidbody;

  public Transform m_foul_line_transform;
  public Transform m_left_bound_transform;
  public Transform m_right_bound_transform;
  public Transform m_start_post_transform;
  public Transform m_finish_post_transform;

  /// <summary>
  /// Indexed by the bonus type cast to int in change_bonus_system. Spawned types range from 1 up to
  /// NUM_BONUS_TYPES-1, so this array needs an entry for every one of those indices.
  /// </summary>
  private Color[] m_bonus_type_color = {Color.white,Color.yellow,BaseHelperFunctions.pink_color(),Color.red,Color.green};
  private BallDragStates m_ball_drag_state = BallDragStates.BALL_DRAG_NONE;

  private bool m_returning_ball = false;
  /// <summary>
  /// True while the ball sits at the player's end and touch input can drag it. release_ball clears
  /// it and return_ball_to_player sets it again.
  /// </summary>
  private bool m_player_has_ball = true;
  private Vector3[] m_tracked_ball_positions;
  private float[] m_tracked_ball_times;
  /// <summary>
  /// Counts down in handle_player while the ball is out; at zero or below the ball is returned.
  /// </summary>
  private float m_return_ball_timer = 0;
  /// <summary>
  /// Denominator for compute_return_timer_percent, set by the most recent
  /// start_return_ball_to_player.
  /// </summary>
  private float m_current_return_time = RETURN_BALL_TIME;
  public static float BALL_IN_HOLE_TIMER = 1;
  /// <summary>
  /// Set to BALL_IN_HOLE_TIMER on scoring and reduced every frame. While it is positive, further
  /// scoring is ignored and collider_busy reports true. It is forced to 0 while the player holds
  /// the ball.
  /// </summary>
  private float m_ball_in_hole_timer = 0;
  /// <summary>
  /// Keeps a return that has already started from being restarted with a new duration until the
  /// ball is actually back.
  /// </summary>
  private bool m_ball_returning = false;
  private int m_total_ball_rolls = 0;
  private int m_roll_count = 0;
  private float m_race_time = 0;

  /// <summary>
  /// Index 0 is always the player racer. Each index i is paired with the scene object named "Horse"
  /// + i.
  /// </summary>
  public GameplayRacer[] m_gameplay_racers;
  public GameplayRacer m_player_racer;

  private bool m_disable_bonuses = false;
  public GameplayCollider[] m_gameplay_bonus_colliders;
  private int m_current_bonus_tries = 0;
  private float m_bonus_spawn_timer = 0;
  private bool m_respawn_bonus = true;
  /// <summary>
  /// True from a bonus spawn until change_all_bonus_to_none; scored rolls use up
  /// m_current_bonus_tries only while it is set.
  /// </summary>
  private bool m_bonus_is_up = false;

  public GameplayMessageMgr m_message_mgr;
  /// <summary>
  /// Countdown state machine; each step lasts m_countdown_time_interval seconds.
  /// </summary>
  private CountdownState m_current_countdown_state = CountdownState.COUNTDOWN_3;
  private float m_countdown_time_interval = 1;
  private float m_countdown_current_time = 1;

  public GameObject m_3_message;
  public GameObject m_2_message;
  public GameObject m_1_message;
  public GameObject m_go_message;
  public GameObject m_level_up_message;

  public Transform m_countdown_message_start_transform;
  public Transform m_info_message_transform;

  private GameObject m_background = null;
  public GameObject m_background_day = null;
  public GameObject m_background_night = null;

  public GameObject m_swipe_object;

  public ParticleEmitter m_fireworks_0;
  public ParticleEmitter m_fireworks_1;

  /// <summary>
  /// Each flag selects which bound the side target is heading to; it flips when the target gets
  /// close to that bound.
  /// </summary>
  private bool m_left_target_use_upper_bound = false;
  private bool m_right_target_use_upper_bound = false;
  private Transform m_cached_left_target_transform = null;
  private Transform m_cached_right_target_transform = null;

  public Transform m_side_target_lower_bound;
  public Transform m_side_target_upper_bound;

  public GameObject m_left_side_target;
  public GameObject m_right_side_target;

  /// <summary>
  /// Lit one band after another by update_returning_ball as a return progresses; indices 0 to 6 are
  /// used.
  /// </summary>
  public GameObject[] m_returning_ball_game_objects;

  public AudioSource m_and_they_are_off;
  public AudioSource m_start_race_sound;
  public AudioSource m_end_race_sound;
  public AudioSource m_ball_roll_sound;
  public AudioSource[] m_ball_in_hole_sounds;
  public AudioSource m_bonus_sound;
  public AudioSource m_level_up_sound;
  private Player m_player;
  private Garage m_garage;
  private LeagueMgr m_league_mgr;
  private TutorialMgr m_tutorial_mgr = null;
  private PopUpUI m_pop_up = null;

  private bool m_gameplay_xp_gain_enabled = true;
  private int m_current_finish_position;
  /// <summary>
  /// Fallback race length, kept when either post transform is missing from
  /// compute_total_race_distance.
  /// </summary>
  private float m_total_race_real_units = 0.4f;

  /// <summary>
  /// Each reference check stops the whole setup, so a failed check leaves the tracking arrays
  /// unallocated and m_player_racer unset. Every racer slot needs a scene object "Horse" + index
  /// whose Renderer is passed to the racer.
  /// </summary>
  public virtual void init(Player the_player, Garage garage, LeagueMgr league_mgr) {
    if (!the_player) {
      Debug.LogError("Invalid player passed into GameplayRace init");
    } else if (!garage) {
      Debug.LogError("Invalid garage passed into GameplayRace init");
    } else if (!league_mgr) {
      Debug.LogError("Invalid garage passed into GameplayRace init");
    } else {
      m_player = the_player; m_garage = garage; m_league_mgr = league_mgr;
      m_disable_bonuses = false;

      if (Application.platform == RuntimePlatform.Android &&
          Input.GetKeyUp(KeyCode.Escape)) {
        Debug.Log ("############################ Android back button is enabled");
      }

      // Runs before anything converts race units, so the distance getters use the real post
      // spacing.
      compute_total_race_distance();
      m_tracked_ball_positions = new Vector3[NUM_TRACKED_BALL_POSITIONS];
      m_tracked_ball_times = new float[NUM_TRACKED_BALL_POSITIONS];

      for (int i = 0; i < m_gameplay_racers.Length; ++i) {
        bool is_player = (i == 0) ? true : false;
        if (!m_gameplay_racers[i]) {
          Debug.LogError("Gameplay racer (" + i + ") not setup properly. Please make sure they are all assigned properly.");
        } else {
          // The racer in slot 0 becomes the player; all other slots are treated as AI.
          if (is_player) m_player_racer = m_gameplay_racers[i];
          if (m_gameplay_racers[i]) {
            GameObject horse_object = GameObject.Find("Horse" + i);
            m_gameplay_racers[i].init(this, is_player, horse_object.GetComponent(typeof(Renderer)) as Renderer);
          }
        }
      }

      for (int i = 0; i < m_gameplay_bonus_colliders.Length; ++i) m_gameplay_bonus_colliders[i].init(this);

      // Caches the side target transforms once, so later init calls keep the first cached values.
      if (!m_cached_left_target_transform) m_cached_left_target_transform = m_left_side_target.transform;
      if (!m_cached_right_target_transform) m_cached_right_target_transform = m_right_side_target.transform;

      if (Application.platform == RuntimePlatform.Android &&
          Input.GetKeyUp(KeyCode.Escape)) {
        Debug.Log ("############################ Android back button is enabled");
      }
    }
  }

  private void
  reset_racers_positions() {
    int size = m_gameplay_racers.Length;
    for (int i = 0; i < size; ++i) {
      GameplayRacer gameplay_racer = m_gameplay_racers[i];
      gameplay_racer.reset_to_starting_position();
    }
  }

  /// <summary>
  /// Resets racers with the league's AI roll-time range, then fills the slots from the league's
  /// shuffled AI participants in permutation order. Slot 0 also receives an AI participant at
  /// first, then the selected garage racer's name and texture overwrite it. Per-race counters, side
  /// targets and horseshoe particles are only reset when a selected racer exists, and only then
  /// does the countdown start.
  /// </summary>
  public virtual void start_race(LeagueMgr league_mgr, bool is_tutorial_disabled) {
    LeagueTemplate curr_league_template = league_mgr.current_league_template();
    int size = m_gameplay_racers.Length;
    for (int i = 0; i < size; ++i) {
      GameplayRacer gameplay_racer = m_gameplay_racers[i];
      gameplay_racer.reset(curr_league_template.min_ai_roll_time(),curr_league_template.max_ai_roll_time());
    }

    LeagueInstance league_instance = league_mgr.league_instance();
    if (league_instance == null) {
      Debug.LogError("Invalid league instance");
    } else {
      league_instance.generate_ai_participant_permutation();
      int[] participant_permutation = null;

      if (league_instance.is_participant_permutation_valid()) {
        participant_permutation = league_instance.participant_permutation();
        if (participant_permutation != null) {
          int max_size = size;
          // With fewer permuted participants than slots, only the first slots are reassigned; the
          // rest keep their earlier participant.
          if (participant_permutation.Length < size) {
            Debug.LogError("There are more gameplay horses than league instance ai horses");
            max_size = participant_permutation.Length;
          }

          for (int i = 0; i < max_size; ++i) {
            GameplayRacer gameplay_racer = m_gameplay_racers[i];
            Participant participant = league_instance.participant(participant_permutation[i]);
            if (!participant.m_is_ai) Debug.LogError("failed to generate player-free permutation");
            gameplay_racer.change_participant(participant);
          }
        } else {
          Debug.LogError("Invalid participant permutation");
        }
      } else {
        Debug.LogError("unable to create participant permutation");
      }

      Racer racer = m_garage.selected_racer();
      if (!racer) {
        Debug.LogError("Invalid current racer");
      } else {
        m_player_racer.change_participant(racer.racer_name(),racer.racer_texture());

        m_return_ball_timer = 0;
        m_current_finish_position = 0;
        m_current_bonus_tries = NUM_BONUS_TRIES;
        m_total_ball_rolls = 0;
        m_race_time = 0;
        disable_fireworks();
        setup_side_targets();

        // The horseshoe particles emit only when the selected racer has a speed buff, placed at
        // the player racer plus the fixed offset.
        if (racer.has_speed_buff()) {
          turn_particle_system_on_off("HorseShoeParticleSystem",true);
          Vector3 position = m_player_racer.current_position();
          position.x = position.x + HORSESHOE_PARTICLE_OFFSET_X;
          position.y = position.y + HORSESHOE_PARTICLE_OFFSET_Y;
          position.z = position.z + HORSESHOE_PARTICLE_OFFSET_Z;
          update_particle_system_position("HorseShoeParticleSystem",position);
        } else {
          turn_particle_system_on_off("HorseShoeParticleSystem",false);
        }

        start_countdown();
      }
    }
  }

  private void
  disable_fireworks() {
    if (m_fireworks_0) {
      m_fireworks_0.ClearParticles();
      m_fireworks_0.enabled = false;
    }

    if (m_fireworks_1) {
      m_fireworks_1.ClearParticles();
      m_fireworks_1.enabled = false;
    }
  }

  /// <summary>
  /// Hides both side targets; update_side_targets shows them again inside their race-percent
  /// windows.
  /// </summary>
  public virtual void disable_side_targets() {
    m_left_side_target.active = false;
    m_right_side_target.active = false;
  }

  /// <summary>
  /// The run, trot and walk distances converted to real units with the current post spacing.
  /// </summary>
  public virtual float run_distance_real_units() { return race_units_to_real_units(RUN_RACE_UNITS); }
  public virtual float trot_distance_real_units() { return race_units_to_real_units(TROT_RACE_UNITS); }
  public virtual float walk_distance_real_units() { return race_units_to_real_units(WALK_RACE_UNITS); }

  public virtual float horseshoe_buff_multiplier() { return HORSESHOE_BUFF_MULTIPLIER; }
  public virtual bool are_bonuses_disabled() {
    return m_disable_bonuses;
  }
  public virtual void disable_bonuses(bool on_off) { m_disable_bonuses = on_off; }

  public virtual int total_ball_rolls() { return m_total_ball_rolls; }
  public virtual float total_race_real_units() { return m_total_race_real_units; }

  /// <summary>
  /// True during the cooldown after a ball scores.
  /// </summary>
  public virtual bool collider_busy() { return (m_ball_in_hole_timer > 0); }

  /// <summary>
  /// Scales linearly: real = race * realTotal / 175. With a real total of 35, 175 race units give
  /// 35 and 3 give 0.6.
  /// </summary>
  public virtual float race_units_to_real_units(float race_units) {
    if (TOTAL_RACE_UNITS <= 0) {
      Debug.LogError("TOTAL_RACE_UNITS: " + TOTAL_RACE_UNITS);
      return 0;
    }

    float real_units = (race_units * m_total_race_real_units) / TOTAL_RACE_UNITS;
    return real_units;
  }

  /// <summary>
  /// Inverse of race_units_to_real_units. It returns 0, with an error, if the race length is zero
  /// or negative.
  /// </summary>
  public virtual float real_units_to_race_units(float real_units) {
    if (m_total_race_real_units <= 0) {
      Debug.LogError("m_total_race_real_units: " + m_total_race_real_units);
      return 0;
    }

    float race_units = (real_units * TOTAL_RACE_UNITS) / m_total_race_real_units;
    return race_units;
  }

  /// <summary>
  /// Shows the "3" message for one interval and hides the swipe hint; update_countdown moves on
  /// from here.
  /// </summary>
  public virtual void start_countdown() {
    m_current_countdown_state = CountdownState.COUNTDOWN_3;
    m_countdown_current_time = m_countdown_time_interval;
    m_message_mgr.create_message(m_3_message,m_countdown_message_start_transform.position,m_countdown_time_interval);
    show_swipe_on_off(false);
    if (m_start_race_sound) m_start_race_sound.Play();
  }

  /// <summary>
  /// Returns true only once the state is GO. Each state counts its interval down and then shows the
  /// next message, so 3 to 2 to 1 to GO takes three intervals. The frame that reaches GO still
  /// returns false, which means gameplay starts on the following frame.
  /// </summary>
  public virtual bool update_countdown(float delta_time) {
    if (m_current_countdown_state != CountdownState.COUNTDOWN_GO) {
      m_countdown_current_time -= delta_time;
    } else {
      return true;
    }

    if (m_current_countdown_state == CountdownState.COUNTDOWN_3 &&
        m_countdown_current_time <= 0) {
      m_current_countdown_state = CountdownState.COUNTDOWN_2;
      m_countdown_current_time = m_countdown_time_interval;
      m_message_mgr.create_message(m_2_message,m_countdown_message_start_transform.position,m_countdown_time_interval);
    } else if (m_current_countdown_state == CountdownState.COUNTDOWN_2 &&
               m_countdown_current_time <= 0) {
      m_current_countdown_state = CountdownState.COUNTDOWN_1;
      m_countdown_current_time = m_countdown_time_interval;
      m_message_mgr.create_message(m_1_message,m_countdown_message_start_transform.position,m_countdown_time_interval);
    } else if (m_current_countdown_state == CountdownState.COUNTDOWN_1 &&
               m_countdown_current_time <= 0) {
      m_current_countdown_state = CountdownState.COUNTDOWN_GO;
      m_countdown_current_time = m_countdown_time_interval;
      m_message_mgr.create_message(m_go_message,m_countdown_message_start_transform.position,m_countdown_time_interval);
      show_swipe_on_off(true);
      if (m_and_they_are_off) m_and_they_are_off.Play();
    }
    return false;
  }

  /// <summary>
  /// Caches the tutorial manager and pop-up on the first call. The tutorial manager can cancel a
  /// frame before anything moves. The swipe hint animates during the countdown, but every other
  /// step waits for GO. Racers update before finish positions are assigned, so a racer that
  /// finishes this frame is ranked in the same frame.
  /// </summary>
  public virtual void gameplay_race_update(float delta_time,Game game_logic,TutorialMgr tutorial_mgr,PopUpUI pop_up) {
    if (!m_tutorial_mgr) m_tutorial_mgr = tutorial_mgr;
    if (!m_pop_up) m_pop_up = pop_up;

    if (!m_player_racer) {
      Debug.LogError("m_player_racer has not been setup properly");
    } else {
      if (!tutorial_mgr.handle_gameplay_update(this,game_logic,m_player_racer,m_player,m_garage,pop_up)) return;
      update_swipe_object(delta_time);
      if (!update_countdown(delta_time)) return;

      m_ball_in_hole_timer -= delta_time;
      m_race_time += delta_time;
      update_collider_bonus(delta_time);
      scroll_background(delta_time);
      update_returning_ball();

      for (int i = 0; i < m_gameplay_racers.Length; ++i) {
        GameplayRacer gameplay_racer = m_gameplay_racers[i];
        gameplay_racer.update_gameplay_racer(this,delta_time);
      }

      //if ball is stationary, return to player
      if (is_ball_stationary() && m_return_ball_timer <= 0 && !m_player_has_ball) {
        return_ball_to_player();
      }

      //if the ball is rolling back to player and it is passed the foul line, then return quickly
      if (!m_player_has_ball && !is_position_pass_foul_line(m_ball_transform.position) && !is_ball_going_foward()) {
        start_return_ball_to_player(FAST_RETURN_BALL_TIME);
      }

      handle_player(delta_time);
      update_bonus_system();
      update_side_targets(delta_time);
      update_end_of_race_fx();

      // The particle object follows the player racer every frame, even when its emission is off.
      Vector3 position = m_player_racer.current_position();
      position.x = position.x + HORSESHOE_PARTICLE_OFFSET_X;
      position.y = position.y + HORSESHOE_PARTICLE_OFFSET_Y;
      position.z = position.z + HORSESHOE_PARTICLE_OFFSET_Z;
      update_particle_system_position("HorseShoeParticleSystem",position);

      handle_racer_finish_positions();
    }
  }

  /// <summary>
  /// Counts down a pending return and returns the ball at zero or below, so a released ball comes
  /// back within five seconds even if it never scores. While the ball is held, the first touch is
  /// raycast from the main camera up to 100 units, and only hits on the object named
  /// "InputCollider" count.
  /// </summary>
  private void handle_player(float delta_time) {
    //if returned, make ball your own
    if (!m_player_has_ball) {
      if (m_return_ball_timer <= 0) {
        return_ball_to_player();
      } else {
        m_return_ball_timer -= delta_time;
      }
    }

    if (m_player_has_ball) {
      // Holding the ball clears any scoring cooldown.
      m_ball_in_hole_timer = 0;
      if (InputTools.touch_count() > 0) {
        Vector2 position = InputTools.touch_position(0);
        TouchPhase phase = InputTools.touch_phase(0);

        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray,out hit,100)) {
          if (hit.collider.gameObject.name == "InputCollider") {
            bool passed_foul_line = is_position_pass_foul_line(hit.point);
            Vector3 input_loc = hit.point;

            Vector3 new_ball_loc = hit.point;
            // Keeps the ball at its start height and inside the foul line and side bounds while it
            // is dragged.
            new_ball_loc.y = m_ball_start_transform.position.y;
            new_ball_loc = clamp_position_to_bounds(new_ball_loc);

            // A drag can only begin on a touch that has not ended and that lands on the player's
            // side of the foul line.
            if (m_ball_drag_state == BallDragStates.BALL_DRAG_NONE) {
              if (phase != TouchPhase.Ended) {
                if (!passed_foul_line) {
                  start_ball_drag(new_ball_loc);
                  m_ball_drag_state = BallDragStates.BALL_DRAGGING;
                }
              }
            } else if (m_ball_drag_state == BallDragStates.BALL_DRAGGING) {
              m_ball_transform.position = new_ball_loc;

              // Samples use the raw hit point rather than the clamped ball position, so the
              // release velocity follows the finger.
              append_tracked_position(input_loc,Time.time);
              // Lifting the finger or dragging across the foul line releases the ball.
              if (phase == TouchPhase.Ended || passed_foul_line) {
                m_ball_drag_state = BallDragStates.BALL_DRAG_NONE;
                release_ball(passed_foul_line);
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Positions count up from 0 in the order finishes are detected. Racers that finish in the same
  /// frame are ranked by array index, and a racer that already has a valid position keeps it.
  /// </summary>
  private void handle_racer_finish_positions() {
    for (int i = 0; i < m_gameplay_racers.Length; ++i) {
      GameplayRacer gameplay_racer = m_gameplay_racers[i];
      if (gameplay_racer.finished_race()) {
        if (!gameplay_racer.has_valid_finish_position()) {
          gameplay_racer.change_finish_position(m_current_finish_position);
          m_current_finish_position++;
        }
      }
    }
  }

  /// <summary>
  /// The race ends as soon as the player finishes, or when every AI racer has finished. In the
  /// second case the player gets the next free position, which places the player behind all of
  /// them.
  /// </summary>
  public virtual bool is_race_over() {
    if (m_player_racer.finished_race()) {
      m_roll_count = 0;
      return true;
    } else {
      for (int i = 0; i < m_gameplay_racers.Length; ++i) {
        GameplayRacer gameplay_racer = m_gameplay_racers[i];
        if (!gameplay_racer.is_player_racer() && !gameplay_racer.finished_race()) {
          return false;
        }
      }

      m_player_racer.change_finish_position(m_current_finish_position);
      m_roll_count = 0;
      return true;
    }
  }

  /// <summary>
  /// Makes the ball kinematic so physics does not move it during the drag. Every tracked sample is
  /// set to the start point, so leftovers from an earlier drag cannot affect the velocity.
  /// </summary>
  public virtual void start_ball_drag(Vector3 new_ball_loc) {
    m_ball_transform.position = new_ball_loc;
    m_ball_rigidbody.isKinematic = true;
    change_all_tracked_positions(new_ball_loc,Time.time);
  }

  /// <summary>
  /// Returns control to physics with the velocity derived from the tracked samples and starts the
  /// five-second automatic return timer.
  /// </summary>
  public virtual void release_ball(bool passed_foul_line) {
    m_player_has_ball = false;
    m_ball_rigidbody.isKinematic = false;
    Vector3 velocity = compute_ball_current_velocity();
    m_ball_rigidbody.velocity = velocity;
    show_swipe_on_off(false);
    m_return_ball_timer = RELEASE_RETURN_BALL_TIME;
  }

  /// <summary>
  /// Gives 0 while the timer is above the current return time, and otherwise the fraction of that
  /// time already elapsed. With a return time of 1 and 0.25 left it gives 0.75; at zero or below it
  /// gives 1. Because of this, the last second of the five-second release timer also counts as
  /// progress.
  /// </summary>
  public virtual float compute_return_timer_percent() {
    if (m_return_ball_timer <= m_current_return_time) {
      if (m_current_return_time > 0) {
        if (m_return_ball_timer > 0) {
          return (m_current_return_time - m_return_ball_timer) / m_current_return_time;
        } else {
          return 1;
        }
      } else {
        return 1;
      }
    } else {
      return 0;
    }
  }

  /// <summary>
  /// Hides every return indicator by disabling its renderer.
  /// </summary>
  private void turn_off_return_ball_game_objects() {
    for (int i = 0; i < m_returning_ball_game_objects.Length; ++i) {
      Renderer renderer = m_returning_ball_game_objects[i].GetComponent(typeof(Renderer)) as Renderer;
      if (renderer) renderer.enabled = false;
    }
  }

  /// <summary>
  /// Stops race effects and puts the racers back at the start; per-race counters are reset later by
  /// start_race.
  /// </summary>
  public virtual void end_race() {
    if (m_end_race_sound) m_end_race_sound.Play();
    turn_particle_system_on_off("HorseShoeParticleSystem",false);
    reset_racers_positions();
    turn_off_return_ball_game_objects();
    turn_bonus_system_on_off("BonusSystem",false);
    disable_fireworks();
  }

  /// <summary>
  /// Ignored during the post-score cooldown. XP comes from the move type, and then the bonus type
  /// applies coin, extra XP, speed or energy. Coin, energy and XP are all multiplied by
  /// side_target_bonus. The player racer then advances through roll_ball_player with the speed
  /// bonus, and bonus bookkeeping, ball return, cooldown and the roll count follow.
  /// </summary>
  public virtual void ball_went_in_hole(MoveTypes move_type,BonusTypes bonus_type,
                                                GameplayCollider collider,
                                                float side_target_bonus) {
    int xp_gotten = 0;
    if (!m_player) {
      Debug.LogError("Player not setup properly");
    } else if (!m_garage) {
      Debug.LogError("garage not setup properly");
    } else if (!m_league_mgr) {
      Debug.LogError("m_league_mgr not setup properly");
    } else {
      LeagueTemplate league_template = m_league_mgr.current_league_template();
      if (!league_template) {
        Debug.LogError("current_league_template not setup properly");
      } else {
        if (m_returning_ball) return;
        if (m_ball_in_hole_timer > 0) return;
        Racer racer = m_garage.selected_racer();
        float speed_bonus = 0;
        bool found_bonus = false;

        AudioSource ball_in_hole_sound = find_random_ball_in_hole_sound();

        // Walk XP is the default for a move type not listed below.
        int xp_to_gain = (int)compute_walk_xp(league_template);
        switch (move_type) {
          case MoveTypes.MOVE_WALK:
          xp_to_gain = (int)compute_walk_xp(league_template);
          break;

          case MoveTypes.MOVE_TROT:
          xp_to_gain = (int)compute_trot_xp(league_template);
          break;

          case MoveTypes.MOVE_RUN:
          xp_to_gain = (int)compute_run_xp(league_template);
          break;
        }

        switch (bonus_type) {
          case BonusTypes.BONUS_COIN:
          {
            float coin = compute_bonus_coin(league_template)*side_target_bonus;
            m_player.increment_coin((int)coin,racer);
          }
            found_bonus = true;
            break;

          case BonusTypes.BONUS_XP:
            xp_to_gain += (int)compute_bonus_xp(league_template);
            found_bonus = true;
            break;

          case BonusTypes.BONUS_SPEED:
            speed_bonus = BONUS_SPEED;
            found_bonus = true;
            break;

          case BonusTypes.BONUS_ENERGY:
          {
            float energy = BONUS_ENERGY*side_target_bonus;
            racer.increment_current_energy(energy);
          }
            found_bonus = true;
            break;

          default:
            break;
        }

        // When gameplay XP gain is off the amount becomes xp_gotten, which is 0 here.
        if (!gameplay_xp_gain_enabled()) xp_to_gain = xp_gotten;
        // Truncates after scaling; 3 XP with a side bonus of 1.5 gives 4.
        xp_to_gain = (int)(xp_to_gain*side_target_bonus);
        int num_up = m_player.gain_xp(xp_to_gain,m_garage);
        if (num_up > 0) {
          // Any level gained shows the level-up message for 2 seconds.
          m_message_mgr.create_message(m_level_up_message,m_countdown_message_start_transform.position,2);
          if (m_level_up_sound) m_level_up_sound.Play();
        }

        if (found_bonus && m_bonus_sound) m_bonus_sound.Play();
        if (m_player_racer)
          m_player_racer.roll_ball_player(this,racer,move_type,speed_bonus,side_target_bonus);
        else
          Debug.LogError("m_player_racer not setup properly when calling ball_went_in_hole()");

        // While a bonus is up, each scored roll uses up one try. The bonus is cleared after the
        // last try or as soon as any bonus is collected, and the next spawn waits BONUS_SPAWN_TIME
        // seconds.
        if (m_bonus_is_up) m_current_bonus_tries--;
        if ((m_bonus_is_up && m_current_bonus_tries <= 0) || bonus_type != BonusTypes.BONUS_NONE) {
          change_all_bonus_to_none();
          m_bonus_spawn_timer = BONUS_SPAWN_TIME;
          turn_bonus_system_on_off("BonusSystem",false);
        }

        // Has no effect if a return is already under way.
        start_return_ball_to_player(RETURN_BALL_TIME);
        if (ball_in_hole_sound) ball_in_hole_sound.Play();
        m_ball_in_hole_timer = BALL_IN_HOLE_TIMER;
        m_total_ball_rolls += 1;
      }
    }
  }

  /// <summary>
  /// Each reward helper falls back to the unscaled base value, with an error, when the league
  /// template is invalid.
  /// </summary>
  public virtual float compute_bonus_coin(LeagueTemplate league_template) {
    if (!league_template) {
      Debug.LogError("Invalid league_template");
      return (float)BASE_BONUS_COIN;
    } else {
      return (float)BASE_BONUS_COIN*league_template.coin_bonus_multiplier();
    }
  }

  public virtual float compute_walk_xp(LeagueTemplate league_template) {
    if (!league_template) {
      Debug.LogError("Invalid league_template");
      return (float)BASE_WALK_XP;
    } else {
      return (float)BASE_WALK_XP*league_template.xp_per_walk_multiplier();
    }
  }

  public virtual float compute_trot_xp(LeagueTemplate league_template) {
    if (!league_template) {
      Debug.LogError("Invalid league_template");
      return (float)BASE_TROT_XP;
    } else {
      return (float)BASE_TROT_XP*league_template.xp_per_trot_multiplier();
    }
  }

  public virtual float compute_run_xp(LeagueTemplate league_template) {
    if (!league_template) {
      Debug.LogError("Invalid league_template");
      return (float)BASE_RUN_XP;
    } else {
      return (float)BASE_RUN_XP*league_template.xp_per_run_multiplier();
    }
  }

  public virtual float compute_bonus_xp(LeagueTemplate league_template) {
    if (!league_template) {
      Debug.LogError("Invalid league_template");
      return BASE_BONUS_XP;
    } else {
      return BASE_BONUS_XP*league_template.xp_bonus_multiplier();
    }
  }

  /// <summary>
  /// Only the first call until the ball comes back takes effect. It sets the return duration,
  /// pushes the ball down and stops its spin; handle_player counts the timer down.
  /// </summary>
  public virtual void start_return_ball_to_player(float return_time) {
    if (m_ball_returning) return;
    m_current_return_time = return_time;
    m_return_ball_timer = return_time;
    m_ball_rigidbody.velocity = new Vector3(0,-1,0);
    m_ball_rigidbody.angularVelocity = new Vector3(0,0,0);
    m_ball_returning = true;
  }

  /// <summary>
  /// Moves the ball straight to the start transform, stops it and gives it back to the player.
  /// </summary>
  public virtual void return_ball_to_player() {
    m_ball_transform.position = m_ball_start_transform.position;
    m_ball_rigidbody.velocity = new Vector3(0,0,0);
    m_ball_rigidbody.angularVelocity = new Vector3(0,0,0);
    m_player_has_ball = true;
    m_ball_returning = false;
    if (m_ball_script) m_ball_script.reset_ball();
  }

  public virtual int num_gameplay_racers() { return m_gameplay_racers.Length; }

  /// <summary>
  /// True at or below the foul line's x, which is the alley side that rolls travel toward.
  /// </summary>
  private bool is_position_pass_foul_line(Vector3 position_to_test) {
    return (position_to_test.x <= m_foul_line_transform.position.x) ? true : false;
  }

  /// <summary>
  /// Clamps x to no lower than the foul line and z to the range between the left and right bounds.
  /// With bounds at z = -1 and 1, a z of 1.4 becomes 1.
  /// </summary>
  private Vector3 clamp_position_to_bounds(Vector3 position_to_clamp) {
    Vector3 temp_position = position_to_clamp;
    if (position_to_clamp.x <= m_foul_line_transform.position.x) temp_position.x = m_foul_line_transform.position.x;
    if (position_to_clamp.z >= m_right_bound_transform.position.z) temp_position.z = m_right_bound_transform.position.z;
    if (position_to_clamp.z <= m_left_bound_transform.position.z) temp_position.z = m_left_bound_transform.position.z;
    return temp_position;
  }

  /// <summary>
  /// Fills the whole history with one sample, so every pair reads as zero movement.
  /// </summary>
  private void change_all_tracked_positions(Vector3 new_pos,float new_time) {
    if (m_tracked_ball_positions.Length <= 0) return;
    if (m_tracked_ball_positions.Length != m_tracked_ball_times.Length) return;

    for (int i = 0; i < m_tracked_ball_positions.Length; ++i) {
      m_tracked_ball_positions[i] = new_pos;
      m_tracked_ball_times[i] = new_time;
    }
  }

  /// <summary>
  /// Shift register with the oldest sample at index 0 and the newest at the last index. A sample is
  /// skipped only when it is both nearly at the same place and nearly at the same time as the
  /// newest one.
  /// </summary>
  private void append_tracked_position(Vector3 new_pos,float new_time) {
    if (m_tracked_ball_positions.Length <= 0) return;
    if (m_tracked_ball_positions.Length != m_tracked_ball_times.Length) return;

    int last = m_tracked_ball_positions.Length-1;
    Vector3 old_pos = m_tracked_ball_positions[last];
    float old_time = m_tracked_ball_times[last];
    Vector3 dif_pos = new_pos-old_pos;
    float dif_time = new_time-old_time;

    if (dif_pos.sqrMagnitude <= APPEND_DIST_TRESHOLD_SQR &&
        dif_time <= APPEND_TIME_THRESHOLD) return;

    for (int i = 0; i < last; ++i) {
      m_tracked_ball_positions[i] = m_tracked_ball_positions[i+1];
      m_tracked_ball_times[i] = m_tracked_ball_times[i+1];
    }

    m_tracked_ball_positions[last] = new_pos;
    m_tracked_ball_times[last] = new_time;
  }

  /// <summary>
  /// Does nothing until setup_background has picked a background. Each frame the texture offset
  /// grows by the player's race percent times 0.002, so scrolling speeds up toward the finish; at
  /// 50% it moves 0.001 per frame.
  /// </summary>
  private void scroll_background(float delta_time) {
    if (!m_background) return;
    Renderer renderer = m_background.GetComponent(typeof(Renderer)) as Renderer;
    if (!renderer) return;
    if (!renderer.material) return;
    float race_percent = m_player_racer.current_race_percent(this)*0.002f;
    Vector2 old_texture_offset = renderer.material.GetTextureOffset("_MainTex");
    old_texture_offset.x += race_percent;
    renderer.material.SetTextureOffset("_MainTex",old_texture_offset);
  }

  /// <summary>
  /// Walks back from the newest pair of samples to the first pair that actually moved, and uses
  /// only that pair's displacement over its time gap. Example: moving (-0.03,0,0.04) in 0.01 s
  /// gives a speed of 5, which is inside 3 to 6, so the velocity is (-3,0,4). The x is then forced
  /// to -3.7, giving (-3.7,0,4).
  /// </summary>
  private Vector3 compute_ball_current_velocity() {
    if (m_tracked_ball_positions.Length < 2) return new Vector3(0,0,0);
    Vector3 new_velocity = new Vector3(0,0,0);

    //would like to compute an average velocity over multiple positions
    //but there is an issue where the clicks are sometimes odd when making an
    //average velocity, making the ball seem to jump, and behave erroneously
    float time_dif = 0;
    float dif_len_sqr = 0;
    for (int i = m_tracked_ball_positions.Length-1; i > 0; i--) {
      Vector3 old_pos = m_tracked_ball_positions[i-1];
      Vector3 new_pos = m_tracked_ball_positions[i];
      new_velocity = (new_pos-old_pos);
      dif_len_sqr = new_velocity.sqrMagnitude;
      if (dif_len_sqr > 0) {
        float old_time = m_tracked_ball_times[i-1];
        float new_time = m_tracked_ball_times[i];
        time_dif = new_time-old_time;
        break;
      }
    }

    // No movement in any pair, or a time gap of zero or less, gives a release velocity of zero.
    if (dif_len_sqr == 0) return new Vector3(0,0,0);
    if (time_dif <= 0) return new Vector3(0,0,0);

    float speed = Mathf.Sqrt(dif_len_sqr)/time_dif;
    Vector3 norm_dif_vec = new Vector3(0,0,0);
    if (speed < MIN_ROLL_VELO_MAGNITUDE) {
      norm_dif_vec = new_velocity.normalized*MIN_ROLL_VELO_MAGNITUDE;
    } else if (speed > MAX_ROLL_VELO_MAGNITUDE) {
      norm_dif_vec = new_velocity.normalized*MAX_ROLL_VELO_MAGNITUDE;
    } else {
      norm_dif_vec = new_velocity.normalized*speed;
    }

    if (norm_dif_vec.x > MIN_X_VELOCITY) norm_dif_vec.x = MIN_X_VELOCITY;

    return norm_dif_vec;
  }

  /// <summary>
  /// Forward means a negative x velocity; zero counts as not forward.
  /// </summary>
  private bool is_ball_going_foward() {
    return (m_ball_rigidbody.velocity.x >= 0) ? false : true;
  }

  /// <summary>
  /// Counts as stationary when every velocity axis is within 0.001 of zero.
  /// </summary>
  private bool is_ball_stationary() {
    float epsilon = 0.001f;
    if (m_ball_rigidbody.velocity.x <= epsilon && m_ball_rigidbody.velocity.x >= -epsilon &&
        m_ball_rigidbody.velocity.y <= epsilon && m_ball_rigidbody.velocity.y >= -epsilon &&
        m_ball_rigidbody.velocity.z <= epsilon && m_ball_rigidbody.velocity.z >= -epsilon) return true;
    return false;
  }

  /// <summary>
  /// The race length is the z distance from the start post to the finish post.
  /// </summary>
  private void compute_total_race_distance() {
    if (!m_start_post_transform) return;
    if (!m_finish_post_transform) return;
    m_total_race_real_units = m_finish_post_transform.position.z - m_start_post_transform.position.z;
  }

  public virtual int player_finish_position() { return m_player_racer.finish_position(); }

  /// <summary>
  /// Shows the floating bonus marker at the given position and tints it by bonus type.
  /// </summary>
  private void change_bonus_system(Vector3 new_position,BonusTypes new_bonus_type) {
    turn_bonus_system_on_off("BonusSystem",true);
    GameObject go = GameObject.Find("BonusSystem");
    if (go) {
      Transform transform = go.GetComponent(typeof(Transform)) as Transform;
      if (transform) transform.position = new_position;
      MeshRenderer mesh = go.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
      mesh.material.color = m_bonus_type_color[(int)new_bonus_type];
    }
  }

  public virtual void change_gameplay_xp_gain_enabled(bool new_value) { m_gameplay_xp_gain_enabled = new_value; }
  public virtual bool gameplay_xp_gain_enabled() { return m_gameplay_xp_gain_enabled; }

  public virtual float gameplay_race_time() { return m_race_time; }

  /// <summary>
  /// While bonuses are disabled, every collider is cleared every frame. Otherwise nothing spawns
  /// while any collider carries a bonus. The spawn timer runs only when none does, and once it
  /// drops below zero a random collider gets a random bonus, with the marker lifted 0.1 above it.
  /// </summary>
  public virtual void update_collider_bonus(float delta_time) {
    if (are_bonuses_disabled()) {
      change_all_bonus_to_none();
      turn_bonus_system_on_off("BonusSystem",false);
      return;
    }
    if (m_gameplay_bonus_colliders.Length <= 0) return;
    bool there_is_one_up = false;
    for (int i = 0; i < m_gameplay_bonus_colliders.Length; ++i) {
      GameplayCollider curr_gp_collider = m_gameplay_bonus_colliders[i];
      if (curr_gp_collider && curr_gp_collider.is_bonus()) {
        there_is_one_up = true;
        break;
      }
    }

    if (there_is_one_up) return;

    m_bonus_spawn_timer -= delta_time;
    if (m_bonus_spawn_timer >= 0) return;

    int random_index = UnityEngine.Random.Range(0,m_gameplay_bonus_colliders.Length);
    GameplayCollider gp_collider = m_gameplay_bonus_colliders[random_index];
    if (gp_collider) {
      // The integer overload of Random.Range excludes its maximum, so types 1 through
      // NUM_BONUS_TYPES-1 can be chosen.
      BonusTypes curr_bonus_type = (BonusTypes)UnityEngine.Random.Range(1,(int)BonusTypes.NUM_BONUS_TYPES);
      gp_collider.change_bonus_type(curr_bonus_type);
      Vector3 new_position = gp_collider.transform.position;
      new_position.y += 0.1f;
      change_bonus_system(new_position,curr_bonus_type);
      m_bonus_is_up = true;
      m_current_bonus_tries = NUM_BONUS_TRIES;
    }
  }

  /// <summary>
  /// Shows or hides the swipe hint through its renderer.
  /// </summary>
  void show_swipe_on_off(bool on_off) {
    if (!m_swipe_object) return;
    Renderer info_renderer = m_swipe_object.GetComponent(typeof(Renderer)) as Renderer;
    if (info_renderer) info_renderer.enabled = on_off;
  }

  /// <summary>
  /// Moves the hint back and forth along x between start-x minus swipe_anim_distace and start-x
  /// minus 0.1. With a start x of 0 it travels from -0.3 to -0.1 at 0.3 units per second.
  /// </summary>
  void update_swipe_object(float delta_time) {
    if (!m_swipe_object) return;


    if (m_swipe_object.transform.position.x < m_ball_start_transform.position.x-swipe_anim_distace) m_swipe_direction = 1f;
    if (m_swipe_object.transform.position.x > m_ball_start_transform.position.x-0.1f) m_swipe_direction = -1f;

    var temp_x = m_swipe_object.transform.position.x + swipe_anim_speed*delta_time*m_swipe_direction;
    var temp_vec3 = m_swipe_object.transform.position;
    temp_vec3.x = temp_x;
    m_swipe_object.transform.position = temp_vec3;
  }

  /// <summary>
  /// Moves the named scene object, looked up by name on every call.
  /// </summary>
  void update_particle_system_position(string particle_system_name,Vector3 new_position) {
    GameObject go = GameObject.Find(particle_system_name);
    if (go) {
      go.transform.position = new_position;
    } else {
      Debug.LogError(particle_system_name + " not found");
    }
  }

  /// <summary>
  /// Pulses the bonus marker from global time whether or not it is visible: scale goes from 0.9 to
  /// 1.1 and alpha from 0.8 down to 0.4, both through PingPong at speed 0.5.
  /// </summary>
  void update_bonus_system() {
    GameObject go = GameObject.Find("BonusSystem");
    if (go) {
      float float_speed = 0.5f;
      Transform transform = go.GetComponent(typeof(Transform)) as Transform;
      MeshRenderer mesh = go.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
      float float_change = Mathf.PingPong(float_speed * Time.time, 0.2f) + .9f;
      float float_alpha = 0.8f - Mathf.PingPong(float_speed * Time.time, 0.4f);
      transform.localScale = new Vector3(float_change,float_change,float_change);
      Color new_col = mesh.material.color;
      new_col.a = float_alpha;
      mesh.material.color = new_col;
    } else {
      Debug.LogError("BonusSystem not found");
    }
  }

  /// <summary>
  /// The first firework turns on at 80% of the race and the second at 87%; both stay on until
  /// disable_fireworks.
  /// </summary>
  private void update_end_of_race_fx() {
    float percent = m_player_racer.current_race_percent(this);
    if (!(percent < 0.8f)) {
      if (m_fireworks_0) {
        m_fireworks_0.enabled = true;
        m_fireworks_0.emit = true;
      }
    }

    if (!(percent < 0.87f)) {
      if (m_fireworks_1) {
        m_fireworks_1.enabled = true;
        m_fireworks_1.emit = true;
      }
    }
  }

  /// <summary>
  /// Runs only when tutorials are disabled. Each side's target shows while the race percent is
  /// inside the window of one of its untriggered targets. It then slides along x toward the current
  /// bound at SIDE_TARGET_SPEED, and dividing by the absolute value turns dir into plus or minus 1.
  /// Near a bound the flag flips, so the target moves back and forth.
  /// </summary>
  void update_side_targets(float delta_time) {
    if (!m_tutorial_mgr.tutorials_disabled()) return;
    float percent_complete = m_player_racer.current_race_percent(this);
    bool draw_left_side_target = false;
    if (check_left_side_target(percent_complete)) draw_left_side_target = true;

    float new_pos_x = 0;
    if (draw_left_side_target) {
      m_left_side_target.active = true;
      new_pos_x = m_cached_left_target_transform.position.x-m_side_target_upper_bound.position.x;

      var dir = 0f;
      if (m_left_target_use_upper_bound) {
        dir = m_side_target_upper_bound.position.x-m_cached_left_target_transform.position.x;
      } else {
        dir = m_side_target_lower_bound.position.x-m_cached_left_target_transform.position.x;
      }

      var abs_dir = Mathf.Abs(dir);
      if (abs_dir > 0) dir /= abs_dir;
      if (abs_dir <= TARGET_BOUND_DIST_THRESHOLD) m_left_target_use_upper_bound = !m_left_target_use_upper_bound;

      new_pos_x = m_cached_left_target_transform.position.x + SIDE_TARGET_SPEED*dir*delta_time;
      var temp_vec3 = m_cached_left_target_transform.position;
      temp_vec3.x = new_pos_x;
      m_cached_left_target_transform.position = temp_vec3;
    } else {
      m_left_side_target.active = false;
    }

    bool draw_right_side_target = false;
    if (check_right_side_target(percent_complete)) draw_right_side_target = true;

    if (draw_right_side_target) {
      m_right_side_target.active = true;
      new_pos_x = m_cached_right_target_transform.position.x-m_side_target_upper_bound.position.x;

      var dir = 0f;
      if (m_right_target_use_upper_bound) {
        dir = m_side_target_upper_bound.position.x-m_cached_right_target_transform.position.x;
      } else {
        dir = m_side_target_lower_bound.position.x-m_cached_right_target_transform.position.x;
      }

      var abs_dir = Mathf.Abs(dir);
      if (abs_dir > 0) dir /= abs_dir;
      if (abs_dir <= TARGET_BOUND_DIST_THRESHOLD) m_right_target_use_upper_bound = !m_right_target_use_upper_bound;

      new_pos_x = m_cached_right_target_transform.position.x + SIDE_TARGET_SPEED*dir*delta_time;
      var temp_vec3 = m_cached_right_target_transform.position;
      temp_vec3.x = new_pos_x;
      m_cached_right_target_transform.position = temp_vec3;
    } else {
      m_right_side_target.active = false;
    }
  }

  /// <summary>
  /// Returns the first untriggered target whose window contains the race percent and records its
  /// index so a later trigger marks that target.
  /// </summary>
  private bool check_left_side_target(float race_percent) {
    for (int i = 0; i < m_left_side_percentages.Length; ++i) {
      if (race_percent >= m_left_side_percentages[i]-SIDE_PERCENT_RANGE &&
          race_percent <= m_left_side_percentages[i]+SIDE_PERCENT_RANGE) {
        if (!m_left_side_triggered[i]) {
          m_current_left_side_target = i;
          return true;
        }
      }
    }

    return false;
  }

  private bool check_right_side_target(float race_percent) {
    for (int i = 0; i < m_right_side_percentages.Length; ++i) {
      if (race_percent >= m_right_side_percentages[i]-SIDE_PERCENT_RANGE &&
          race_percent <= m_right_side_percentages[i]+SIDE_PERCENT_RANGE) {
        if (!m_right_side_triggered[i]) {
          m_current_right_side_target = i;
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Marks the target found by the most recent check, so it stays hidden for the rest of its
  /// window.
  /// </summary>
  public virtual void left_side_target_triggered() {
    m_left_side_triggered[m_current_left_side_target] = true;
  }

  public virtual void right_side_target_triggered() {
    m_right_side_triggered[m_current_right_side_target] = true;
  }

  /// <summary>
  /// Gives every target a new random race percent between 0 and 1 and clears all triggered flags,
  /// leaving both targets hidden until update_side_targets shows them.
  /// </summary>
  private void setup_side_targets() {
    m_current_right_side_target = 0;
    for (int i = 0; i < m_left_side_percentages.Length; ++i) {
      m_left_side_percentages[i] = MathHelper.random_float(0,1);
      m_left_side_triggered[i] = false;
    }

    m_current_left_side_target = 0;
    for (int i = 0; i < m_right_side_percentages.Length; ++i) {
      m_right_side_percentages[i] = MathHelper.random_float(0,1);
      m_right_side_triggered[i] = false;
    }

    disable_side_targets();
  }

  /// <summary>
  /// Picks the background that scroll_background moves. Outside the tutorial a random draw of 0.3
  /// or less gives night, about a third of races; the tutorial always uses day.
  /// </summary>
  public virtual void setup_background(bool tutorial_disabled) {
    if (tutorial_disabled) {
      float rand = MathHelper.random_float(0,1);
      if (rand <= 0.3f) {
        m_background = m_background_night;
        m_background_day.active = false;
        m_background_night.active = true;
      } else {
        m_background = m_background_day;
        m_background_day.active = true;
        m_background_night.active = false;
      }
    } else {
      m_background = m_background_day;
      m_background_day.active = true;
      m_background_night.active = false;
    }
  }

  /// <summary>
  /// Turns particle emission on or off rather than disabling the object; errors are logged when the
  /// object or its emitter is missing.
  /// </summary>
  private void turn_particle_system_on_off(string particle_system_name,bool on_off) {
    GameObject go = GameObject.Find(particle_system_name);
    if (go) {
      ParticleEmitter psys = go.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
      if (psys) {
        psys.emit = on_off;
      } else {
        Debug.LogError("unable to find ParticleEmitter component on" + particle_system_name + " HorseShoeParticleSystem object");
      }
    } else {
      Debug.LogError(particle_system_name + " not found");
    }
  }

  /// <summary>
  /// Shows or hides the bonus marker by enabling its mesh renderer.
  /// </summary>
  private void turn_bonus_system_on_off(string bonus_system_name,bool on_off) {
    GameObject go = GameObject.Find(bonus_system_name);
    if (go) {
      MeshRenderer mesh = go.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
      if (mesh) {
        mesh.enabled = on_off;
      } else {
        Debug.LogError("unable to find MeshRenderer component on" + bonus_system_name + " object");
      }
    } else {
      Debug.LogError(bonus_system_name + " not found");
    }
  }

  /// <summary>
  /// Clears the bonus from every assigned collider and marks no bonus as up, which lets
  /// update_collider_bonus start counting toward the next spawn.
  /// </summary>
  void change_all_bonus_to_none() {
    for (int i = 0; i < m_gameplay_bonus_colliders.Length; ++i) {
      GameplayCollider curr_gp_collider = m_gameplay_bonus_colliders[i];
      if (!curr_gp_collider) continue;
      curr_gp_collider.change_bonus_type(BonusTypes.BONUS_NONE);
    }

    m_bonus_is_up = false;
  }

  /// <summary>
  /// Enables the indicator's renderer and tints its material.
  /// </summary>
  void change_returning_color(GameObject return_object,Color return_color) {
    if (!return_object) return;
    Renderer renderer = return_object.GetComponent(typeof(Renderer)) as Renderer;
    if (renderer) {
      renderer.enabled = true;
      Material mat = renderer.material;
      if (mat) mat.color = return_color;
    }
  }

  /// <summary>
  /// Lights indicators in progress bands: below 0.3 objects 0 and 1 turn red, up to 0.6 objects 2
  /// and 3 turn orange, up to 0.9 objects 4 and 5 turn cyan, and below 1 object 6 turns green. Lit
  /// objects stay on until the percent reaches 0 or 1, so the bands build up as the return goes on.
  /// </summary>
  void update_returning_ball() {
    float returning_time = compute_return_timer_percent();
    if (returning_time >= 1 || returning_time <= 0) {
      turn_off_return_ball_game_objects();
      return;
    }

    if (m_returning_ball_game_objects.Length <= 0) {
      Debug.LogWarning("m_returning_ball_game_objects.length <= 0");
      return;
    }

    Color return_color = Color.red;
    if (returning_time > 0 && returning_time < 0.3f) {
      if (MathHelper.within(0,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[0],return_color);
      }

      if (MathHelper.within(1,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[1],return_color);
      }
    }

    return_color = new Color(1,0.2784314f,0);
    if (returning_time >= 0.3f && returning_time < 0.6f) {
      if (MathHelper.within(2,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[2],return_color);
      }

      if (MathHelper.within(3,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[3],return_color);
      }
    }

    return_color = Color.cyan;
    if (returning_time >= 0.6f && returning_time < 0.9f) {
      if (MathHelper.within(4,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[4],return_color);
      }

      if (MathHelper.within(5,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[5],return_color);
      }
    }

    return_color = Color.green;
    if (returning_time >= 0.9f && returning_time < 1) {
      if (MathHelper.within(6,0,m_returning_ball_game_objects.Length)) {
        change_returning_color(m_returning_ball_game_objects[6],return_color);
      }
    }
  }
  /// <summary>
  /// Picks one of the ball-in-hole sounds at random, or null when none are assigned.
  /// </summary>
  private AudioSource find_random_ball_in_hole_sound() {
    int size = m_ball_in_hole_sounds.Length;

    if (size <= 0) return null;
    int random_index = UnityEngine.Random.Range(0,size);
    return MathHelper.within(random_index,0,size) ? m_ball_in_hole_sounds[random_index] : null;
  }
}

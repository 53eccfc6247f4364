/*
 * Runs a staged, forward-moving tutorial for a horse-racing game. A single stage value from
 * TUTOR_STAGES, together with a play state, decides which pop-up is shown and which buttons, menus
 * and resources each screen forces. Screen and gameplay code call the handle_* hooks. These move
 * the stage forward, top up the player's energy, coins or horseshoes so the current lesson can be
 * finished, and report whether the tutorial took over that screen. tutorial_mgr_on_ui draws the
 * current pop-up only while the play state is TUTOR_PLAY, and on a tap it steps to the next stage
 * using the per-stage tables that init builds, so init must run first. Only the stage is saved to
 * PlayerPrefs; handle_checkpoints rewinds a loaded stage to the start of its section and resets
 * game state to match, and all stage comparisons depend on the enum's declared order.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

/// <summary>
/// Unity serializes the public per-stage fields below, so values stored in the asset can replace
/// the defaults the constructor assigns.
/// </summary>
[Serializable]
public class TutorialMgr : UnityEngine.ScriptableObject
{
    /// <summary>
    /// How each stage ends. ADVANCE_ON_TAP lets tutorial_mgr_on_ui step to the next stage when the
    /// pop-up is dismissed. ADVANCE_ON_USER_CONDITION stages stay put until a hook such as
    /// handle_on_garage_ui sees the player act (feed, train, use an item) and moves the stage
    /// itself. setup_stages copies these fields into m_stage_advance_types.
    /// </summary>
    public TUTOR_ADVANCE_TYPES m_stage_first_race_intro_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_first_race_key_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_where_is_horse_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_garage_first_time_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_garage_need_energy_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_garage_feed_horse_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_race2_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_bonus_intro_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_level_up_intro_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_results_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_golden_apple_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_golden_horseshoe_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_golden_horseshoe_use_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_race3_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_golden_horseshoe_explain_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_corral_unlocked_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_garage_trade_button_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_horse_buy_explain1_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_horse_buy_reminder_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_race4_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_ability_summary_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_garage_train_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_race5_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_standing_explain_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_in_app_purchase_explain_advance_type;
    public TUTOR_ADVANCE_TYPES m_stage_feed_train_reminder_advance_type;
    /// <summary>
    /// Play state applied when the matching stage is left by a tap. TUTOR_PAUSE keeps the next
    /// stage's pop-up hidden until a hook sets TUTOR_PLAY; TUTOR_PLAY shows it at once. The value
    /// belongs to the stage being left, not the one entered. setup_stages copies these into
    /// m_stage_play_states.
    /// </summary>
    public TUTOR_PLAY_STATES m_stage_first_race_intro_play_state;
    public TUTOR_PLAY_STATES m_stage_first_race_key_play_state;
    public TUTOR_PLAY_STATES m_stage_where_is_horse_play_state;
    public TUTOR_PLAY_STATES m_stage_garage_first_play_state;
    public TUTOR_PLAY_STATES m_stage_garage_need_energy_play_state;
    public TUTOR_PLAY_STATES m_stage_garage_feed_horse_play_state;
    public TUTOR_PLAY_STATES m_stage_race2_play_state;
    public TUTOR_PLAY_STATES m_stage_bonus_intro_play_state;
    public TUTOR_PLAY_STATES m_stage_level_up_intro_play_state;
    public TUTOR_PLAY_STATES m_stage_results_play_state;
    public TUTOR_PLAY_STATES m_stage_golden_apple_play_state;
    public TUTOR_PLAY_STATES m_stage_golden_horseshoe_play_state;
    public TUTOR_PLAY_STATES m_stage_golden_horseshoe_use_play_state;
    public TUTOR_PLAY_STATES m_stage_race3_play_state;
    public TUTOR_PLAY_STATES m_stage_golden_horseshoe_explain_play_state;
    public TUTOR_PLAY_STATES m_stage_corral_unlocked_play_state;
    public TUTOR_PLAY_STATES m_stage_garage_trade_button_play_state;
    public TUTOR_PLAY_STATES m_stage_horse_buy_explain1_play_state;
    public TUTOR_PLAY_STATES m_stage_horse_buy_reminder_play_state;
    public TUTOR_PLAY_STATES m_stage_race4_play_state;
    public TUTOR_PLAY_STATES m_stage_ability_summary_play_state;
    public TUTOR_PLAY_STATES m_stage_garage_train_play_state;
    public TUTOR_PLAY_STATES m_stage_race5_play_state;
    public TUTOR_PLAY_STATES m_stage_standing_explain_play_state;
    public TUTOR_PLAY_STATES m_stage_in_app_purchase_explain_play_state;
    public TUTOR_PLAY_STATES m_stage_feed_train_reminder_play_state;
    /// <summary>
    /// Thresholds for the in-race lessons in handle_gameplay_update. A paused lesson switches to
    /// TUTOR_PLAY when the roll count equals the NUM_ROLLS value exactly, or when race time reaches
    /// the NUM_SECONDS value. With 5 and 15 for the key pop-up, 5 rolls at 8 s triggers it, and so
    /// do 3 rolls at 15 s. 6 rolls at 12 s does not, because rolls are compared with == rather than
    /// &gt;=.
    /// </summary>
    private static int NUM_ROLLS_FOR_KEY_POP_UP = 5;
    private static float NUM_SECONDS_FOR_KEY_POP_UP = 15f;
    private static int NUM_ROLLS_FOR_WHERE_IS_YOUR_HORSE = 10;
    private static float NUM_SECONDS_FOR_WHERE_IS_YOUR_HORSE = 30f;
    private static int NUM_ROLLS_BONUS_INTRO = 2;
    private static float NUM_SECONDS_BONUS_INTRO = 6f;
    private static int NUM_ROLLS_HORSESHOE_EXPLAIN = 5;
    private static float NUM_SECONDS_HORSESHOE_EXPLAIN = 15f;
    private static int NUM_ROLLS_ABILITY_EXPLAIN = 5;
    private static float NUM_SECONDS_ABILITY_EXPLAIN = 15f;
    private bool m_clean_up_tutorial_now;
    public bool m_tutorial_message_up;
    /// <summary>
    /// The only tutorial progress written by save_instance_data. change_tutorial_stage moves it
    /// forward only. change_tutorial_stage_internal writes it without that check; the checkpoint
    /// code uses it to move backward and tutorial_mgr_on_ui uses it to step by one.
    /// </summary>
    private TUTOR_STAGES m_tutorial_current_stage;
    /// <summary>
    /// Runtime switch set through disable_tutorials; save_instance_data does not write it.
    /// </summary>
    private bool m_is_disabled;
    /// <summary>
    /// Assigned only by init. The button helpers and handle_garage_race_again_buttons call into it,
    /// so init must have succeeded before any garage hook runs.
    /// </summary>
    private MainUI m_main_ui;
    private bool m_has_checkpoint_saved;
    /// <summary>
    /// Stage numbers where each checkpoint section begins. handle_checkpoints compares the current
    /// stage against them in ascending order, so they must keep the same relative order as the enum
    /// values they come from.
    /// </summary>
    private int checkpoint0;
    private int checkpoint1;
    private int checkpoint2;
    private int checkpoint3;
    private int checkpoint4;
    private int checkpoint5;
    /// <summary>
    /// Per-stage tables indexed by (int)TUTOR_STAGES, sized to NUM_STAGES in the constructor and
    /// filled by setup_stages. Any stage that setup_stages does not list keeps the enum's default
    /// value.
    /// </summary>
    private TUTOR_ADVANCE_TYPES[] m_stage_advance_types;
    private TUTOR_PLAY_STATES[] m_stage_play_states;
    /// <summary>
    /// TUTOR_PLAY means the current stage's pop-up is active: tutorial_mgr_on_ui draws only in this
    /// state, and handle_gameplay_update returns false in it. Starts at TUTOR_STOP, so nothing
    /// shows until a hook sets TUTOR_PLAY.
    /// </summary>
    private TUTOR_PLAY_STATES m_current_tutor_play_state;
    
    public TutorialMgr()
    {
        // Default advance rule for each stage; because these are serialized public fields, values
        // saved in an asset replace them.
        this.m_stage_first_race_intro_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_first_race_key_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_where_is_horse_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_garage_first_time_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_garage_need_energy_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_garage_feed_horse_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_race2_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_bonus_intro_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_level_up_intro_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_results_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_golden_apple_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_golden_horseshoe_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_golden_horseshoe_use_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_race3_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_golden_horseshoe_explain_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_corral_unlocked_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_garage_trade_button_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_horse_buy_explain1_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_horse_buy_reminder_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_race4_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_ability_summary_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_garage_train_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_race5_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_USER_CONDITION;
        this.m_stage_standing_explain_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_in_app_purchase_explain_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        this.m_stage_feed_train_reminder_advance_type = TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        // Default play state applied after leaving each stage by a tap. Stages set to TUTOR_PAUSE
        // hand control to a gameplay or menu hook to reveal the next pop-up.
        this.m_stage_first_race_intro_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_first_race_key_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_where_is_horse_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_garage_first_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_garage_need_energy_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_garage_feed_horse_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_race2_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_bonus_intro_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_level_up_intro_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_results_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_golden_apple_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_golden_horseshoe_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_golden_horseshoe_use_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_race3_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_golden_horseshoe_explain_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_corral_unlocked_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_garage_trade_button_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_horse_buy_explain1_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_horse_buy_reminder_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_race4_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_ability_summary_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_garage_train_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_race5_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_standing_explain_play_state = TUTOR_PLAY_STATES.TUTOR_PAUSE;
        this.m_stage_in_app_purchase_explain_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        this.m_stage_feed_train_reminder_play_state = TUTOR_PLAY_STATES.TUTOR_PLAY;
        // A fresh object starts before the first lesson; load_instance_data can replace this with
        // the saved stage.
        this.m_tutorial_current_stage = TUTOR_STAGES.STAGE_INITIAL;
        // Checkpoint boundaries in stage order: first race intro, first stable visit, golden
        // apple, horse buy reminder, stable training and in-app purchase explanation.
        this.checkpoint0 = (int) TUTOR_STAGES.STAGE_FIRST_RACE_INTRO;
        this.checkpoint1 = (int) TUTOR_STAGES.STAGE_STABLE_FIRST_TIME;
        this.checkpoint2 = (int) TUTOR_STAGES.STAGE_GOLDEN_APPLE;
        this.checkpoint3 = (int) TUTOR_STAGES.STATE_HORSE_BUY_REMINDER;
        this.checkpoint4 = (int) TUTOR_STAGES.STATE_STABLE_TRAIN;
        this.checkpoint5 = (int) TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN;
        // Sized to hold every stage value below NUM_STAGES; the contents come from setup_stages
        // during init.
        this.m_stage_advance_types = new TUTOR_ADVANCE_TYPES[(int) TUTOR_STAGES.NUM_STAGES];
        this.m_stage_play_states = new TUTOR_PLAY_STATES[(int) TUTOR_STAGES.NUM_STAGES];
        this.m_current_tutor_play_state = TUTOR_PLAY_STATES.TUTOR_STOP;
    }

    /// <summary>
    /// Applies the tutorial pop-up skin, keeps main_ui for the button helpers and fills the
    /// per-stage tables. If main_ui is missing it only logs an error: the skin is not applied,
    /// m_main_ui stays unset and both tables keep their default entries.
    /// </summary>
    public virtual void init(PopUpUI pop_up, MainUI main_ui)
    {
        if (!main_ui)
        {
            UnityEngine.Debug.LogError("invalid main passed into tutorial mgr init");
        }
        else
        {
            pop_up.change_skin("tutorial_popup_style");
            m_main_ui = main_ui;
            this.setup_stages();
        }
    }

    /// <summary>
    /// Called during a race; returns false only while tutorials are on and a lesson pop-up is in
    /// TUTOR_PLAY, and true otherwise. While paused, it watches rolls, race time and player level
    /// to switch the waiting in-race lesson to TUTOR_PLAY. It also keeps XP gain off until the
    /// first race is over and keeps bonuses off for stages before STAGE_BONUS_INTRO.
    /// </summary>
    public virtual bool handle_gameplay_update(
    GameplayRace gameplay_logic,
    Game game_logic,
    GameplayRacer gameplay_player_horse,
    Player the_player,
    Garage garage,
    PopUpUI pop_up)
    {
        bool handled;
        if (tutorials_disabled())
        {
            // Restores the normal race rules that earlier calls may have switched off while the
            // tutorial was running.
            gameplay_logic.change_gameplay_xp_gain_enabled(true);
            gameplay_logic.disable_bonuses(false);
            handled = true;
        }
        else if (current_tutor_play_state() == TUTOR_PLAY_STATES.TUTOR_PLAY)
        {
            // A pop-up is already showing, so none of the checks below run. The XP and bonus
            // toggles keep whatever settings the last paused call left.
            handled = false;
        }
        else
        {
            // Read once per call, so every check below sees the same roll count and race time.
            int rolls = gameplay_logic.total_ball_rolls();
            float time = gameplay_logic.gameplay_race_time();
            // During the first race no XP is earned, and only the key and where-is-horse lessons
            // can trigger. Both use the roll-or-time test; for example, the where-is-horse lesson
            // fires at exactly 10 rolls or once 30 s have passed.
            if (!game_logic.is_first_race_over())
            {
                gameplay_logic.change_gameplay_xp_gain_enabled(false);
                if (tutorial_stage() == TUTOR_STAGES.STAGE_FIRST_RACE_KEY && (rolls == NUM_ROLLS_FOR_KEY_POP_UP || !(time < NUM_SECONDS_FOR_KEY_POP_UP)))
                {
                    this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
                }
                if (tutorial_stage() == TUTOR_STAGES.STAGE_WHERE_IS_HORSE && (rolls == NUM_ROLLS_FOR_WHERE_IS_YOUR_HORSE || !(time < NUM_SECONDS_FOR_WHERE_IS_YOUR_HORSE)))
                {
                    this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
                }
            }
            else
            {
                gameplay_logic.change_gameplay_xp_gain_enabled(true);
            }
            // The bonus lesson, which handle_on_main_ui enters paused, shows after exactly 2 rolls
            // or once 6 s have passed.
            if (tutorial_stage() == TUTOR_STAGES.STAGE_BONUS_INTRO && (rolls == NUM_ROLLS_BONUS_INTRO || !(time < NUM_SECONDS_BONUS_INTRO)))
            {
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            }
            // Bonuses stay off for every stage ordered before STAGE_BONUS_INTRO. They are on from
            // that stage onward, including while its own lesson is still paused.
            if (this.tutorial_stage() < TUTOR_STAGES.STAGE_BONUS_INTRO)
            {
                gameplay_logic.disable_bonuses(true);
            }
            else
            {
                gameplay_logic.disable_bonuses(false);
            }
            // The level-up lesson waits until the player's level_count() is above zero.
            // ensure_level_up forces a level-up after the race that leaves the count at 1.
            if (this.tutorial_stage() == TUTOR_STAGES.STAGE_LEVEL_UP_INTRO && the_player.level_count() > 0)
            {
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            }
            // The horseshoe explanation (entered paused when the race button is pressed with two
            // races done) and the ability summary (three races done) both trigger at exactly 5
            // rolls or from 15 s.
            if (tutorial_stage() == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_EXPLAIN && (rolls == NUM_ROLLS_HORSESHOE_EXPLAIN || !(time < NUM_SECONDS_HORSESHOE_EXPLAIN)))
            {
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            }
            if (tutorial_stage() == TUTOR_STAGES.STAGE_ABILITY_SUMMARY && (rolls == NUM_ROLLS_ABILITY_EXPLAIN || !(time < NUM_SECONDS_ABILITY_EXPLAIN)))
            {
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            }
            handled = true;
        }
        return handled;
    }

    /// <summary>
    /// True only while tutorials are on and the first race has not finished.
    /// </summary>
    public virtual bool handle_on_player_info(Game game_logic)
    {
        return !tutorials_disabled() && !game_logic.is_first_race_over();
    }

    /// <summary>
    /// After a race, ensure_level_up forces level 2 when the race count reads exactly 1.
    /// </summary>
    public virtual void handle_end_race(Game game_logic, Player the_player, Garage garage)
    {
        this.ensure_level_up(game_logic, the_player, garage);
    }

    /// <summary>
    /// Starts the tutorial when no race has been counted yet. change_tutorial_stage refuses to move
    /// backward, so a player already past STAGE_FIRST_RACE_INTRO keeps their stage and only the
    /// play state becomes TUTOR_PLAY.
    /// </summary>
    public virtual void handle_start_race(Game game_logic, Player the_player, Garage garage)
    {
        int total_races = game_logic.num_total_races();
        if (total_races == 0)
        {
            this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            this.change_tutorial_stage(TUTOR_STAGES.STAGE_FIRST_RACE_INTRO);
        }
    }

    /// <summary>
    /// Main menu gate. Returns false when tutorials are off and true for every button except the
    /// race button. For the race button it returns true only when the race count and stage match
    /// one of the four pairs below, and then enters the next in-race lesson paused. Example: with 2
    /// races done and stage STAGE_RACE3, pressing race moves to STAGE_GOLDEN_HORSESHOE_EXPLAIN
    /// paused, and handle_gameplay_update shows it after 5 rolls or 15 s.
    /// </summary>
    public virtual bool handle_on_main_ui(GAME_MENU main_ui_button, Game game_logic)
    {
        if (tutorials_disabled())
            return false;
        if (main_ui_button != GAME_MENU.RACE_MENU)
            return true;
        int total_races = game_logic.num_total_races();
        if (total_races == 1)
        {
            if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE2 && main_ui_button == GAME_MENU.RACE_MENU)
            {
                // The pause must come after change_tutorial_stage, which sets TUTOR_PLAY. In the
                // other order the bonus pop-up would show at once instead of waiting for its roll
                // or time threshold.
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_BONUS_INTRO);
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PAUSE);
                return true;
            }
        }
        else if (total_races == 2)
        {
            if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE3 && main_ui_button == GAME_MENU.RACE_MENU)
            {
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_EXPLAIN);
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PAUSE);
                return true;
            }
        }
        else if (total_races == 3)
        {
            if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE4 && main_ui_button == GAME_MENU.RACE_MENU)
            {
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_ABILITY_SUMMARY);
                this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PAUSE);
                return true;
            }
        }
        else if (total_races == 4 && tutorial_stage() == TUTOR_STAGES.STAGE_RACE5 && main_ui_button == GAME_MENU.RACE_MENU)
        {
            this.change_tutorial_stage(TUTOR_STAGES.STAGE_STANDING_EXPLAIN);
            this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PAUSE);
            return true;
        }
        return false;
    }

    /// <summary>
    /// After the first race, up to and including the first stable visit, this sends the player from
    /// the race screen straight to the garage, closes the result screen and returns true. Returns
    /// false when tutorials are off, during the first race, or once the stage is past
    /// STAGE_STABLE_FIRST_TIME.
    /// </summary>
    public virtual bool handle_on_race_ui(MainLogic main_logic, Game game_logic)
    {
        if (tutorials_disabled())
            return false;
        if (!game_logic.is_first_race_over())
            return false;
        // Compared by enum order, so every stage up to the first stable visit redirects, including
        // STAGE_INITIAL.
        if (this.m_tutorial_current_stage <= TUTOR_STAGES.STAGE_STABLE_FIRST_TIME)
        {
            main_logic.change_current_menu((int) GAME_MENU.GARAGE_MENU);
            game_logic.change_race_result_screen_up(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides where the race results screen leads while the tutorial runs.
    /// </summary>
    public virtual TUTORIAL_RACE_RESULT handle_on_race_results_ui(
    MainLogic main_logic,
    Game game_logic,
    Player the_player)
    {
        // NOT_HANDLED leaves the results screen entirely to the game.
        if (tutorials_disabled())
            return TUTORIAL_RACE_RESULT.NOT_HANDLED;
        // Before the first race counts as over, the results always lead back to the stable.
        if (!game_logic.is_first_race_over())
            return TUTORIAL_RACE_RESULT.SEND_TO_STABLE;
        // From the second race on, the results lesson is shown once. Done stays hidden only
        // while that stage is current.
        if (game_logic.num_total_races() >= 2)
        {
            this.ensure_tutorial_stage(TUTOR_STAGES.STAGE_RESULTS);
            if (tutorial_stage() == TUTOR_STAGES.STAGE_RESULTS)
                return TUTORIAL_RACE_RESULT.DONT_SHOW_DONE_BUTTON;
        }
        // Reached with fewer than two races, or once the stage is past STAGE_RESULTS. Only
        // STAGE_STANDING_EXPLAIN routes to the league screen; every other stage returns to the
        // stable.
        return tutorial_stage() == TUTOR_STAGES.STAGE_STANDING_EXPLAIN ? TUTORIAL_RACE_RESULT.SEND_TO_LEAGUE_UI : TUTORIAL_RACE_RESULT.SEND_TO_STABLE;
    }

    public virtual TUTORIAL_SHOP_UI handle_shop_ui()
    {
        // Both branches return NOT_HANDLED, so the shop is never changed by the tutorial.
        return tutorials_disabled() ? TUTORIAL_SHOP_UI.NOT_HANDLED : TUTORIAL_SHOP_UI.NOT_HANDLED;
    }

    /// <summary>
    /// Raises the stage to at least new_tutor_stage and sets TUTOR_PLAY; if the stage is already
    /// later, it does nothing. When the stage already equals new_tutor_stage it still resets the
    /// play state to TUTOR_PLAY, so a hook that calls this on each invocation keeps re-arming that
    /// stage's pop-up until a tap moves the stage on.
    /// </summary>
    public virtual void ensure_tutorial_stage(TUTOR_STAGES new_tutor_stage)
    {
        if (tutorial_stage() > new_tutor_stage)
            return;
        this.change_tutorial_stage(new_tutor_stage);
        this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
    }

    /// <summary>
    /// While tutorials are on, the welcome screen is skipped: the garage menu opens and the welcome
    /// screen flag is cleared.
    /// </summary>
    public virtual bool handle_on_welcome_ui(MainLogic main_logic, Game game_logic)
    {
        if (tutorials_disabled())
            return false;
        main_logic.change_current_menu((int) GAME_MENU.GARAGE_MENU);
        game_logic.change_welcome_screen_up(false);
        return true;
    }

    /// <summary>
    /// Garage hook; returns true when the tutorial has set up the garage for the current stage. It
    /// first raises the stage to a floor chosen by the race count. Then, per stage, it selects a
    /// racer and tops up energy, stored energy, horseshoes or coins so the lesson's action is
    /// possible. It locks or hides every button except the one being taught, and moves the stage on
    /// once the player's counters show the action was done. Returns false when tutorials are off or
    /// the stage matches none of the branches.
    /// </summary>
    public virtual bool handle_on_garage_ui(
    MainLogic main_logic,
    Game game_logic,
    Garage garage,
    Player the_player,
    GarageUI garage_ui,
    PopUpUI pop_up,
    ContextButton[] context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        if (tutorials_disabled())
            return false;
        int total_races = game_logic.num_total_races();
        // Floor stage per race count: 0 or 1 race gives the first stable visit, 2 the golden
        // apple, 3 the corral unlock, 4 stable training and 5 the in-app purchase explanation.
        // Other counts leave the stage alone, and ensure_tutorial_stage never lowers it.
        switch (total_races)
        {
            case 0:
            case 1:
                ensure_tutorial_stage(TUTOR_STAGES.STAGE_STABLE_FIRST_TIME);
                break;
            case 2:
                ensure_tutorial_stage(TUTOR_STAGES.STAGE_GOLDEN_APPLE);
                break;
            case 3:
                ensure_tutorial_stage(TUTOR_STAGES.STAGE_CORRAL_UNLOCKED);
                break;
            case 4:
                ensure_tutorial_stage(TUTOR_STAGES.STATE_STABLE_TRAIN);
                break;
            case 5:
                ensure_tutorial_stage(TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN);
                break;
        }
        Racer racer = null;
        if (tutorial_stage() == TUTOR_STAGES.STAGE_STABLE_FIRST_TIME)
        {
            // The first lesson always works on slot 0. A missing racer is logged, but the buttons
            // are still locked below.
            garage_ui.change_to_selected_racer(0, garage);
            racer = garage.racer_slot(0);
            if (racer)
            {
                // Leaves the racer exactly one feeding short of the league fee; for example, a fee
                // of 10 and a feed amount of 4 give 6 energy. This runs on every call during this
                // stage. The checked subtraction throws on int overflow instead of wrapping.
                int start_energy = checked (game_logic.league_energy_fee() - game_logic.feed_amount_energy());
                racer.change_current_energy((float) start_energy);
            }
            else
                UnityEngine.Debug.LogError("invalid racer selected on garage ui");
            handle_garage_first_time_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_STABLE_NEED_ENERGY)
        {
            // The need-energy stage only explains; all garage buttons stay locked until its pop-up
            // is tapped away.
            handle_garage_first_time_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_STABLE_FEED_HORSE)
        {
            garage_ui.change_to_selected_racer(0, garage);
            handle_garage_feed_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            // Feeding once moves to STAGE_RACE2, and change_tutorial_stage sets TUTOR_PLAY so the
            // race prompt appears.
            if (game_logic.total_times_fed() > 0)
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_RACE2);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE2)
        {
            garage_ui.change_to_selected_racer(0, garage);
            racer = garage.racer_slot(0);
            if (!racer)
            {
                UnityEngine.Debug.LogError("Invalid racer");
                return true;
            }
            // Energy is set to exactly the league fee on every call during this stage, so the
            // racer can afford one race whatever happened to it before.
            racer.change_current_energy((float) game_logic.league_energy_fee());
            garage_ui.change_to_selected_racer(0, garage);
            handle_garage_race_again_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_GOLDEN_APPLE)
        {
            garage_ui.change_to_selected_racer(0, garage);
            // Using stored energy once ends this lesson. Until then, the stored pool is topped up
            // to the league fee: a fee of 10 with 3 stored adds 7. The int cast drops any
            // fractional part of the difference, and a pool already at or above the fee is left
            // unchanged.
            if (the_player.total_times_stored_energy_used() > 0)
            {
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE);
            }
            else
            {
                int missing_energy = checked ((int) (game_logic.league_energy_fee() - the_player.stored_energy()));
                if (missing_energy >= 0)
                    the_player.increment_stored_energy((float) missing_energy);
            }
            handle_garage_golden_apple_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE)
        {
            // Explanation step only: garage actions and both golden buttons are off and only racer
            // slot 0 stays enabled.
            handle_garage_golden_horseshoe_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_USE)
        {
            garage_ui.change_to_selected_racer(0, garage);
            // Using a horseshoe once moves to STAGE_RACE3. Until then the player is given one
            // horseshoe whenever they hold none, so the lesson can be completed.
            if (the_player.total_times_horseshoe_used() > 0)
            {
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_RACE3);
            }
            else
            {
                if (the_player.horseshoes() <= 0)
                    the_player.increment_horseshoes(1);
            }
            handle_garage_golden_horseshoe_use_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        // As in STAGE_RACE2, slot 0's energy is set to the league fee on every call before the
        // race prompt.
        if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE3)
        {
            garage_ui.change_to_selected_racer(0, garage);
            racer = garage.racer_slot(0);
            racer.change_current_energy((float) game_logic.league_energy_fee());
            handle_garage_race_again_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_CORRAL_UNLOCKED)
        {
            handle_corral_unlocked_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        // The trade lesson selects the second slot, and only the buy/trade button stays usable.
        if (tutorial_stage() == TUTOR_STAGES.STAGE_STABLE_TRADE_BUTTON)
        {
            garage_ui.change_to_selected_racer(1, garage);
            handle_trade_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        // Reaching the garage while still on the first buy explanation, which
        // handle_on_racer_selection_ui raises, skips straight to the reminder stage.
        if (tutorial_stage() == TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1)
        {
            this.change_tutorial_stage(TUTOR_STAGES.STATE_HORSE_BUY_REMINDER);
            return true;
        }
        // Everything is locked and the reminder pop-up is re-armed with TUTOR_PLAY on every call
        // while this stage lasts.
        if (tutorial_stage() == TUTOR_STAGES.STATE_HORSE_BUY_REMINDER)
        {
            garage_ui.change_to_selected_racer(1, garage);
            handle_garage_disable_all_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            return true;
        }
        // The fourth race uses the second horse; unlike the earlier race prompts, its energy is
        // not adjusted here.
        if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE4)
        {
            racer = garage.racer_slot(1);
            garage_ui.change_to_selected_racer(1, garage);
            handle_garage_race_again_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STATE_STABLE_TRAIN)
        {
            garage_ui.change_to_selected_racer(1, garage);
            // One training session moves to STAGE_RACE5. Until then, if coins are below the
            // selected racer's train cost, the full cost is added rather than the shortfall; for
            // example, 30 coins with a cost of 50 becomes 80.
            if (game_logic.total_times_trained() > 0)
            {
                this.change_tutorial_stage(TUTOR_STAGES.STAGE_RACE5);
            }
            else
            {
                Racer selected = garage.selected_racer();
                int coin = the_player.current_coin();
                int train_cost = selected.current_train_cost(Game.BASE_TRAIN_COST);
                if (coin < train_cost)
                    the_player.increment_coin(train_cost, selected);
            }
            handle_train_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_RACE5)
        {
            // The fifth race prompt re-arms its pop-up with TUTOR_PLAY on every call and leaves
            // only the race menu button usable.
            racer = garage.racer_slot(1);
            garage_ui.change_to_selected_racer(1, garage);
            this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
            handle_garage_race_again_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN)
        {
            // The in-app purchase and feed/train reminder stages only show their pop-ups, with
            // every garage button locked.
            handle_in_app_purchase_explain_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        if (tutorial_stage() == TUTOR_STAGES.STAGE_FEED_TRAIN_REMINDER)
        {
            handle_in_app_purchase_explain_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
            return true;
        }
        // STAGE_CLEAN_UP restores every button. Once tutorial_mgr_on_ui steps past it,
        // tutorials_disabled() turns true and this hook returns false at the top.
        if (tutorial_stage() != TUTOR_STAGES.STAGE_CLEAN_UP)
            return false;
        handle_return_to_normal_buttons(context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
        return true;
    }

    /// <summary>
    /// Horse buying lesson on the racer selection screen. It raises the stage to
    /// STATE_HORSE_BUY_EXPLAIN1, then makes sure the player can afford the cheapest horse before
    /// arranging the buttons. A null template array is only logged as a warning and is still passed
    /// to find_lowest_price_from_templates.
    /// </summary>
    public virtual bool handle_on_racer_selection_ui(
    Garage garage,
    MainLogic main_logic,
    Game game_logic,
    Player the_player,
    ContextButton[] context_buttons,
    UnityScript.Lang.Array horse_template_buttons)
    {
        if (tutorials_disabled())
        {
            return false;
        }
        else
        {
            if (horse_template_buttons == null)
                UnityEngine.Debug.LogWarning("We have an invalid template array!");
            // Raising to the first buy explanation also sets TUTOR_PLAY, so its pop-up shows on
            // first arrival.
            ensure_tutorial_stage(TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1);
            int lowest_price = game_logic.find_lowest_price_from_templates(horse_template_buttons);
            int current_coin = the_player.current_coin();
            // Tops coins up to exactly the lowest price and returns without touching the buttons
            // on this call. For example, a price of 200 with 150 coins adds 50; the buttons are
            // arranged on a later call once the coins suffice.
            if (current_coin < lowest_price)
            {
                the_player.increment_coin(checked (lowest_price - current_coin), garage.selected_racer());
                return true;
            }
            // During the reminder both buy and done are locked. During the first explanation only
            // buy is usable. Any later stage returns false and leaves the screen alone.
            if (tutorial_stage() == TUTOR_STAGES.STATE_HORSE_BUY_REMINDER)
            {
                handle_selection_disable_all_context_buttons(context_buttons);
                return true;
            }
            if (tutorial_stage() != TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1)
                return false;
            handle_selection_buy_button(context_buttons);
            return true;
        }
    }

    public virtual TUTORIAL_LEAGUE_RESULT handle_on_league_ui()
    {
        if (tutorials_disabled())
            return TUTORIAL_LEAGUE_RESULT.NOT_HANDLED;
        // Opening the league screen at or before the standings stage forces that stage. Done is
        // hidden only while it is current.
        this.ensure_tutorial_stage(TUTOR_STAGES.STAGE_STANDING_EXPLAIN);
        // If the stage was already past the standings lesson, ensure_tutorial_stage changed
        // nothing and the league screen behaves normally.
        if (tutorial_stage() != TUTOR_STAGES.STAGE_STANDING_EXPLAIN)
            return TUTORIAL_LEAGUE_RESULT.NOT_HANDLED;
        this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
        return TUTORIAL_LEAGUE_RESULT.DONT_SHOW_DONE_BUTTON;
    }

    public virtual bool is_tutorial_message_up()
    {
        return this.m_tutorial_message_up;
    }

    public virtual void change_tutorial_message_up(bool on_off) => this.m_tutorial_message_up = on_off;

    public virtual TUTOR_STAGES tutorial_stage() => this.m_tutorial_current_stage;

    /// <summary>
    /// Writes the stage with no ordering check and no play-state change. Used where the stage must
    /// move backward (checkpoints) or step by exactly one.
    /// </summary>
    private void change_tutorial_stage_internal(TUTOR_STAGES new_stage) => this.m_tutorial_current_stage = new_stage;

    /// <summary>
    /// Forward-only stage change: a lower stage is ignored, while the same or a higher stage is
    /// stored and the pop-up is set to TUTOR_PLAY.
    /// </summary>
    public virtual void change_tutorial_stage(TUTOR_STAGES new_stage)
    {
        if (new_stage < this.m_tutorial_current_stage)
            return;
        this.change_tutorial_stage_internal(new_stage);
        this.change_current_tutor_play_state(TUTOR_PLAY_STATES.TUTOR_PLAY);
    }

    /// <summary>
    /// True once the current stage is strictly past the given stage number; if they are equal, that
    /// stage is still running.
    /// </summary>
    public virtual bool is_tutorial_over(int tutorial_stage)
    {
        return (int) this.m_tutorial_current_stage > tutorial_stage;
    }

    /// <summary>
    /// The tutorial ends either through the runtime switch or when the stage moves past
    /// STAGE_CLEAN_UP, which tutorial_mgr_on_ui does. Because the stage is saved, that second kind
    /// of ending carries over to later sessions.
    /// </summary>
    public virtual bool tutorials_disabled()
    {
        return this.m_is_disabled || this.m_tutorial_current_stage > TUTOR_STAGES.STAGE_CLEAN_UP;
    }

    /// <summary>
    /// Saves only the stage number. The play state and the disabled flag are not stored, so after
    /// loading the play state keeps its in-memory value until a hook sets it.
    /// </summary>
    public virtual void save_instance_data()
    {
        PlayerPrefs.SetInt("m_tutorial_current_stage", (int) this.m_tutorial_current_stage);
    }

    /// <summary>
    /// Restores the stage, falling back to STAGE_INITIAL when nothing was saved under this key.
    /// </summary>
    public virtual void load_instance_data()
    {
        this.m_tutorial_current_stage = (TUTOR_STAGES) PlayerPrefs.GetInt("m_tutorial_current_stage", (int) TUTOR_STAGES.STAGE_INITIAL);
    }

    /// <summary>
    /// Locks or hides both the buy and done buttons on the selection screen.
    /// </summary>
    public virtual void handle_selection_disable_all_context_buttons(
    ContextButton[] selection_context_buttons)
    {
        this.handle_selection_context_helper(selection_context_buttons, true, true);
    }

    /// <summary>
    /// Only buy stays usable; done stays locked or hidden, so the screen cannot be left through it
    /// during the first buy explanation.
    /// </summary>
    public virtual void handle_selection_buy_button(ContextButton[] selection_context_buttons)
    {
        this.handle_selection_context_helper(selection_context_buttons, false, true);
    }

    /// <summary>
    /// Used by the first-time and need-energy stable lessons: every garage button is locked and
    /// every racer button disabled.
    /// </summary>
    public virtual void handle_garage_first_time_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_disable_all_buttons(garage_context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
    }

    /// <summary>
    /// Only the feed button is active; racer slot 0 stays selectable and all main menu buttons are
    /// locked or hidden.
    /// </summary>
    public virtual void handle_garage_feed_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, false, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 0);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// All garage actions are locked except the race menu button, which is unlocked, marked new and
    /// pulsing. The single-button unlock must come after handle_main_ui_buttons_helper(true), which
    /// locks or hides every main button and would otherwise close the race button too.
    /// </summary>
    public virtual void handle_garage_race_again_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 0);
        this.handle_main_ui_buttons_helper(true);
        this.disable_main_ui_button_helper(GAME_MENU.RACE_MENU, false);
        this.m_main_ui.change_is_new_main_ui_button(GAME_MENU.RACE_MENU, true);
        this.m_main_ui.change_pulsating_main_ui_button(GAME_MENU.RACE_MENU, true);
    }

    /// <summary>
    /// Golden apple lesson: only the apple button is active, with racer slot 0 enabled.
    /// </summary>
    public virtual void handle_garage_golden_apple_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, false, true);
        this.handle_racer_buttons_helper(racer_buttons, 0);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// All context and golden buttons are off, racer slot 0 is enabled and main buttons are locked.
    /// </summary>
    public virtual void handle_garage_golden_horseshoe_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 0);
        this.handle_main_ui_buttons_helper(true);
    }

    public virtual void handle_in_app_purchase_explain_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        // Same layout as handle_garage_disable_all_buttons, kept under its own name for the last
        // two explanation stages.
        this.handle_garage_disable_all_buttons(garage_context_buttons, racer_buttons, golden_apple_button, golden_horseshoe_button);
    }

    /// <summary>
    /// The horseshoe becomes active. The apple is first marked disabled by the helper, then its
    /// base button is switched back to enabled with pulsing off.
    /// </summary>
    public virtual void handle_garage_golden_horseshoe_use_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, false);
        BaseButton baseButton = (golden_apple_button.base_button());
        baseButton.change_pulsate(false);
        baseButton.change_enabled(true);
        this.handle_racer_buttons_helper(racer_buttons, 0);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// Corral lesson: everything is off except racer slot 1.
    /// </summary>
    public virtual void handle_corral_unlocked_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 1);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// Passing -1 as the slot disables every racer button, since no index matches it.
    /// </summary>
    public virtual void handle_garage_disable_all_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, -1);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// Training lesson: only the train button is active, and racer slot 1 is enabled.
    /// </summary>
    public virtual void handle_train_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, false, true);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 1);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// Trade lesson: only the buy/trade button is active, and racer slot 1 is enabled.
    /// </summary>
    public virtual void handle_trade_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.handle_garage_context_helper(garage_context_buttons, true, true, false);
        this.handle_golden_buttons_helper(golden_apple_button, golden_horseshoe_button, true, true);
        this.handle_racer_buttons_helper(racer_buttons, 1);
        this.handle_main_ui_buttons_helper(true);
    }

    /// <summary>
    /// Clears both hide and lock, because which one the helpers used depends on
    /// UIHelperFunctions.use_hide_system(). Hide and lock are cleared before the base button is
    /// checked, so a missing base button or base object skips only the pulse, enabled and new
    /// resets, and logs an error.
    /// </summary>
    private void return_context_button_to_normal(ContextButton context_button)
    {
        context_button.change_slide_hide(false);
        context_button.change_is_locked(false);
        BaseButton baseButton = context_button.base_button();
        if (!baseButton)
        {
            UnityEngine.Debug.LogError("invalid base_button");
        }
        else
        {
            BaseObject baseObject = baseButton.base_object();
            if (!baseObject)
            {
                UnityEngine.Debug.LogError("invalid base_object");
            }
            else
            {
                baseButton.change_pulsate(false);
                baseButton.change_enabled(true);
                baseObject.change_is_new(false);
            }
        }
    }

    /// <summary>
    /// Restores the three garage context buttons, both golden buttons, every racer button and the
    /// main UI. Called while the stage is STAGE_CLEAN_UP.
    /// </summary>
    public virtual void handle_return_to_normal_buttons(
    ContextButton[] garage_context_buttons,
    RacerButton[] racer_buttons,
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button)
    {
        this.return_context_button_to_normal(garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.FEED_BUTTON]);
        this.return_context_button_to_normal(garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON]);
        this.return_context_button_to_normal(garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON]);
        this.return_context_button_to_normal(golden_apple_button);
        this.return_context_button_to_normal(golden_horseshoe_button);
        for (int index = 0; index < racer_buttons.Length; ++index)
        {
            RacerButton racerButton = racer_buttons[index];
            racerButton.change_enabled(true);
        }
        this.m_main_ui.return_buttons_to_normal();
    }

    /// <summary>
    /// Shared by the garage presets. A true flag hides the button when the hide system is on and
    /// locks it otherwise. A false flag leaves the button usable and turns on pulsing and the new
    /// marker, so it stands out; a true flag turns both off. The array is indexed by
    /// STABLE_CONTEXT_BUTTONS values, so it must hold at least those entries.
    /// </summary>
    private void handle_garage_context_helper(
    ContextButton[] garage_context_buttons,
    bool disable_feed,
    bool disable_train,
    bool disable_trade)
    {
        if (UIHelperFunctions.use_hide_system())
        {
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_slide_hide(disable_feed);
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_slide_hide(disable_train);
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON].change_slide_hide(disable_trade);
        }
        else
        {
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_is_locked(disable_feed);
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_is_locked(disable_train);
            garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON].change_is_locked(disable_trade);
        }
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_pulsate(!disable_feed);
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_is_new(!disable_feed);
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_pulsate(!disable_train);
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_is_new(!disable_train);
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON].change_pulsate(!disable_trade);
        garage_context_buttons[(int) STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON].change_is_new(!disable_trade);
    }

    /// <summary>
    /// Same hide-or-lock and pulse pattern as handle_garage_context_helper, applied to the
    /// selection screen's buy and done buttons.
    /// </summary>
    private void handle_selection_context_helper(
    ContextButton[] selection_context_buttons,
    bool disable_buy,
    bool disable_done)
    {
        if (UIHelperFunctions.use_hide_system())
        {
            selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_slide_hide(disable_buy);
            selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_slide_hide(disable_done);
        }
        else
        {
            selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_is_locked(disable_buy);
            selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_is_locked(disable_done);
        }
        selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_pulsate(!disable_buy);
        selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_is_new(!disable_buy);
        selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_pulsate(!disable_done);
        selection_context_buttons[(int) HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_is_new(!disable_done);
    }

    /// <summary>
    /// Enables only the button at enable_slot and disables all others; an index outside the array
    /// disables all of them.
    /// </summary>
    private void handle_racer_buttons_helper(RacerButton[] racer_buttons, int enable_slot)
    {
        for (int index = 0; index < racer_buttons.Length; ++index)
        {
            RacerButton racerButton = racer_buttons[index];
            if (index == enable_slot)
                racerButton.change_enabled(true);
            else
                racerButton.change_enabled(false);
        }
    }

    /// <summary>
    /// Same hide-or-lock and pulse pattern for the golden apple and golden horseshoe buttons.
    /// </summary>
    private void handle_golden_buttons_helper(
    ContextButton golden_apple_button,
    ContextButton golden_horseshoe_button,
    bool disable_apple,
    bool disable_horseshoe)
    {
        if (UIHelperFunctions.use_hide_system())
        {
            golden_apple_button.change_slide_hide(disable_apple);
            golden_horseshoe_button.change_slide_hide(disable_horseshoe);
        }
        else
        {
            golden_apple_button.change_is_locked(disable_apple);
            golden_horseshoe_button.change_is_locked(disable_horseshoe);
        }
        golden_apple_button.change_pulsate(!disable_apple);
        golden_apple_button.change_is_new(!disable_apple);
        golden_horseshoe_button.change_pulsate(!disable_horseshoe);
        golden_horseshoe_button.change_is_new(!disable_horseshoe);
    }

    /// <summary>
    /// A true argument hides or locks every main menu button, following the same hide-system switch
    /// as the other helpers.
    /// </summary>
    private void handle_main_ui_buttons_helper(bool disable_main_buttons)
    {
        if (UIHelperFunctions.use_hide_system())
            this.m_main_ui.hide_main_buttons(disable_main_buttons);
        else
            this.m_main_ui.lock_main_buttons(disable_main_buttons);
    }

    /// <summary>
    /// Per-button version of the main menu switch; handle_garage_race_again_buttons passes false to
    /// reopen the race button after all of them were closed.
    /// </summary>
    private void disable_main_ui_button_helper(GAME_MENU menu_button, bool disable_button)
    {
        if (UIHelperFunctions.use_hide_system())
            this.m_main_ui.slide_hide_main_ui_button(menu_button, disable_button);
        else
            this.m_main_ui.lock_main_ui_button(menu_button, disable_button);
    }

    /// <summary>
    /// Draws the current stage's pop-up on each call while tutorials are on and the play state is
    /// TUTOR_PLAY. Each stage branch sets the icon, arrow, size, position, text alignment and text
    /// from string_table, using offsets from the PopUpUI defaults. When the pop-up reports a
    /// dismissal and the stage advances on tap, the play state stored for the stage being left is
    /// applied and the stage steps by one.
    /// </summary>
    public virtual void tutorial_mgr_on_ui(PopUpUI pop_up, StringTable string_table)
    {
        if (tutorials_disabled())
            return;
        if (this.m_current_tutor_play_state != TUTOR_PLAY_STATES.TUTOR_PLAY)
            return;
        // Default tap-prompt position, reset on every call; stages that need it elsewhere override
        // it in their branch.
        pop_up.change_tap_to_update_position(TapToContinuePosition.BOTTOM_CENTER);
        TUTOR_STAGES tutorialCurrentStage = this.m_tutorial_current_stage;
        // Offsets are computed in a checked context, so an int overflow throws instead of
        // wrapping.
        checked
        {
            if (tutorialCurrentStage == TUTOR_STAGES.STAGE_FIRST_RACE_INTRO)
            {
                pop_up.change_icon_enable(false);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_first_race_intro);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_FIRST_RACE_KEY)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.SW_ARROW);
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 100));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 97, PopUpUI.DEFAULT_LOC_Y + 6);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 70), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 63));
                pop_up.skin_style().alignment = TextAnchor.UpperRight;
                pop_up.change_text(string_table.m_stage_first_race_key);
                pop_up.change_tap_to_update_position(TapToContinuePosition.RIGHT_SIDE);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_WHERE_IS_HORSE)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.N_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 65), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 85));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y - 60);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 175);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_first_where_is_horse);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_STABLE_FIRST_TIME)
            {
                pop_up.change_icon_enable(false);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_garage_first_time);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_STABLE_NEED_ENERGY)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.N_ARROW);
                pop_up.resize((int) (PopUpUI.DEFAULT_SMALL_SIZE_X + 20), (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 30));
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 30), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 65));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 140);
                pop_up.skin_style().alignment = TextAnchor.UpperCenter;
                pop_up.change_text(string_table.m_stage_garage_need_energy);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_STABLE_FEED_HORSE)
            {
                // This branch, like those for STAGE_RACE2 and STAGE_RACE3, does not call
                // change_icon_enable, so the icon's visibility stays as the previous pop-up left
                // it.
                pop_up.change_arrow_direction((int) ARROW_DIR.NE_ARROW);
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 60));
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 150), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 10));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 70, PopUpUI.DEFAULT_LOC_Y + 45);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_garage_feed_horse);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_RACE2)
            {
                pop_up.change_arrow_direction((int) ARROW_DIR.NW_ARROW);
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 60));
                pop_up.change_icon_position((float) PopUpUI.DEFAULT_ICON_LOC_X, (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 10));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 28, PopUpUI.DEFAULT_LOC_Y + 43);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_race2);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_BONUS_INTRO)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.S_ARROW);
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 50));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 97, PopUpUI.DEFAULT_LOC_Y - 50);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 60), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 60));
                pop_up.skin_style().alignment = TextAnchor.MiddleRight;
                pop_up.change_text(string_table.m_stage_bonus_intro);
                pop_up.change_tap_to_update_position(TapToContinuePosition.RIGHT_SIDE);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_LEVEL_UP_INTRO)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.N_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X - 65), (float) (PopUpUI.DEFAULT_ICON_LOC_Y - 70));
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 50));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X - 30, PopUpUI.DEFAULT_LOC_Y - 40);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_level_up_intro);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_RESULTS)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.S_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 64), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 140));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y - 50);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 30);
                pop_up.change_tap_to_update_position(TapToContinuePosition.TOP_CENTER);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_results);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_GOLDEN_APPLE)
            {
                pop_up.change_icon_enable(true);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 50, PopUpUI.DEFAULT_REG_SIZE_Y - 100);
                pop_up.change_arrow_direction((int) ARROW_DIR.E_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 145), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 125));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 18, PopUpUI.DEFAULT_LOC_Y + 150);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_golden_apple);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE)
            {
                pop_up.change_icon_enable(false);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 15, PopUpUI.DEFAULT_LOC_Y + 180);
                pop_up.resize((int) (PopUpUI.DEFAULT_SMALL_SIZE_X + 60), (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 100));
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_golden_horseshoe);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_USE)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.E_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 145), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 180));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 50, PopUpUI.DEFAULT_REG_SIZE_Y - 100);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 18, PopUpUI.DEFAULT_LOC_Y + 150);
                pop_up.skin_style().alignment = TextAnchor.UpperCenter;
                pop_up.change_text(string_table.m_stage_golden_horseshoe_use);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_RACE3)
            {
                pop_up.change_arrow_direction((int) ARROW_DIR.NW_ARROW);
                pop_up.resize((int) PopUpUI.DEFAULT_SMALL_SIZE_X, (int) (PopUpUI.DEFAULT_SMALL_SIZE_Y - 150));
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X - 20), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 10));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 5, PopUpUI.DEFAULT_LOC_Y + 45);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_race3);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_RACE4)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.W_ARROW);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 100, PopUpUI.DEFAULT_REG_SIZE_Y - 140);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X - 10), (float) (PopUpUI.DEFAULT_ICON_LOC_Y - 30));
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 15, PopUpUI.DEFAULT_LOC_Y - 50);
                pop_up.skin_style().alignment = TextAnchor.UpperRight;
                pop_up.change_text(string_table.m_stage_race4);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_EXPLAIN)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.N_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 65), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 75));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y - 100);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 140);
                pop_up.skin_style().alignment = TextAnchor.LowerCenter;
                pop_up.change_text(string_table.m_stage_golden_horseshoe_explain);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_CORRAL_UNLOCKED)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.S_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 60), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 85));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y - 170);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 50);
                pop_up.change_tap_to_update_position(TapToContinuePosition.TOP_CENTER);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_corral_unlocked);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_STABLE_TRADE_BUTTON)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.SE_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 145), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 50));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 80, PopUpUI.DEFAULT_REG_SIZE_Y - 200);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 36, PopUpUI.DEFAULT_LOC_Y + 50);
                pop_up.skin_style().alignment = TextAnchor.UpperLeft;
                pop_up.change_text(string_table.m_stage_garage_trade_button);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1)
            {
                pop_up.change_icon_enable(false);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 100, PopUpUI.DEFAULT_REG_SIZE_Y - 150);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y + 200);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_horse_buy_explain1);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STATE_HORSE_BUY_REMINDER)
            {
                pop_up.change_icon_enable(false);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X + 50, PopUpUI.DEFAULT_REG_SIZE_Y - 50);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X - 15, PopUpUI.DEFAULT_LOC_Y);
                pop_up.skin_style().alignment = TextAnchor.UpperCenter;
                pop_up.change_text(string_table.m_stage_horse_buy_reminder);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_RACE5)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.NW_ARROW);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 50, PopUpUI.DEFAULT_REG_SIZE_Y - 130);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X - 20), (float) PopUpUI.DEFAULT_ICON_LOC_Y);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 20, PopUpUI.DEFAULT_LOC_Y - 20);
                pop_up.skin_style().alignment = TextAnchor.UpperRight;
                pop_up.change_text(string_table.m_stage_race5);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STATE_STABLE_TRAIN)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.E_ARROW);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y - 100);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X - 10, PopUpUI.DEFAULT_LOC_Y - 10);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 150), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 20));
                pop_up.skin_style().alignment = TextAnchor.UpperLeft;
                pop_up.change_text(string_table.m_stage_garage_train);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_ABILITY_SUMMARY)
            {
                pop_up.change_icon_enable(false);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 65), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 85));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X + 30, PopUpUI.DEFAULT_REG_SIZE_Y - 50);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y);
                pop_up.skin_style().alignment = TextAnchor.UpperCenter;
                pop_up.change_text(string_table.m_stage_ability_summary);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_STANDING_EXPLAIN)
            {
                pop_up.change_icon_enable(false);
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X, PopUpUI.DEFAULT_REG_SIZE_Y);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X, PopUpUI.DEFAULT_LOC_Y);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_text(string_table.m_stage_standings_explain);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.W_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X - 20), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 60));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 100, PopUpUI.DEFAULT_REG_SIZE_Y - 60);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 20, PopUpUI.DEFAULT_LOC_Y + 40);
                pop_up.skin_style().alignment = TextAnchor.UpperCenter;
                pop_up.change_text(string_table.m_stage_in_app_purchase_explain);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_FEED_TRAIN_REMINDER)
            {
                pop_up.change_icon_enable(true);
                pop_up.change_arrow_direction((int) ARROW_DIR.S_ARROW);
                pop_up.change_icon_position((float) (PopUpUI.DEFAULT_ICON_LOC_X + 125), (float) (PopUpUI.DEFAULT_ICON_LOC_Y + 160));
                pop_up.resize(PopUpUI.DEFAULT_REG_SIZE_X - 17, PopUpUI.DEFAULT_REG_SIZE_Y + 90);
                pop_up.change_position(PopUpUI.DEFAULT_LOC_X + 9, PopUpUI.DEFAULT_LOC_Y - 30);
                pop_up.skin_style().alignment = TextAnchor.MiddleCenter;
                pop_up.change_tap_to_update_position(TapToContinuePosition.TOP_CENTER);
                pop_up.change_text(string_table.m_stage_feed_train_reminder);
            }
            else if (tutorialCurrentStage == TUTOR_STAGES.STAGE_CLEAN_UP)
                this.change_tutorial_stage_internal(m_tutorial_current_stage + 1);
        }
        // STAGE_CLEAN_UP draws nothing; its branch above moves the stage one past it, which ends
        // the tutorial from the next call on. advance_on_tap stays false for any stage index the
        // range check rejects, and only a true value reaches the m_stage_play_states lookup below.
        // Both arrays are therefore read only with an index that passed the check.
        bool advance_on_tap = false;
        int stage_index = (int) this.m_tutorial_current_stage;
        if (MathHelper.within(stage_index, 0, this.m_stage_advance_types.Length))
            advance_on_tap = this.m_stage_advance_types[stage_index] == TUTOR_ADVANCE_TYPES.ADVANCE_ON_TAP;
        // Only a true result from on_pop_up_ui can move the stage. Stages that advance on a user
        // condition never move here; only the hooks move them.
        if (!pop_up.on_pop_up_ui(advance_on_tap))
            return;
        if (advance_on_tap)
        {
            // Trace with the constructor defaults: at STAGE_FIRST_RACE_INTRO (advance on tap, play
            // state TUTOR_PAUSE), a tap sets TUTOR_PAUSE and moves one stage on. The next pop-up
            // then waits until handle_gameplay_update sets TUTOR_PLAY. The play state is applied
            // before the increment because it is looked up by the stage being left.
            this.change_current_tutor_play_state(this.m_stage_play_states[(int) this.m_tutorial_current_stage]);
            this.change_tutorial_stage_internal(this.m_tutorial_current_stage + 1);
        }
    }

    /// <summary>
    /// Switches tutorials off or on for this session only; the flag is not saved with the stage.
    /// </summary>
    public virtual void disable_tutorials(bool on_off) => this.m_is_disabled = on_off;

    /// <summary>
    /// Rewinds a stage that is partway through a section to the checkpoint at the start of that
    /// section, and resets the game, garage and player state that section expects.
    /// ensure_tutorial_level_cap and ensure_tutorial_money_cap run first. Stages up to and
    /// including STAGE_STABLE_FIRST_TIME go back to the first race intro with no other resets; each
    /// later section calls its handle_checkpointN. Example: a stage equal to checkpoint2
    /// (STAGE_GOLDEN_APPLE) falls in the [checkpoint2, checkpoint3) range and keeps that stage,
    /// while a stage equal to checkpoint1 drops back to checkpoint0.
    /// </summary>
    public virtual void handle_checkpoints(Game game_logic, Garage garage, Player player)
    {
        if (tutorials_disabled())
            return;
        // Each missing argument is logged and the method returns before the caps are applied or
        // the stage is touched.
        if (!game_logic)
            UnityEngine.Debug.LogError("Invalid game passed into handle_checkpoints");
        else if (!garage)
            UnityEngine.Debug.LogError("Invalid garage passed into handle_checkpoints");
        else if (!player)
        {
            UnityEngine.Debug.LogError("Invalid player passed into handle_checkpoints");
        }
        else
        {
            player.ensure_tutorial_level_cap();
            player.ensure_tutorial_money_cap();
            // The first range ends at checkpoint1 inclusive and the next starts just after it;
            // later ranges include their lower checkpoint. change_tutorial_stage_internal is used
            // because change_tutorial_stage would refuse the backward move. The play state is not
            // changed here.
            if (this.m_tutorial_current_stage <= (TUTOR_STAGES) this.checkpoint1)
                this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint0);
            else if (this.m_tutorial_current_stage > (TUTOR_STAGES) this.checkpoint1 && this.m_tutorial_current_stage < (TUTOR_STAGES) this.checkpoint2)
                this.handle_checkpoint1(game_logic, garage, player);
            else if (this.m_tutorial_current_stage >= (TUTOR_STAGES) this.checkpoint2 && this.m_tutorial_current_stage < (TUTOR_STAGES) this.checkpoint3)
                this.handle_checkpoint2(game_logic, garage, player);
            else if (this.m_tutorial_current_stage >= (TUTOR_STAGES) this.checkpoint3 && this.m_tutorial_current_stage < (TUTOR_STAGES) this.checkpoint4)
                this.handle_checkpoint3(game_logic, garage, player);
            else if (this.m_tutorial_current_stage >= (TUTOR_STAGES) this.checkpoint4 && this.m_tutorial_current_stage < (TUTOR_STAGES) this.checkpoint5)
                this.handle_checkpoint4(game_logic, garage, player);
            else if (this.m_tutorial_current_stage >= (TUTOR_STAGES) this.checkpoint5 && !tutorials_disabled())
                this.handle_checkpoint5(game_logic, garage, player);
        }
    }

    /// <summary>
    /// Back to the first stable visit: race count 1, the feeding count and slot 0's feed cooldown
    /// reset, and the player's XP and level reset.
    /// </summary>
    private void handle_checkpoint1(Game game_logic, Garage garage, Player player)
    {
        game_logic.change_num_total_races(1);
        game_logic.reset_times_fed();
        Racer racer = garage.racer_slot(0);
        if (racer)
            racer.reset_feed_cooldown();
        player.reset_xp();
        player.reset_level();
        this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint1);
    }

    /// <summary>
    /// Back to the golden apple lesson. The race count becomes 2, slot 0's energy is reset and its
    /// speed buff removed, and stored energy is topped up to the league fee by the same rule the
    /// garage hook uses. Horseshoes and both usage counters are reset so the apple and horseshoe
    /// checks start from zero again.
    /// </summary>
    private void handle_checkpoint2(Game game_logic, Garage garage, Player player)
    {
        game_logic.change_num_total_races(2);
        Racer racer = garage.racer_slot(0);
        if (racer)
        {
            racer.reset_energy();
            racer.change_speed_buff(false);
        }
        int missing_energy = checked ((int) (game_logic.league_energy_fee() - player.stored_energy()));
        if (missing_energy >= 0)
            player.increment_stored_energy((float) missing_energy);
        player.reset_horseshoes();
        player.reset_times_stored_energy_used();
        player.reset_times_horseshoe_used();
        this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint2);
    }

    /// <summary>
    /// Back to the horse buy reminder, with race count 3 and slot 1 set to its maximum energy.
    /// </summary>
    private void handle_checkpoint3(Game game_logic, Garage garage, Player player)
    {
        game_logic.change_num_total_races(3);
        Racer racer = garage.racer_slot(1);
        if (racer)
            racer.change_current_energy(racer.max_energy());
        this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint3);
    }

    /// <summary>
    /// Back to stable training. The race count becomes 4; slot 1 gets ability level 1, no train
    /// cooldown and at least the league fee in energy (4 with a fee of 10 becomes 10, while 12 is
    /// kept). The training count is reset so the garage hook's completion check starts from zero.
    /// </summary>
    private void handle_checkpoint4(Game game_logic, Garage garage, Player player)
    {
        game_logic.change_num_total_races(4);
        Racer racer = garage.racer_slot(1);
        if (racer)
        {
            racer.change_ability_level(1);
            racer.reset_train_cooldown();
            if (racer.current_energy() < game_logic.league_energy_fee())
                racer.change_current_energy((float) game_logic.league_energy_fee());
        }
        game_logic.reset_times_trained();
        this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint4);
    }

    /// <summary>
    /// From the in-app purchase explanation onward, only the race count (5) and the stage are
    /// reset.
    /// </summary>
    private void handle_checkpoint5(Game game_logic, Garage garage, Player player)
    {
        game_logic.change_num_total_races(5);
        this.change_tutorial_stage_internal((TUTOR_STAGES) this.checkpoint5);
    }

    /// <summary>
    /// Copies the serialized per-stage fields into the index tables used by tutorial_mgr_on_ui. It
    /// runs from init, after Unity has applied any asset values to the fields. Stages not listed
    /// here, such as STAGE_INITIAL and STAGE_CLEAN_UP, keep the array default.
    /// </summary>
    private void setup_stages()
    {
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_FIRST_RACE_INTRO] = this.m_stage_first_race_intro_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_FIRST_RACE_KEY] = this.m_stage_first_race_key_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_WHERE_IS_HORSE] = this.m_stage_where_is_horse_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_STABLE_FIRST_TIME] = this.m_stage_garage_first_time_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_STABLE_NEED_ENERGY] = this.m_stage_garage_need_energy_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_STABLE_FEED_HORSE] = this.m_stage_garage_feed_horse_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_RACE2] = this.m_stage_race2_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_BONUS_INTRO] = this.m_stage_bonus_intro_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_LEVEL_UP_INTRO] = this.m_stage_level_up_intro_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_RESULTS] = this.m_stage_results_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_GOLDEN_APPLE] = this.m_stage_golden_apple_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE] = this.m_stage_golden_horseshoe_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_USE] = this.m_stage_golden_horseshoe_use_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_RACE3] = this.m_stage_race3_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_EXPLAIN] = this.m_stage_golden_horseshoe_explain_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_CORRAL_UNLOCKED] = this.m_stage_corral_unlocked_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_STABLE_TRADE_BUTTON] = this.m_stage_garage_trade_button_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1] = this.m_stage_horse_buy_explain1_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STATE_HORSE_BUY_REMINDER] = this.m_stage_horse_buy_reminder_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_RACE4] = this.m_stage_race4_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_ABILITY_SUMMARY] = this.m_stage_ability_summary_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STATE_STABLE_TRAIN] = this.m_stage_garage_train_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_RACE5] = this.m_stage_race5_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_STANDING_EXPLAIN] = this.m_stage_standing_explain_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN] = this.m_stage_in_app_purchase_explain_advance_type;
        this.m_stage_advance_types[(int) TUTOR_STAGES.STAGE_FEED_TRAIN_REMINDER] = this.m_stage_feed_train_reminder_advance_type;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_FIRST_RACE_INTRO] = this.m_stage_first_race_intro_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_FIRST_RACE_KEY] = this.m_stage_first_race_key_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_WHERE_IS_HORSE] = this.m_stage_where_is_horse_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_STABLE_FIRST_TIME] = this.m_stage_garage_first_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_STABLE_NEED_ENERGY] = this.m_stage_garage_need_energy_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_STABLE_FEED_HORSE] = this.m_stage_garage_feed_horse_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_RACE2] = this.m_stage_race2_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_BONUS_INTRO] = this.m_stage_bonus_intro_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_LEVEL_UP_INTRO] = this.m_stage_level_up_intro_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_RESULTS] = this.m_stage_results_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_GOLDEN_APPLE] = this.m_stage_golden_apple_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE] = this.m_stage_golden_horseshoe_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_USE] = this.m_stage_golden_horseshoe_use_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_RACE3] = this.m_stage_race3_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_GOLDEN_HORSESHOE_EXPLAIN] = this.m_stage_golden_horseshoe_explain_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_CORRAL_UNLOCKED] = this.m_stage_corral_unlocked_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_STABLE_TRADE_BUTTON] = this.m_stage_garage_trade_button_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STATE_HORSE_BUY_EXPLAIN1] = this.m_stage_horse_buy_explain1_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STATE_HORSE_BUY_REMINDER] = this.m_stage_horse_buy_reminder_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_RACE4] = this.m_stage_race4_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_ABILITY_SUMMARY] = this.m_stage_ability_summary_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STATE_STABLE_TRAIN] = this.m_stage_garage_train_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_RACE5] = this.m_stage_race5_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_STANDING_EXPLAIN] = this.m_stage_standing_explain_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_IN_APP_PURCHASE_EXPLAIN] = this.m_stage_in_app_purchase_explain_play_state;
        this.m_stage_play_states[(int) TUTOR_STAGES.STAGE_FEED_TRAIN_REMINDER] = this.m_stage_feed_train_reminder_play_state;
    }

    /// <summary>
    /// Only when the race count is exactly 1 is the player forced to level 2; the garage is passed
    /// along to the player's level-up call.
    /// </summary>
    private void ensure_level_up(Game game_logic, Player the_player, Garage garage)
    {
        int total_races = game_logic.num_total_races();
        if (total_races != 1)
            return;
        the_player.force_level_up(2, garage);
    }

    /// <summary>
    /// Sets the play state with no checks; see m_current_tutor_play_state for what each value does
    /// to drawing and gameplay.
    /// </summary>
    public virtual void change_current_tutor_play_state(TUTOR_PLAY_STATES new_state) => this.m_current_tutor_play_state = new_state;

    public virtual TUTOR_PLAY_STATES current_tutor_play_state() => this.m_current_tutor_play_state;
}

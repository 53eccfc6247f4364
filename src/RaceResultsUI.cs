/*
 * Draws the post-race results screen: a place horseshoe, ribbons for the top three, a chart
 * listing each row's place, racer and coin payout, a level-up message, the reward icons, and a
 * done button that picks the next menu. The tutorial manager is asked first and can handle the
 * screen on its own, hide the done button or force the next menu. Nothing else is drawn unless
 * game logic reports the result screen is up. display_race_results fills the chart rows and works
 * out an order for racers still running when the race ended. init must copy the assets first.
 */
using System;
using UnityEngine;

[Serializable]
public class RaceResultsUI : ScriptableObject
{
    private RaceResultsUIAssets m_assets;
    private bool m_victory_sound_played = false;

    // Textures
    private Texture m_blue_ribbon_texture;
    private Texture m_red_ribbon_texture;
    private Texture m_yellow_ribbon_texture;
    private Texture m_rank_texture;

    public virtual void init (RaceResultsUIAssets race_results_ui_assets)
    {
        m_assets = race_results_ui_assets;
        m_blue_ribbon_texture = m_assets.m_blue_ribbon_texture;
        m_red_ribbon_texture = m_assets.m_red_ribbon_texture;
        m_yellow_ribbon_texture = m_assets.m_yellow_ribbon_texture;
        m_rank_texture = m_assets.m_rank_texture;
    }

    public virtual void update_race_results_ui(Game game_logic)
    {

    }

    public virtual void  on_race_results_ui(Game game_logic, MainLogic main_logic, GameplayRace gameplay_race,
        Garage garage, LeagueMgr league_mgr, Player the_player, TutorialMgr tutorial_mgr, PopUpUI pop_up)
    {
        if(!league_mgr) { Debug.LogError("League Mgr is invalid"); return; }

        // The tutorial result is read again further down: it can suppress the done button or
        // override where it sends the player.
        TUTORIAL_RACE_RESULT tutorial_race_result = tutorial_mgr.handle_on_race_results_ui(main_logic, game_logic, the_player);
        if(tutorial_race_result == TUTORIAL_RACE_RESULT.HANDLED) { return; }

        if(!game_logic.is_race_result_screen_up()) { return; }
        UIHelperFunctions.draw_background(m_assets.m_background_texture);
        GUIStyle placement_skin = UIHelperFunctions.find_gui_style("default_button");

        // LOCATIONS
        int margin = BaseHelperFunctions.compute_size_either(10);
        // The box starts just below the main UI's display area and fills the rest of the screen,
        // leaving a margin on each side.
        int box_y = (int)(MainUI.display_area_start_y() + margin);
        int box_width = Screen.width - 2 * margin;
        int box_height = Screen.height - box_y - margin;

        int result_size_x = BaseHelperFunctions.compute_size_x(256);
        int result_size_y = BaseHelperFunctions.compute_size_y(256);

        int result_pos_x = (box_width - result_size_x) / 2;
        // The chart is centered horizontally and placed one third of the spare height down, e.g. a
        // 600-tall box and a 256-tall chart give (600 - 256) / 3 = 114.
        int result_pos_y = (box_height - result_size_y) / 3;

        int results_rel_x = BaseHelperFunctions.compute_size_x(10);
        int results_start_y = BaseHelperFunctions.compute_size_y(55);
        int results_size_y = BaseHelperFunctions.compute_size_y(145);

        int place_image_size_x = BaseHelperFunctions.compute_size_x(96);
        int place_image_size_y = BaseHelperFunctions.compute_size_y(96);
        int place_image_start_x = (box_width - place_image_size_x) / 2;

        int place_image_start_y = BaseHelperFunctions.compute_size_y(0);
        int ribbon_image_start_y = BaseHelperFunctions.compute_size_y(4);

        int ribbon_offset_x = BaseHelperFunctions.compute_size_either(64);
        int ribbon_size_x = BaseHelperFunctions.compute_size_x(64);
        int ribbon_size_y = BaseHelperFunctions.compute_size_y(128);

        int level_up_end_y = result_size_y - BaseHelperFunctions.compute_size_y(4);
        int level_up_msg_size_y = BaseHelperFunctions.compute_size_y(20);
        int reward_start_y = result_size_y + BaseHelperFunctions.compute_size_y(12);


        GUIStyle label_style = null;

        LeagueResults league_results = game_logic.league_results();
        if(league_results == null) { Debug.LogError("Invalid League Results"); }

        if(game_logic.is_race_result_screen_up())
        {
            UIHelperFunctions.begin_big_box_group(margin, box_y, box_width, box_height, m_assets.m_race_big_box);

            // Big Horseshoes that display the place
            if (MathHelper.within(league_results.m_race_position - 1, 0, m_assets.m_place_textures.Length))
            {
                GUI.DrawTexture(new Rect(place_image_start_x, place_image_start_y, place_image_size_x, place_image_size_y),
                    m_assets.m_place_textures[league_results.m_race_position - 1]);
            }
            else { Debug.LogError("league_results.m_race_position-1 out of bounds: " + (league_results.m_race_position - 1)
                + "m_assets.m_place_textures.length: " + m_assets.m_place_textures.Length); }

            // Ribbons
            if (league_results.m_race_position <= 3)
            {
                Texture icon_to_draw = null;
                switch (league_results.m_race_position)
                {
                    case 1:
                        icon_to_draw = m_blue_ribbon_texture;
                        break;
                    case 2:
                        icon_to_draw = m_red_ribbon_texture;
                        break;
                    case 3:
                        icon_to_draw = m_yellow_ribbon_texture;
                        break;
                }
                // The two ribbons mirror each other, each centered ribbon_offset_x in from one
                // side of the box.
                GUI.DrawTexture(new Rect(ribbon_offset_x - ribbon_size_x / 2, ribbon_image_start_y, ribbon_size_x, ribbon_size_y),
                    icon_to_draw);
                GUI.DrawTexture(new Rect(box_width - ribbon_offset_x - ribbon_size_x / 2, ribbon_image_start_y, ribbon_size_x, ribbon_size_y),
                    icon_to_draw);
            }

            GUI.DrawTexture(new Rect(result_pos_x, result_pos_y, result_size_x, result_size_y), m_assets.m_race_results_chart);
            // The chart rows are inset by results_rel_x on both sides and start results_start_y
            // below the chart's top.
            display_race_results(new Rect(result_pos_x + results_rel_x, result_pos_y + results_start_y,
                result_size_x - 2 * results_rel_x, results_size_y), league_mgr, garage.selected_racer(), gameplay_race, league_results);
            box_y += result_size_y;

            // Level Up Results
            if (league_results.m_levels_gained > 0)
            {
                label_style = UIHelperFunctions.setup_mutable_label_style(null, Color.white);

                // The singular wording covers exactly one level, as this branch only runs for a
                // positive count.
                String reward_str = league_results.m_levels_gained <= 1 ? "You've gained a level!"
                    : "You've gained " + league_results.m_levels_gained + " levels!";
                GUI.Label(new Rect(0, level_up_end_y, box_width, level_up_msg_size_y), reward_str, label_style);
            }

            // The rewards are drawn centered on the box's horizontal middle, below the results
            // chart.
            UIHelperFunctions.draw_reward(league_results.m_total_level_rewards_gained, box_width / 2, reward_start_y,
                m_assets.m_horseshoe_texture, m_assets.m_energy_texture, m_assets.m_coins_texture);


            UIHelperFunctions.end_big_box_group();

            // With DONT_SHOW_DONE_BUTTON the screen stays up until the tutorial moves on.
            if (tutorial_race_result == TUTORIAL_RACE_RESULT.DONT_SHOW_DONE_BUTTON) { return; }
            if (UIHelperFunctions.done_button(m_assets.m_race_done_button, m_assets.m_done_button_sound, false))
            {
                game_logic.change_race_result_screen_up(false);

                // The tutorial's forced destinations are checked before the league-position rule,
                // so they take priority.
                if (tutorial_race_result == TUTORIAL_RACE_RESULT.SEND_TO_LEAGUE_UI)
                {
                    // The league menu after a league position is won or a tutorial says so, otherwise
                    // the garage.
                    main_logic.change_current_menu((int)GAME_MENU.LEAGUE_MENU);
                }
                else if (tutorial_race_result == TUTORIAL_RACE_RESULT.SEND_TO_STABLE)
                {
                    main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
                }
                else if (league_results.m_league_positions_won != 0)
                {
                    main_logic.change_current_menu((int)GAME_MENU.LEAGUE_MENU);
                }
                else { main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU); }
            }
            // This runs on every pass that draws the results, not only when the done button is
            // pressed.
            main_logic.m_is_background_setup = false;
        }
    }

    /// <summary>
    /// Draws one row per racer inside pos; the player's row is highlighted and named after the
    /// garage's selected racer.
    /// </summary>
    private void display_race_results(Rect pos, LeagueMgr league_mgr, Racer player_racer, GameplayRace gameplay_race, LeagueResults league_results)
    {
        if(league_mgr == null) { Debug.LogError("invalid league_mgr passed into display_race_results()"); return; }
        int num_participants = gameplay_race.num_gameplay_racers();

        // The columns split the width into 1/7 for the place, 5/7 for the name and the rest for
        // the prize, e.g. 236 wide gives 33, 168 and 35.
        int place_offset_x = (int)(pos.width / 7);
        int racer_name_offset_x = (int)(pos.width * 5 / 7);
        // Every row shares the chart height, e.g. 145 / 6 = 24 pixels for six racers.
        int row_height = (int)(pos.height / num_participants);

        int coin_size_y = row_height / 2;

        int coin_start_x = 10;
        // The coin icon is half a row tall and centered vertically, e.g. a 24-pixel row gives a
        // 12-pixel coin with 6 pixels above it.
        int height_diff = (row_height - coin_size_y) / 2;

        LeagueTemplate league_template = league_mgr.current_league_template();
        if(league_template == null) { return; }

        int place_index;
        LeagueInstance league_instance = league_mgr.league_instance();
        if (league_instance == null) { Debug.LogError("Invalid league instance"); return; }

        for (place_index = 0; place_index < num_participants; ++place_index)
        {
            // Setting the style for the racer
            GUIStyle label_style = null;
            String racer_name_label = null;

            // m_coin_payout is indexed by the 0-based row, so it needs at least one entry per
            // participant.
            String prize_label = "" + league_template.m_coin_payout[place_index];

            if (place_index == league_results.m_race_position - 1)
            {
                label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_race_highlight, Color.red);
                racer_name_label = player_racer.racer_name();
            }
            else
            {
                label_style = UIHelperFunctions.setup_mutable_label_style(null, Color.black);

                // The horse that raced to this place: one that finished by its finish position, ones
                // still running when the race ended behind the player by the distance they ran.
                for(int i = 0; i < num_participants; ++i)
                {
                    GameplayRacer gameplay_racer = gameplay_race.m_gameplay_racers[i];
                    // A finished racer's finish_position is compared directly with the 0-based row
                    // index; an unfinished racer starts from the player's 1-based position, which
                    // is the row just after the player.
                    int place = gameplay_racer.has_valid_finish_position() ? gameplay_racer.finish_position() : league_results.m_race_position;
                    // Each unfinished racer that moved farther, or tied with a lower index, pushes
                    // this one down a row; e.g. with m_race_position 3 and unfinished A (500) and
                    // B (450), A gets row 3 and B row 4.
                    for(int j = 0; j < num_participants && !gameplay_racer.has_valid_finish_position(); ++j)
                    {
                        GameplayRacer other_racer = gameplay_race.m_gameplay_racers[j];
                        float distance = gameplay_racer.total_distance_moved(), other_distance = other_racer.total_distance_moved();
                        if(!other_racer.has_valid_finish_position() && (other_distance > distance || (other_distance == distance && j < i))) { place++; }
                    }
                    if(place == place_index) { racer_name_label = gameplay_racer.racer_name(); }
                }
            }

            // Rows are labelled with the 1-based ordinal of their place.
            String place_label = MathHelper.make_ordinal(place_index + 1);
            int cur_y = (int)(pos.y + place_index * row_height);

            GUI.Label(new Rect(pos.x, cur_y, place_offset_x, row_height), new GUIContent(place_label), label_style);
            GUI.Label(new Rect(pos.x + place_offset_x, cur_y, racer_name_offset_x, row_height), new GUIContent(racer_name_label), label_style);
            GUI.Label(new Rect(pos.x + place_offset_x + racer_name_offset_x, cur_y, pos.width - racer_name_offset_x - place_offset_x, row_height),
                new GUIContent(prize_label), label_style);

            // The coin icon sits just left of the prize column, pulled back a further 10 unscaled
            // pixels.
            GUI.DrawTexture(new Rect(pos.x + place_offset_x + racer_name_offset_x - coin_size_y / 2 - coin_start_x, cur_y + height_diff, coin_size_y, coin_size_y), m_assets.m_coins_texture);
        }
    }
}

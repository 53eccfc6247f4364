/*
 * Draws the logon summary screen with Unity's immediate-mode GUI. The screen shows a background
 * and a logo, then one label per occupied garage slot with the racer's name, its energy-gain text
 * and a texture chosen by whether its next race is due. init must supply the assets, garage and
 * league manager before on_welcome_ui runs, and GUI calls like these only work during Unity's GUI
 * pass. The done button switches the main menu to the garage and clears the game's welcome-screen
 * flag.
 */
using UnityEngine;
using System;

// WelcomeUI is the user interface you see
// when you logon to Horse Frenzy.
// It tells you what your racers did
// when you were offline (training and resting).
[Serializable]
public class WelcomeUI : ScriptableObject {
    //assets -- e.g. textures and sounds
    private WelcomeUIAssets m_assets;
    private Garage m_garage;
    private LeagueMgr m_league_mgr;

    // Initialization

    public void init(WelcomeUIAssets    assets, 
                     Garage             garage, 
                     LeagueMgr          league_mgr) {
        // On null assets every field is left unset, including garage and league manager, so a
        // later on_welcome_ui call would fail when it reads m_assets.
        if (!assets) {
            Debug.LogError("assets passed into welcome is not valid");
            return;
        }
        
        m_assets     = assets;
        m_garage     = garage;
        m_league_mgr = league_mgr;
    }


    public void update_welcome_ui() {
    }

    // On_UI

    // WelcomeUI is the user interface you see
    // when you logon to Horse Frenzy.
    // It tells you the training you did
    // when you were offline.
    public void on_welcome_ui(MainLogic   main_logic,
                              Game        game_logic, 
                              Player      the_player,
                              GameplayRace gameplay_race,
                              LeagueMgr    league_mgr,
                              TutorialMgr  tutorial_mgr) {
        bool allow_regular_tutorial_operations = tutorial_mgr.handle_on_welcome_ui(main_logic, game_logic);


        UIHelperFunctions.draw_background(m_assets.m_background_texture);

        int border_size_x      = BaseHelperFunctions.compute_size_x(10);
        // The top space reserves the ad height plus one border, and the same horizontal border
        // value is reused as the vertical margin.
        int ad_space_y         = (int)(BaseHelperFunctions.ad_size() + border_size_x);

        int big_group_size_x   = BaseHelperFunctions.resolution_x() - (2 * border_size_x);
        // The group fills the screen height minus the ad space above and one border below.
        int big_group_size_y   = BaseHelperFunctions.resolution_y() - ad_space_y- border_size_x;

        int offset_logo_x      = BaseHelperFunctions.compute_size_x(200);
        int offset_logo_y      = BaseHelperFunctions.compute_size_y(80);
        // Centring uses integer halves: with a 1000-wide group and a 200-wide logo this gives 500
        // - 100 = 400.
        int offset_logo_screen_x = big_group_size_x / 2 - offset_logo_x / 2;
        int top_offset_logo_screen_y = BaseHelperFunctions.compute_size_y(20);

        string the_horse;
        int horse_size_x       = BaseHelperFunctions.compute_size_x(128);
        int horse_size_y       = BaseHelperFunctions.compute_size_y(64);
        int horse_offset_x     = big_group_size_x / 2 - horse_size_x / 2;
        // The first racer row sits below the logo's top offset and height, plus a further gap.
        int horse_offset_y     = top_offset_logo_screen_y + offset_logo_y + BaseHelperFunctions.compute_size_y(40);
        // The row offset grows only for occupied slots, so empty slots leave no blank rows.
        int horse_offset_each_time  = horse_size_y + BaseHelperFunctions.compute_size_y(10);

        int help_size_x       = BaseHelperFunctions.compute_size_x(90);
        int help_size_y       = BaseHelperFunctions.compute_size_y(90);
        int help_x            = (BaseHelperFunctions.resolution_x() - help_size_x) / 2;
        int help_y            = BaseHelperFunctions.resolution_y() - help_size_y - BaseHelperFunctions.compute_size_y(20) - border_size_x;

        GUIStyle the_styles = null;

        UIHelperFunctions.begin_big_box_group(border_size_x, ad_space_y, big_group_size_x, big_group_size_y, m_assets.m_background_box);

        // Display the Horse Frenzy logo on top

        the_styles = UIHelperFunctions.setup_mutable_label_style(m_assets.m_horse_frenzy_texture);

        UnityEngine.GUI.Label(new Rect(offset_logo_screen_x, top_offset_logo_screen_y, offset_logo_x, offset_logo_y), new GUIContent(string.Empty), the_styles);

        for (int i = 0; i < Garage.num_racer_slots(); ++i) {
            Racer racer = m_garage.racer_slot(i);
            if (!racer.is_empty()) {
                // A racer whose time to its next race is zero or less gets the ready texture; any
                // positive wait gets the not-ready texture.
                if (game_logic.compute_time_to_next_race(m_league_mgr, racer, the_player) <= 0) {
                    the_styles = UIHelperFunctions.setup_mutable_label_style(m_assets.m_ready_to_race_texture, Color.black);
                }
                else {
                    the_styles = UIHelperFunctions.setup_mutable_label_style(m_assets.m_not_ready_to_race_texture, Color.black);
                }

                string energy_text = compute_energy_gained(racer);
                // The energy text starts with a newline, so the name sits on its own line above
                // it.
                the_horse = racer.racer_name() + energy_text;

                UnityEngine.GUI.Label(new Rect(horse_offset_x, horse_offset_y, horse_size_x, horse_size_y), new GUIContent(the_horse), the_styles);

                horse_offset_y += horse_offset_each_time;
            }
        }

        UIHelperFunctions.end_big_box_group();

        // The done button is drawn after the group is closed, so it is placed outside the boxed
        // area.
        if (UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
            main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
            game_logic.change_welcome_screen_up(false);
        }         
    }

    /// <summary>
    /// The gain is rounded before it is compared with the maximum: a gain of 37.6 with a maximum of
    /// 100 reads as having gained 38 Energy. A gain of 120 against the same maximum reads as fully
    /// rested. A gain exactly equal to the maximum still shows the number.
    /// </summary>
    public string compute_energy_gained(Racer racer) {
        float energy_gain = Mathf.Round(racer.logon_energy_gain());
        float max_energy  = racer.max_energy();

        string result;

        if (energy_gain <= max_energy) {
            result = "\nhas gained\n" + energy_gain + " Energy";
        }
        else {
            result = "\nis fully\nrested!";
        }

        return result;
    }
}

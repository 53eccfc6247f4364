/*
 * Sets up and runs the game from one scene component. Awake creates each manager and screen as a
 * ScriptableObject, finds the scene objects that hold racer templates, the level template, the
 * string table and UI assets, loads saved data and then initialises everything in a fixed order,
 * because later init calls take earlier objects as arguments. Update advances game logic, the
 * running race and per-frame UI state. OnGUI draws one screen, picked first by the overlay flags
 * in m_game and then by m_current_menu. Data is saved on pause, on quit and when a race ends, and
 * billing and offer-point callbacks are routed into the player and the shop screen.
 */
using UnityEngine;

[System.Serializable]
public class MainLogic : MonoBehaviour
{
        /// <summary>
        /// Written only by init_billing and read by is_billing_supported; false until init_billing
        /// runs.
        /// </summary>
        private bool can_make_payments;
        
        
        /// <summary>
        /// Set to this component's own GameObject at the start of Awake.
        /// </summary>
        private GameObject m_main_object;
        
        
        /// <summary>
        /// Holds the screen flags (quit, first play, welcome, league victory, race results) and the
        /// racing state that Update and OnGUI check every frame to decide what runs and what is
        /// drawn.
        /// </summary>
        private Game m_game;
        
        
        /// <summary>
        /// Not created in Awake like the other managers; init_game_machine looks it up on a scene
        /// object, so it stays null if that object or component is missing.
        /// </summary>
        private GameplayRace m_gameplay_race;
        
        
        private Player m_player;
        
        
        private LeagueMgr m_league_mgr;
        
        
        /// <summary>
        /// Also looked up in the scene rather than created, so Update checks it for null before
        /// use.
        /// </summary>
        private GameplayMessageMgr m_gameplay_message_mgr;
        
        
        private Garage m_garage;
        
        
        private MainUI m_main_ui;
        
        
        private RaceUI m_race_ui;
        
        
        private RaceResultsUI m_race_results_ui;
        
        
        private LeagueUI m_league_ui;
        
        
        private GarageUI m_garage_ui;
        
        
        private StatsUI m_stats_ui;
        
        
        private RacerSelectionUI m_racer_select_ui;
        
        
        private PlayerInfoUI m_player_info_ui;
        
        
        private FirstPlayUI m_first_play_ui;
        
        
        private ShopUI m_shop_ui;
        
        
        private PopUpUI m_pop_up_ui;
        
        
        private LeagueVictoryUI m_league_victory_ui;
        
        
        private WelcomeUI m_welcome_ui;
        
        
        private QuitUI m_quit_ui;
        
        
        /// <summary>
        /// Stores a GAME_MENU value as an int. The starting NO_MENU matches no case in the OnGUI
        /// switch, so only the player info bar, the main UI and the tutorial are drawn until
        /// change_current_menu picks a menu. TAPJOY_MENU is never stored here.
        /// </summary>
        private int m_current_menu = (int)GAME_MENU.NO_MENU;
        
        
        /// <summary>
        /// Public so it can be set in the Inspector; Awake hands it to the skin setup before any
        /// screen is drawn.
        /// </summary>
        public GUISkin m_game_skin;
        
        
        /// <summary>
        /// Filled by load_racer_templates from the RacerTemplates scene object, then sorted; OnGUI
        /// passes it to the garage screen.
        /// </summary>
        private UnityScript.Lang.Array m_racer_templates = new UnityScript.Lang.Array();
        
        
        /// <summary>
        /// Chosen by the exact name "EmptyRacer" from the basic templates; stays null if no
        /// template has that name. It is passed to m_garage.init.
        /// </summary>
        private RacerTemplate m_empty_template;
        
        
        /// <summary>
        /// Chosen by the exact name "DefaultRacer" in the same way, and also passed to
        /// m_garage.init.
        /// </summary>
        private RacerTemplate m_default_template;
        
        
        /// <summary>
        /// The starting templates named "Default0" and "Default1" are handed to the first-play
        /// screen as the two starting choices.
        /// </summary>
        private RacerTemplate m_starting_template0;
        
        
        private RacerTemplate m_starting_template1;
        
        
        private TutorialMgr m_tutorial_mgr;
        
        
        /// <summary>
        /// Stays null if the LevelTemplate scene object is absent; m_player.init receives it either
        /// way.
        /// </summary>
        private LevelTemplate m_level_template;
        
        
        /// <summary>
        /// Null when the StringTable scene object is missing, which is logged as an error; the
        /// tutorial UI receives it in OnGUI.
        /// </summary>
        private StringTable m_string_table;
        
        
        [System.NonSerializedAttribute()]
        public bool m_is_background_setup;
        
        public virtual void Awake()
        {
                m_main_object = gameObject;
                // Each manager and screen is created by type name, and the as-cast yields null if
                // the name does not resolve to that type.
                m_game = (ScriptableObject.CreateInstance("Game") as Game);
                m_player = (ScriptableObject.CreateInstance("Player") as Player);
                m_main_ui = (ScriptableObject.CreateInstance("MainUI") as MainUI);
                m_race_ui = (ScriptableObject.CreateInstance("RaceUI") as RaceUI);
                m_race_results_ui = (ScriptableObject.CreateInstance("RaceResultsUI") as RaceResultsUI);
                m_league_mgr = (ScriptableObject.CreateInstance("LeagueMgr") as LeagueMgr);
                m_league_ui = (ScriptableObject.CreateInstance("LeagueUI") as LeagueUI);
                m_garage = (ScriptableObject.CreateInstance("Garage") as Garage);
                m_garage_ui = (ScriptableObject.CreateInstance("GarageUI") as GarageUI);
                m_stats_ui = (ScriptableObject.CreateInstance("StatsUI") as StatsUI);
                m_racer_select_ui = (ScriptableObject.CreateInstance("RacerSelectionUI") as RacerSelectionUI);
                m_player_info_ui = (ScriptableObject.CreateInstance("PlayerInfoUI") as PlayerInfoUI);
                m_first_play_ui = (ScriptableObject.CreateInstance("FirstPlayUI") as FirstPlayUI);
                m_shop_ui = (ScriptableObject.CreateInstance("ShopUI") as ShopUI);
                m_pop_up_ui = (ScriptableObject.CreateInstance("PopUpUI") as PopUpUI);
                m_tutorial_mgr = (ScriptableObject.CreateInstance("TutorialMgr") as TutorialMgr);
                m_league_victory_ui = (ScriptableObject.CreateInstance("LeagueVictoryUI") as LeagueVictoryUI);
                m_welcome_ui = (ScriptableObject.CreateInstance("WelcomeUI") as WelcomeUI);
                m_quit_ui = (ScriptableObject.CreateInstance("QuitUI") as QuitUI);
                UIHelperFunctions.setup_game_skin(m_game_skin);
                // Templates must be loaded before m_garage.init and m_first_play_ui.init further
                // down, because those calls receive the template fields these loaders fill.
                load_racer_templates();
                load_level_template();
                GameObject string_table_object = GameObject.Find("StringTable");
                if (string_table_object)
                {
                        m_string_table = (string_table_object.GetComponent(typeof(StringTable)) as StringTable);
                }
                else
                {
                        Debug.LogError("string_table_object not found");
                }
                // Every UI init below calls GetComponent on this one object, so all the screen
                // asset components must sit on it.
                GameObject ui_assets_object = GameObject.Find("UIAssetsObject");
                // Saved data for the player, game, garage and tutorial is loaded before the
                // tutorial checks its checkpoints against them. Garage init comes before its load
                // so the empty and default templates are in place.
                m_player.load_instance_data();
                m_game.init();
                m_game.load_instance_data();
                m_garage.init(m_default_template, m_empty_template);
                m_garage.load_instance_data();
                m_tutorial_mgr.load_instance_data();
                m_tutorial_mgr.handle_checkpoints(m_game, m_garage, m_player);
                // The three template groups are fetched from the scene again and given to the
                // garage after its saved data is loaded. Any of them may be null if its scene
                // object is missing.
                UnityScript.Lang.Array basic_templates = retrieve_basic_templates();
                UnityScript.Lang.Array racer_templates = retrieve_racer_templates();
                UnityScript.Lang.Array default_templates = retrieve_default_templates();
                m_garage.post_load_fixup(basic_templates, racer_templates, default_templates);
                // The league manager loads its own data and then initialises against the garage,
                // which is fully loaded and fixed up by this point.
                m_league_mgr.load_instance_data();
                m_league_mgr.init(m_garage);
                m_racer_select_ui.init((ui_assets_object.GetComponent(typeof(RacerSelectionUIAssets)) as RacerSelectionUIAssets), m_player);
                m_main_ui.init((ui_assets_object.GetComponent(typeof(MainUIAssets)) as MainUIAssets));
                m_league_ui.init((ui_assets_object.GetComponent(typeof(LeagueUIAssets)) as LeagueUIAssets));
                m_garage_ui.init((ui_assets_object.GetComponent(typeof(GarageUIAssets)) as GarageUIAssets), m_garage, m_player);
                m_race_ui.init((ui_assets_object.GetComponent(typeof(RaceUIAssets)) as RaceUIAssets));
                m_race_results_ui.init((ui_assets_object.GetComponent(typeof(RaceResultsUIAssets)) as RaceResultsUIAssets));
                m_stats_ui.init((ui_assets_object.GetComponent(typeof(StatsUIAssets)) as StatsUIAssets));
                m_player_info_ui.init((ui_assets_object.GetComponent(typeof(PlayerInfoUIAssets)) as PlayerInfoUIAssets), m_player);
                m_first_play_ui.init((ui_assets_object.GetComponent(typeof(FirstPlayUIAssets)) as FirstPlayUIAssets), m_player, m_starting_template0, m_starting_template1);
                m_shop_ui.init((ui_assets_object.GetComponent(typeof(ShopUIAssets)) as ShopUIAssets));
                // The player is given the level template only after its saved data is loaded at
                // the top of this sequence.
                m_player.init(m_level_template);
                m_pop_up_ui.init((ui_assets_object.GetComponent(typeof(PopUpUIAssets)) as PopUpUIAssets));
                // The tutorial manager needs the pop-up and main screens, so it is initialised
                // after both of them.
                m_tutorial_mgr.init(m_pop_up_ui, m_main_ui);
                m_league_victory_ui.init((ui_assets_object.GetComponent(typeof(LeagueVictoryUIAssets)) as LeagueVictoryUIAssets), m_league_mgr, m_player, m_garage);
                m_welcome_ui.init((ui_assets_object.GetComponent(typeof(WelcomeUIAssets)) as WelcomeUIAssets), m_garage, m_league_mgr);
                m_quit_ui.init((ui_assets_object.GetComponent(typeof(QuitUIAssets)) as QuitUIAssets));
                // The race machine and the message manager are wired last among the game objects,
                // once the player, garage and league manager are ready.
                init_game_machine(m_player, m_garage, m_league_mgr);
                init_gameplay_message_mgr();
                // The same logon update runs again on resume in OnApplicationPause, so returning
                // to the game is handled the same way as a fresh start.
                m_game.process_logon_update(m_garage, m_player);
                // The welcome screen flag is set to whether the first race is over, so a player
                // who has not finished a race starts without it.
                m_game.change_welcome_screen_up(m_game.is_first_race_over());
                UIHelperFunctions.turn_of_auto_orientation();
                // The offer and billing services start after the player and the shop screen exist,
                // because the purchase and point-redeem handlers in this class use them.
                TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
                TapjoyAndroid.getTapPoints();
                IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
                IABAndroid.startCheckBillingAvailableRequest();
        }
        
        public virtual void Update()
        {
                // On Android, a key-down of Menu or Escape flips the quit screen flag, so one
                // press opens it and the next press closes it.
                if((Application.platform == RuntimePlatform.Android))
                {
                        if((Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape)))
                        {
                                m_game.change_quit_screen_up((!m_game.is_quit_screen_up()));
                        }
                }
                InputTools.pre_update();
                UIHelperFunctions.update_done_button();
                // The welcome and pop-up screens update before the early return below, so they
                // keep updating while an overlay blocks the rest of the frame.
                m_welcome_ui.update_welcome_ui();
                m_pop_up_ui.update_pop_up_ui();
                // Read once so the race update and the gameplay messages both advance by the same
                // step in this frame.
                float delta_time = Time.deltaTime;
                // While the league victory or welcome screen is up, the game tick, the race, and
                // the other screens' updates are all skipped.
                if((m_game.is_league_victory_screen_up() || m_game.is_welcome_screen_up()))
                {
                        return;
                }
                m_game.process_update_tick(m_garage, m_player);
                if(m_game.is_racing())
                {
                        m_gameplay_race.gameplay_race_update(delta_time, m_game, m_tutorial_mgr, m_pop_up_ui);
                        // End-of-race sequence: stop the race, pass the finish position and league
                        // results to m_game.end_race, play the sound, raise the results screen and
                        // save at once, so the result persists even if the app is closed straight
                        // afterwards.
                        if(m_gameplay_race.is_race_over())
                        {
                                m_gameplay_race.end_race();
                                m_game.end_race(m_game, m_league_mgr, m_garage.selected_racer(), m_player, m_gameplay_race.player_finish_position(), m_game.league_results(), m_garage, m_tutorial_mgr);
                                m_race_ui.play_victory_sound();
                                m_game.change_race_result_screen_up(true);
                                save_all_instance_data();
                        }
                }
                else
                {
                        // The player info bar updates only outside a race and only after the first
                        // race is over.
                        if(m_game.is_first_race_over())
                        {
                                m_player_info_ui.update_player_info_ui(m_player);
                        }
                }
                // Null when the GameplayMessageMgr scene object or component is missing, so the
                // messages are skipped in that case.
                if(m_gameplay_message_mgr)
                {
                        m_gameplay_message_mgr.update_gameplay_messages(delta_time);
                }
                m_main_ui.update_main_ui(m_game, this, m_league_mgr, m_garage, m_tutorial_mgr);
                m_race_ui.update_race_ui(m_game);
                m_race_results_ui.update_race_results_ui(m_game);
                m_league_ui.update_league_ui();
                // The first-play screen updates only while its flag is up; the other screens below
                // update every frame that reaches this point.
                if(m_game.is_first_play_screen_up())
                {
                        m_first_play_ui.update_first_play_ui();
                }
                m_garage.on_garage_update(m_player);
                m_garage_ui.update_garage_ui(m_garage);
                m_racer_select_ui.update_racer_selection_ui();
                InputTools.post_update();
        }
        
        public virtual void OnApplicationPause(bool pause)
        {
                // Skips callbacks that arrive before any game time has passed, such as one at
                // startup.
                if((Time.time > 0))
                {
                        // Pausing saves everything. Resuming re-runs the logon update and requests
                        // the offer point balance again.
                        if(pause)
                        {
                                save_all_instance_data();
                        }
                        else
                        {
                                // Each object the logon update needs is checked in turn, and a
                                // missing one is logged instead of used.
                                if(m_game)
                                {
                                        if(m_garage)
                                        {
                                                if(m_player)
                                                {
                                                        m_game.process_logon_update(m_garage, m_player);
                                                }
                                                else
                                                {
                                                        Debug.LogError("m_player is invalid");
                                                }
                                        }
                                        else
                                        {
                                                Debug.LogError("m_player is invalid");
                                        }
                                }
                                else
                                {
                                        Debug.LogError("m_game is invalid");
                                }
                                TapjoyAndroid.getTapPoints();
                        }
                }
        }
        
        /// <summary>
        /// An Escape key-up is treated as a pause, which saves all data through
        /// OnApplicationPause(true). The quit screen toggle in Update reacts separately, on
        /// key-down of the same key.
        /// </summary>
        public virtual void AndroidBackButton()
        {
                if((Application.platform == RuntimePlatform.Android))
                {
                        if(Input.GetKeyUp(KeyCode.Escape))
                        {
                                OnApplicationPause(true);
                        }
                }
        }
        
        /// <summary>
        /// A Home key-up runs the same save path as quitting, including the energy adjustment for a
        /// race in progress.
        /// </summary>
        public virtual void AndroidHomeButton()
        {
                if((Application.platform == RuntimePlatform.Android))
                {
                        if(Input.GetKeyUp(KeyCode.Home))
                        {
                                OnApplicationQuit();
                        }
                }
        }
        
        public virtual void OnGUI()
        {
                // Screens are chosen in priority order: quit, first play, welcome, league victory,
                // then the current menu. Only the first one whose flag is up is drawn.
                if(m_game.is_quit_screen_up())
                {
                        m_quit_ui.on_quit_ui(m_game);
                }
                else
                {
                        if(m_game.is_first_play_screen_up())
                        {
                                m_first_play_ui.on_first_play_ui(this, m_garage, m_player, m_game, m_league_mgr, m_garage_ui, m_tutorial_mgr, m_pop_up_ui);
                        }
                        else
                        {
                                if(m_game.is_welcome_screen_up())
                                {
                                        m_welcome_ui.on_welcome_ui(this, m_game, m_player, m_gameplay_race, m_league_mgr, m_tutorial_mgr);
                                }
                                else
                                {
                                        if(m_game.is_league_victory_screen_up())
                                        {
                                                m_league_victory_ui.on_league_victory_ui(this, m_game);
                                        }
                                        else
                                        {
                                                switch(m_current_menu)
                                                {
                                                        // The race menu draws both the race screen and the
                                                        // results screen in the same pass.
                                                        case (int)GAME_MENU.RACE_MENU:
                                                                m_race_ui.on_race_ui(m_game, this, m_gameplay_race, m_garage, m_league_mgr, m_player, m_tutorial_mgr, m_pop_up_ui);
                                                                m_race_results_ui.on_race_results_ui(m_game, this, m_gameplay_race, m_garage, m_league_mgr, m_player, m_tutorial_mgr, m_pop_up_ui);
                                                                break;
                                                        case (int)GAME_MENU.GARAGE_MENU:
                                                                m_garage_ui.on_garage_ui(m_garage, m_player, m_game, this, m_league_mgr, m_tutorial_mgr, m_pop_up_ui, m_racer_select_ui, m_racer_templates);
                                                                break;
                                                        case (int)GAME_MENU.RACER_SELECTION_MENU:
                                                                m_racer_select_ui.on_racer_selection_ui(m_garage, m_player, m_game, this, m_league_mgr, m_garage_ui, m_tutorial_mgr);
                                                                break;
                                                        case (int)GAME_MENU.LEAGUE_MENU:
                                                                m_league_ui.on_league_ui(m_league_mgr, this, m_game, m_tutorial_mgr);
                                                                break;
                                                        case (int)GAME_MENU.STATS_MENU:
                                                                m_stats_ui.on_stats_ui(m_game, this, m_league_mgr);
                                                                break;
                                                        case (int)GAME_MENU.SHOP_MENU:
                                                                m_shop_ui.on_shop_ui(this, m_player, m_tutorial_mgr);
                                                                break;
                                                }
                                                // The player info bar is drawn over every menu
                                                // except the stats menu, including the NO_MENU
                                                // state.
                                                if(m_current_menu != (int)GAME_MENU.STATS_MENU)
                                                {
                                                        m_player_info_ui.on_player_info_ui(m_player, m_garage.selected_racer(), m_league_mgr, m_game, m_tutorial_mgr);
                                                }
                                                // In immediate-mode GUI, later calls draw on top, so
                                                // the main UI and then the tutorial layer over the
                                                // menu drawn above.
                                                m_main_ui.on_main_ui(m_game, this, m_tutorial_mgr);
                                                m_tutorial_mgr.tutorial_mgr_on_ui(m_pop_up_ui, m_string_table);
                                        }
                                }
                        }
                }
        }
        
        /// <summary>
        /// Returns every RacerTemplate component on the "BasicTemplates" scene object, or null
        /// after logging an error if that object is missing. Callers must handle null:
        /// load_racer_templates checks for it, while Awake passes the result straight to
        /// post_load_fixup.
        /// </summary>
        public virtual UnityScript.Lang.Array retrieve_basic_templates()
        {
                GameObject templates_object = GameObject.Find("BasicTemplates");
                UnityScript.Lang.Array templates;
                if(templates_object)
                {
                        templates = new UnityScript.Lang.Array(templates_object.GetComponents(typeof(RacerTemplate)));
                }
                else
                {
                        Debug.LogError("Basic Templates object not found.");
                        templates = null;
                }
                return templates;
        }
        
        /// <summary>
        /// Same lookup as retrieve_basic_templates, for the "RacerTemplates" object that holds the
        /// selectable racers; returns null if the object is missing.
        /// </summary>
        public virtual UnityScript.Lang.Array retrieve_racer_templates()
        {
                GameObject templates_object = GameObject.Find("RacerTemplates");
                UnityScript.Lang.Array templates;
                if(templates_object)
                {
                        templates = new UnityScript.Lang.Array(templates_object.GetComponents(typeof(RacerTemplate)));
                }
                else
                {
                        Debug.LogError("Racer Templates object not found.");
                        templates = null;
                }
                return templates;
        }
        
        /// <summary>
        /// Same lookup for the "StartingRacerTemplates" object, whose entries include the two
        /// starting choices; returns null if the object is missing.
        /// </summary>
        public virtual UnityScript.Lang.Array retrieve_default_templates()
        {
                GameObject templates_object = GameObject.Find("StartingRacerTemplates");
                UnityScript.Lang.Array templates;
                if(templates_object)
                {
                        templates = new UnityScript.Lang.Array(templates_object.GetComponents(typeof(RacerTemplate)));
                }
                else
                {
                        Debug.LogError("Default Templates object not found.");
                        templates = null;
                }
                return templates;
        }
        
        /// <summary>
        /// If the app quits during a race, the league's energy fee is added to the selected racer's
        /// current energy before saving. For example, with 10 energy and a fee of 3, the racer is
        /// saved with 13. A null selected racer gets no change, and the save runs either way.
        /// </summary>
        public virtual void OnApplicationQuit()
        {
                if(m_game)
                {
                        if(m_game.is_racing())
                        {
                                Racer selected_racer = m_garage.selected_racer();
                                if(selected_racer)
                                {
                                        selected_racer.increment_current_energy(m_game.league_energy_fee());
                                }
                        }
                }
                save_all_instance_data();
        }
        
        public virtual int current_menu()
        {
                return m_current_menu;
        }
        
        /// <summary>
        /// TAPJOY_MENU opens the offers view without changing m_current_menu, so the menu that was
        /// already shown stays drawn underneath.
        /// </summary>
        public virtual void change_current_menu(int menu)
        {
                if((menu == (int)GAME_MENU.TAPJOY_MENU))
                {
                        TapjoyAndroid.showOffers();
                }
                else
                {
                        m_current_menu = menu;
                }
        }
        
        /// <summary>
        /// Payments are allowed only when billing is supported and the network is reachable. For
        /// example, billing_supported true with no connection gives false.
        /// </summary>
        public virtual void init_billing(bool billing_supported)
        {
                if((billing_supported && (Application.internetReachability != NetworkReachability.NotReachable)))
                {
                        can_make_payments = true;
                }
                else
                {
                        can_make_payments = false;
                }
        }
        
        public virtual bool is_billing_supported()
        {
                return can_make_payments;
        }
        
        /// <summary>
        /// The purchased product is granted and the player is saved at once, so the grant persists
        /// without waiting for the next full save; then the shop shows success. If m_player is
        /// null, only a warning is logged, nothing is granted and the shop state does not change.
        /// </summary>
        public virtual void purchase_successful(string product_identifier)
        {
                if((m_player == null))
                {
                        Debug.LogWarning("this should NEVER HAPPEN! m_player is null after purchase");
                }
                else
                {
                        Debug.Log((("############################################################### Product identifier is : " + product_identifier)));
                        m_player.give_in_app_purchase(product_identifier);
                        m_player.save_instance_data();
                        m_shop_ui.change_shop_state(SHOP_STATES.PURCHASE_SUCCESS, "Purchase Successful");
                }
        }
        
        /// <summary>
        /// With a player present, the shop switches to its failure state with a fixed message; the
        /// error_string argument is not shown to the user.
        /// </summary>
        public virtual void purchase_failed(string error_string)
        {
                if((m_player == null))
                {
                        Debug.LogWarning("this should NEVER HAPPEN! m_player is null after purchase");
                }
                else
                {
                        m_shop_ui.change_shop_state(SHOP_STATES.PURCHASE_FAIL, "Transaction Error");
                }
        }
        
        /// <summary>
        /// Returns the shop to its normal state whether or not m_player exists.
        /// </summary>
        public virtual void purchase_canceled(string error_string)
        {
                m_shop_ui.change_shop_state(SHOP_STATES.NORMAL, "Transaction cancelled");
        }
        
        /// <summary>
        /// Passes the earned count to the player; if there is no player, the count is dropped.
        /// </summary>
        public virtual void redeem_tap_points(int num_tap_points_earned)
        {
                if(m_player)
                {
                        m_player.redeem_tap_points(num_tap_points_earned);
                }
        }
        
        /// <summary>
        /// Same pattern as redeem_tap_points, for cross-promotion points.
        /// </summary>
        public virtual void redeem_crosspromo_points(int num_crosspromo_points_earned)
        {
                if(m_player)
                {
                        m_player.redeem_crosspromo_points(num_crosspromo_points_earned);
                }
        }
        
        /// <summary>
        /// m_gameplay_race is assigned only if the GameMachine object exists, and the race is
        /// initialised only if that object has a GameplayRace component.
        /// </summary>
        private void init_game_machine(Player the_player, Garage garage, LeagueMgr league_mgr)
        {
                GameObject game_machine_object = GameObject.Find("GameMachine");
                if(game_machine_object)
                {
                        m_gameplay_race = (game_machine_object.GetComponent(typeof(GameplayRace)) as GameplayRace);
                        if(m_gameplay_race)
                        {
                                m_gameplay_race.init(the_player, garage, league_mgr);
                        }
                }
        }
        
        /// <summary>
        /// Same lookup and guarded init for the gameplay message manager; if the object is missing,
        /// the field stays null.
        /// </summary>
        private void init_gameplay_message_mgr()
        {
                GameObject message_mgr_object = GameObject.Find("GameplayMessageMgr");
                if(message_mgr_object)
                {
                        m_gameplay_message_mgr = (message_mgr_object.GetComponent(typeof(GameplayMessageMgr)) as GameplayMessageMgr);
                        if(m_gameplay_message_mgr)
                        {
                                m_gameplay_message_mgr.init();
                        }
                }
        }
        
        /// <summary>
        /// Called once from Awake, before the garage and first-play screen are initialised.
        /// Templates are matched by exact name, and if two share a name the last one found wins.
        /// </summary>
        private void load_racer_templates()
        {
                UnityScript.Lang.Array basic_templates = retrieve_basic_templates();
                if(basic_templates != null)
                {
                        foreach(RacerTemplate template in basic_templates)
                        {
                                if((template.m_template_name == "EmptyRacer"))
                                {
                                        m_empty_template = template;
                                }
                                else
                                {
                                        if((template.m_template_name == "DefaultRacer"))
                                        {
                                                m_default_template = template;
                                        }
                                }
                        }
                }
                UnityScript.Lang.Array racer_templates = retrieve_racer_templates();
                if(racer_templates != null)
                {
                        foreach(RacerTemplate template in racer_templates)
                        {
                                // Appended, not replaced, so the list grows if this method runs
                                // again.
                                m_racer_templates.Add(template);
                        }
                }
                // Sorted with the array's default ordering before the garage screen receives it.
                m_racer_templates.Sort();
                UnityScript.Lang.Array default_templates = retrieve_default_templates();
                if(default_templates != null)
                {
                        foreach(RacerTemplate template in default_templates)
                        {
                                if((template.m_template_name == "Default0"))
                                {
                                        m_starting_template0 = template;
                                }
                                else
                                {
                                        if((template.m_template_name == "Default1"))
                                        {
                                                m_starting_template1 = template;
                                        }
                                }
                        }
                }
        }
        
        /// <summary>
        /// If the scene object or component is missing, m_level_template stays null and no error is
        /// logged, unlike the string table lookup.
        /// </summary>
        private void load_level_template()
        {
                GameObject level_template_object = GameObject.Find("LevelTemplate");
                if(level_template_object)
                {
                        m_level_template = (level_template_object.GetComponent(typeof(LevelTemplate)) as LevelTemplate);
                }
        }
        
        /// <summary>
        /// Saves each persistent part in turn, with the league saved through its current instance.
        /// The log-off time is recorded last and is paired with process_logon_update, which runs at
        /// the next start or resume.
        /// </summary>
        private void save_all_instance_data()
        {
                m_game.save_instance_data();
                m_player.save_instance_data();
                m_garage.save_instance_data();
                m_league_mgr.league_instance().save_instance_data();
                m_tutorial_mgr.save_instance_data();
                BaseHelperFunctions.log_off_time();
        }
}

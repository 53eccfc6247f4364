/*
 * Shows a single start-race button centred on screen and starts a race when it is pressed. init
 * must run first: it stores the assets and builds the button, half the screen wide and a third
 * high, set to pulsate. update_race_ui advances the button each frame, and on_race_ui draws it and
 * handles the click. The click path is: the tutorial manager gets the first chance to consume the
 * frame, Game.start_race is called, and only then are the sound, the tutorial hook and
 * GameplayRace.start_race run.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class RaceUI : ScriptableObject {
	// assets
	RaceUIAssets m_assets;

	// race ui
	BaseObject m_start_race_object;
	BaseButton m_start_race_button;

	public RaceUI() {
		
	}

	virtual public void init(RaceUIAssets race_ui_assets) {
		// assets
		m_assets = race_ui_assets;
		
		// Example on a 480x320 screen: size is 240x106, start_x is 240-120=120 and start_y is
		// 160-53=107, so the button is centred.
		int size_x = BaseHelperFunctions.resolution_x() / 2;
		int size_y = BaseHelperFunctions.resolution_y() / 3;
		
		int start_x = BaseHelperFunctions.resolution_x() / 2 - size_x / 2;
		int start_y = BaseHelperFunctions.resolution_y() / 2 - size_y / 2;
		
		m_start_race_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
		m_start_race_object.init();
		
		m_start_race_button = ScriptableObject.CreateInstance("BaseButton") as BaseButton;
		m_start_race_button.init(start_x, start_y, start_x + size_x, start_y + size_y, m_start_race_object);
		m_start_race_button.change_pulsate(true);
	}
		
	virtual public void update_race_ui(Game game_logic) {
		m_start_race_button.update_base_button();
	}
	
	virtual public void on_race_ui(Game game_logic, MainLogic main_logic, GameplayRace gameplay_race, Garage garage, LeagueMgr league_mgr, Player the_player, TutorialMgr tutorial_mgr, PopUpUI pop_up) {
		// When the tutorial handles this frame, it owns the screen and the button is neither drawn
		// nor clickable.
		if (tutorial_mgr.handle_on_race_ui(main_logic, game_logic)) return;
		if (game_logic.is_racing() == false && game_logic.is_race_result_screen_up() == false) {
			// main_logic's flag makes the background setup run once and not on every GUI pass.
			if (main_logic.m_is_background_setup == false) {
				gameplay_race.setup_background(tutorial_mgr.tutorials_disabled());
				main_logic.m_is_background_setup = true;
			}
			
			GUIStyle race_button_style = UIHelperFunctions.setup_mutable_button_style(m_assets.m_race_button);
			
			if (m_start_race_button.on_base_button_ui(new GUIContent(string.Empty), race_button_style)) {
				// The sound, the tutorial hook and the gameplay race start only when Game accepts
				// the selected racer and a current league template exists.
				if (game_logic.start_race(league_mgr, garage.selected_racer())) {
					LeagueTemplate league_template = league_mgr.current_league_template();
					if (league_template == null) {
						Debug.LogError("Invalid current_league_template");
						return;
					}
					
					m_assets.m_race_button_sound.Play();
					tutorial_mgr.handle_start_race(game_logic, the_player, garage);
					gameplay_race.start_race(league_mgr, tutorial_mgr.tutorials_disabled());
				}
				else {
					Debug.LogError("game logic unable to start race");
				}	
			}	
		}
	}
	
	virtual public void play_victory_sound() {
		m_assets.m_cheer_sound.Play();
	}
	
	virtual public void Main() {
	}
}

/*
 * Builds and drives the column of main menu buttons on the left edge, and exposes static layout
 * values that other screens use to place their content. init creates one ContextButton per
 * GAME_MENU entry from parallel static name and flag arrays and from the asset textures.
 * update_main_ui runs each button's update and sets hide, lock and pulse state from the current
 * menu and the tutorial state. on_main_ui draws the buttons, switches menu on a press and passes
 * the pressed menu to the tutorial manager. init must run before the other instance methods, since
 * they index m_menu_buttons and m_assets.
 */
using UnityEngine;

[System.Serializable]
public class MainUI : ScriptableObject {
	/// <summary>
	/// The background's x keeps the int default of 0. Its top sits 3 scaled units above the button
	/// column, and it is 3 scaled units wider than a button.
	/// </summary>
	int m_main_buttons_background_start_x;
	int m_main_buttons_background_start_y = m_start_y - BaseHelperFunctions.compute_size_y(3);
	int m_main_buttons_background_size_x = m_menu_button_width + BaseHelperFunctions.compute_size_x(3);
	int m_main_buttons_background_size_y;

	/// <summary>
	/// init indexes BUTTON_NAMES, IS_NEW, IS_LOCKED and IS_AVAILABLE by GAME_MENU value. Each must
	/// follow GAME_MENU order and hold at least NUM_MENUS entries; IS_LOCKED is all false.
	/// </summary>
	static string[] BUTTON_NAMES = {"Race","League","Shop","Stats","TapJoy","Garage","Race Selection"};
	
	static bool[] IS_NEW = {false,false,false,false,false,false,true};
	static bool[] IS_LOCKED =  new bool[(int)GAME_MENU.NUM_MENUS];
	static bool[] IS_AVAILABLE = {true,true,true,true,true,false,false};

	static int m_menu_button_width = BaseHelperFunctions.compute_size_either(50);
	static int m_menu_button_height = BaseHelperFunctions.compute_size_either(50);
	static int m_menu_context_button_width = BaseHelperFunctions.compute_size_either(50);
	static int m_menu_context_button_height = BaseHelperFunctions.compute_size_y(50);
	int m_menu_button_new_width = m_menu_button_width / 2;
	int m_menu_button_new_height = m_menu_button_height / 2;

	static int m_helptext_offset_x = BaseHelperFunctions.compute_size_x(5);
	static int m_helptext_size_x = BaseHelperFunctions.resolution_x() - m_helptext_offset_x * 2;
	static int m_helptext_size_y = BaseHelperFunctions.compute_size_y(75);
	static int m_helptext_start_x = m_helptext_offset_x;
	static int m_helptext_start_y = BaseHelperFunctions.resolution_y() - m_helptext_size_y;

	static int m_spacing_y = m_menu_button_height + BaseHelperFunctions.compute_size_y(5);
	int m_max_x = 0;
	/// <summary>
	/// Each ordinary button's initial rect runs from minus its width to 0.
	/// </summary>
	int m_min_x = -m_menu_button_width;
	/// <summary>
	/// Static initializers run in textual order, so m_display_area_size_y, which reads m_start_y,
	/// must stay below this line.
	/// </summary>
	static int m_start_y = BaseHelperFunctions.compute_size_y(110);

	static string m_helptext = string.Empty;

	static int m_main_button_to_display_area_gap = BaseHelperFunctions.compute_size_y(5);
	static int m_display_area_size_y = BaseHelperFunctions.resolution_y() - m_start_y;

	ContextButton[] m_menu_buttons = new ContextButton[(int)GAME_MENU.NUM_MENUS];

	MainUIAssets m_assets;

	public virtual void init(MainUIAssets main_ui_assets) {
		// Unity's object bool test also catches a destroyed asset. Returning here leaves m_assets
		// and m_menu_buttons unset.
		if(!main_ui_assets) {
			Debug.LogError("Invalid MainUIAssets passed to MainUI.init()");
			return;
		}
		
		m_assets = main_ui_assets;
		int button_y = m_start_y;
		for(int i = 0; i < (int)GAME_MENU.NUM_MENUS; i++) {
			BaseObject button_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
			button_object.change_display_name(BUTTON_NAMES[i]);
			button_object.change_is_new(IS_NEW[i]);
			button_object.change_is_locked(IS_LOCKED[i]);
			button_object.change_is_available(IS_AVAILABLE[i]);

			m_menu_buttons[i] = ScriptableObject.CreateInstance("ContextButton") as ContextButton;
			// The TapJoy button is 20 larger each way and sits further left; with a width of 50 it
			// spans x from -75 to -3.
			if(i == (int)GAME_MENU.TAPJOY_MENU) {
				int wide_width = m_menu_button_width + 20;
				int wide_height = m_menu_button_height + 20;
				m_menu_buttons[i].init(0 - (wide_width+5),button_y,-3,button_y + wide_height,button_object);
			}
			else {
				m_menu_buttons[i].init(m_min_x,button_y,m_min_x + m_menu_button_width,button_y + m_menu_button_height,button_object);
			}
			m_menu_buttons[i].change_position((int)POSITION.LEFT); //tell it no to be whatever position it is in
			// Buttons stack by m_menu_button_height, not m_spacing_y, so they touch vertically.
			button_y += m_menu_button_height;
			m_menu_buttons[i].change_slide_hide(false);

			BaseButton button = m_menu_buttons[i].base_button();
			button.change_texture(m_assets.m_main_buttons[i]);
			
			// A click sound is attached only where the sounds array has an entry. The garage entry
			// is skipped and left for update_main_ui to play as the garage sound.
			if(i < m_assets.m_main_button_sounds.Length && i != (int)GAME_MENU.GARAGE_MENU) {
				button.change_audio_source(m_assets.m_main_button_sounds[i]);
			}
		}
			
		// Background height is four context-button heights plus 6 scaled units.
		m_main_buttons_background_size_y = m_menu_context_button_height * 4 + BaseHelperFunctions.compute_size_y(6);
		ScrollView.init(main_ui_assets.m_scrollbar_texture,main_ui_assets.m_scrollbar_bg_texture);
	}

	public static int menu_button_width() {
		return m_menu_button_width;
	}
	
	public static int menu_button_height() {
		return m_menu_button_height;
	}
	
	public static int menu_context_button_width() {
		return m_menu_context_button_width;
	}
	
	public static int menu_context_button_height() {
		return m_menu_context_button_height;
	}
	
	public static int menu_button_spacing_y() {
		return m_spacing_y;
	}
	
	public static int start_y() {
		return m_start_y;
	}
	
	public static void change_helptext(string new_helptext) {
		m_helptext = new_helptext;
	}
	
	public static string helptext() {
		return m_helptext;
	}

	public static int display_area_start_x() {
		return menu_button_width() + m_main_button_to_display_area_gap;
	}

	/// <summary>
	/// Draws nothing if the default_label style is not found.
	/// </summary>
	public static void helptext_label(int start_y) {
		GUIStyle style = UIHelperFunctions.find_gui_style("default_label");
		if (style != null) {
			GUI.Label(new Rect(m_helptext_start_x, start_y, m_helptext_size_x, m_helptext_size_y), new GUIContent(helptext()),style);
		}
	}
	
	public static void helptext_label() {
		helptext_label(m_helptext_start_y);
	}

	public static int helptext_size_y() {
		return m_helptext_size_y;
	}
	public static int helptext_start_y() {
		return m_helptext_start_y;
	}

	/// <summary>
	/// Content starts below the ad strip and the player info bar; the variant below leaves out the
	/// bar.
	/// </summary>
	public static float display_area_start_y() {
		return BaseHelperFunctions.ad_size() + PlayerInfoUI.player_info_size_y();
	}
	public static float display_area_start_y_no_player_info() {
		return BaseHelperFunctions.ad_size();
	}
	
	/// <summary>
	/// The gap is always subtracted twice. With a resolution of 800, a button width of 50 and a gap
	/// of 5, passing (true, false) gives 800 - 50 - 10 = 740, and (false, false) gives 790.
	/// </summary>
	public static int display_area_size_x(bool include_main_buttons,bool include_context_buttons) {
		int context_button_on = (include_context_buttons == true) ? 1 : 0;
		int main_button_on = (include_main_buttons == true) ? 1 : 0;

		return BaseHelperFunctions.resolution_x() - (menu_button_width()*main_button_on) - (m_menu_context_button_width*context_button_on) - (m_main_button_to_display_area_gap) * 2;
	}
	
	public static int display_area_size_y() {
		return m_display_area_size_y;
	}	
	
	public virtual void update_main_ui(Game game_logic,MainLogic main_logic,LeagueMgr league_mgr,Garage garage,TutorialMgr tutorial_mgr) {

		for(int i = 0; i < this.m_menu_buttons.Length; i++) {
			this.m_menu_buttons[i].update_context_button();
		}

		// The garage shows the main buttons, but while tutorials run, the League, Shop and Stats
		// buttons are kept slid away.
		if(main_logic.current_menu() == (int)GAME_MENU.GARAGE_MENU) hide_main_buttons(false);
		// This runs after the garage show-all above, so while tutorials are on those three buttons
		// stay hidden every frame. With tutorials off, TapJoy pulsates instead.
		if(tutorial_mgr.tutorials_disabled() == false) {
			m_menu_buttons[(int)GAME_MENU.SHOP_MENU].change_slide_hide(true);
			m_menu_buttons[(int)GAME_MENU.LEAGUE_MENU].change_slide_hide(true);
			m_menu_buttons[(int)GAME_MENU.STATS_MENU].change_slide_hide(true);
		}
		else {
			m_menu_buttons[(int)GAME_MENU.TAPJOY_MENU].change_pulsate(true);
		}
		
		// The garage entry of the sound array is the garage's own sound. It is stopped on the race
		// menu and restarted in the garage only when not already playing.
		AudioSource garage_sound = m_assets.m_main_button_sounds[(int)GAME_MENU.GARAGE_MENU];
		if(main_logic.current_menu() == (int)GAME_MENU.RACE_MENU && garage_sound) {
			garage_sound.Stop();
		}
		
		if(main_logic.current_menu() == (int)GAME_MENU.GARAGE_MENU) {
			if(garage_sound && !garage_sound.isPlaying) {
				garage_sound.Play();
			}
			Racer racer = garage.selected_racer();
			// The race button's lock and pulse change only while a racer is selected; otherwise
			// they keep their last state.
			if(racer) {
				if(game_logic.can_racer_race(league_mgr,racer)) {
					lock_main_ui_button(GAME_MENU.RACE_MENU,false);
					pulsate_main_ui_button(GAME_MENU.RACE_MENU,true);
				}
				else {
					lock_main_ui_button(GAME_MENU.RACE_MENU,true);
					pulsate_main_ui_button(GAME_MENU.RACE_MENU,false);
				}
			}
		}
		else  {
			// Any menu but the garage slides all buttons away and stops the race and TapJoy
			// pulses.
			hide_main_buttons(true);
			pulsate_main_ui_button(GAME_MENU.RACE_MENU,false);
			pulsate_main_ui_button(GAME_MENU.TAPJOY_MENU,false);
		}
	}
	public virtual void hide_main_buttons(bool hide) {
		for(int i = 0; i < this.m_menu_buttons.Length; i++) {
			this.m_menu_buttons[i].change_slide_hide(hide);
		}
	}

	/// <summary>
	/// This locks the ContextButton itself, while lock_main_ui_button locks the button's
	/// BaseObject.
	/// </summary>
	public virtual void lock_main_buttons(bool locked) {
		for(int i = 0; i < this.m_menu_buttons.Length; i++) {
			this.m_menu_buttons[i].change_is_locked(locked);
		}	
	}

	/// <summary>
	/// Restores every button to shown and unlocked, with TapJoy the only one left pulsating.
	/// </summary>
	public virtual void return_buttons_to_normal() {
		for(int i = 0; i < this.m_menu_buttons.Length; i++) {
			this.m_menu_buttons[i].change_slide_hide(false);
			this.m_menu_buttons[i].change_is_locked(false);
			if(i == (int)GAME_MENU.TAPJOY_MENU) {
				this.m_menu_buttons[i].change_pulsate(true);
			}
			else {
				this.m_menu_buttons[i].change_pulsate(false);
			}
		}
	}

	public virtual void slide_hide_main_ui_button(GAME_MENU button_type,bool hide) {
		// Unity's object bool test skips a button that is null or destroyed.
		if(m_menu_buttons[(int)button_type]) {
			m_menu_buttons[(int)button_type].change_slide_hide(hide);
		}
	}

	public virtual void lock_main_ui_button(GAME_MENU button_type,bool locked) {
		if(m_menu_buttons[(int)button_type]) {
			BaseObject base_object = m_menu_buttons[(int)button_type].base_object();
			if(base_object) {
				base_object.change_is_locked(locked);
			}
		}
	}

	public virtual void pulsate_main_ui_button(GAME_MENU button_type,bool pulsate) {
		if(m_menu_buttons[(int)button_type]) {
			BaseButton button = m_menu_buttons[(int)button_type].base_button();
			if(button) {
				button.change_pulsate(pulsate);
			}
		}		
	}
	public virtual void change_is_new_main_ui_button(GAME_MENU button_type,bool is_new) {
		if(m_menu_buttons[(int)button_type]) {
			BaseButton button = m_menu_buttons[(int)button_type].base_button();
			if(button) {
				BaseObject base_object = button.base_object();
				if(base_object) {
					base_object.change_is_new(is_new);
				}
			}
		}
	}

	public virtual void change_pulsating_main_ui_button(GAME_MENU button_type,bool pulsate) {
		if(m_menu_buttons[(int)button_type]) {
			BaseButton button = m_menu_buttons[(int)button_type].base_button();
			if(button) {
				button.change_pulsate(pulsate);
			}
		}		
	}

	public virtual void on_main_ui(Game game_logic,MainLogic main_logic,TutorialMgr tutorial_mgr) {		
		GUIStyle style = null;
		GUIContent content = null;
		// NO_MENU means "nothing pressed" and is still handed to the tutorial, cast to GAME_MENU.
		int pressed_menu = (int)GAME_MENU.NO_MENU;
		ContextButton context_button = null;
		if(main_logic.current_menu() == (int)GAME_MENU.GARAGE_MENU) {
			GUIStyle background_style = null;
			background_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_main_buttons_background);
			GUI.Label(new Rect(m_main_buttons_background_start_x,m_main_buttons_background_start_y,m_main_buttons_background_size_x,m_main_buttons_background_size_y),new GUIContent(string.Empty),background_style);	
		}
		
		// A press switches the menu to that button's index. If several buttons report a press in
		// one frame, the last index wins and is the one the tutorial receives.
		for(int i = 0; i < this.m_menu_buttons.Length; i++) {
			context_button = this.m_menu_buttons[i];
			content = new GUIContent(string.Empty);

			style = UIHelperFunctions.setup_mutable_button_style(m_assets.m_main_buttons[i],TextAnchor.MiddleCenter,ImagePosition.TextOnly);
			if(context_button.on_context_button_ui(content,style)) {
				main_logic.change_current_menu(i);
				pressed_menu = i;
			}
		}
		tutorial_mgr.handle_on_main_ui((GAME_MENU)pressed_menu,game_logic);
		
	}


}

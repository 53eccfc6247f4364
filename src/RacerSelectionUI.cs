/*
 * Runs the racer purchase screen. It lists buyable racer templates as a scrolling column of
 * RacerTemplateButtons beside two context buttons, BUY and Done. The constructor computes all
 * layout once. init builds the scrolling helper and the context buttons, and
 * setup_horses_templates rebuilds the racer list. After that, update_racer_selection_ui and
 * on_racer_selection_ui run each frame. BUY only raises a confirmation box. Pressing Yes takes the
 * coins, writes the template into the garage's selected slot, updates the league participant list
 * and returns to the garage. m_selected_template and m_current_horse_selected always move together
 * through change_to_selected_template.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class RacerSelectionUI : ScriptableObject {
	// assets
	RacerSelectionUIAssets m_assets;

	// context buttons
	private ContextButton[] m_selection_context_buttons = new ContextButton[(int)HORSE_SELECTION_CONTEXT_BUTTONS.NUM_BUTTONS];
	/// <summary>
	/// Index 0 is the BUY button and index 1 is Done, as HORSE_SELECTION_CONTEXT_BUTTONS numbers
	/// them, so these arrays must keep that order.
	/// </summary>
	private static bool[] CONTEXT_BUTTON_IS_NEW 		= new bool[(int)HORSE_SELECTION_CONTEXT_BUTTONS.NUM_BUTTONS];
	/// <summary>
	/// IS_NEW and IS_LOCKED keep the default false values, so both context buttons start neither
	/// new nor locked.
	/// </summary>
	private static bool[] CONTEXT_BUTTON_IS_LOCKED 		= new bool[(int)HORSE_SELECTION_CONTEXT_BUTTONS.NUM_BUTTONS];
	private static bool[] CONTEXT_BUTTON_IS_AVAILABLE	= new bool[] { true, true };
	private static string[] CONTEXT_BUTTON_NAMES 		= new string[] {"BUY", "Done"};
	
	private int m_context_button_height;
	private int m_context_button_spacing_y;
	private int m_context_button_width;
	private int m_context_button_start_x;
	private int m_context_button_start_y;
	
	// need a list of racers, and a list of horse buttons
	Array 	m_racer_template_buttons 	= new Array();
	
	private float 		m_start_y;
	private int 		m_start_x;
		
	private int 		m_racer_button_width;
	private int 		m_racer_button_height;
	private int 		m_racer_button_space_y;
	private int 		m_racer_button_spacing_y;
	
	/// <summary>
	/// Null after setup_horses_templates until the next draw pass selects the first listed button.
	/// </summary>
	RacerTemplate 		m_selected_template;
	Array m_racer_templates				= new Array();

	private int 		m_view_rect_size_y;

	ScrollingHelper 	m_scrolling_helper; 
	Rect 				m_view_rect;
	Rect 				m_virtual_rect;
	Rect 				m_horses_background_rect;

	private int 		m_context_buttons_background_start_x;
	private int 		m_context_buttons_background_start_y;
	private int 		m_context_buttons_background_size_x;
	private int 		m_context_buttons_background_size_y;

	// warning dialog box
	bool				m_is_warning_about_horse_trade;
	int 				m_warning_box_size_x;
	int 				m_warning_box_size_y;
	int 				m_warning_box_x;
	int 				m_warning_box_y;
	int 				m_warning_yes_no_size_x;
	int 				m_warning_yes_no_size_y;
	int 				m_warning_box_offset;
	int 				m_warning_yes_x;
	int 				m_warning_no_x;
	int 				m_warning_yes_no_y;
	
	// tutorial mgr
	private bool 		m_is_callback_called;
	
	/// <summary>
	/// Index into m_racer_template_buttons of the highlighted button; it must stay in range for
	/// change_to_selected_template to run.
	/// </summary>
	private int 		m_current_horse_selected;
	
	// on screen keyboard
	iPhoneKeyboard 		m_keyboard;

	public RacerSelectionUI() {
		m_context_button_height 		= MainUI.menu_context_button_height();
		m_context_button_spacing_y 		= m_context_button_height + BaseHelperFunctions.compute_size_y(2);
		m_context_button_width 			= MainUI.menu_context_button_width();
		// The context column sits flush against the right edge of the screen.
		m_context_button_start_x 		= BaseHelperFunctions.resolution_x() - m_context_button_width;
		m_context_button_start_y 		= MainUI.start_y() + BaseHelperFunctions.compute_size_y(20);
		
		m_start_y 						= MainUI.display_area_start_y();
		m_start_x 						= BaseHelperFunctions.compute_size_x(5);
	
		// The racer column takes the width left after the context column and a 44-unit margin.
		m_racer_button_width 			= BaseHelperFunctions.resolution_x() - MainUI.menu_context_button_width() - BaseHelperFunctions.compute_size_x(44);
		m_racer_button_height 			= BaseHelperFunctions.compute_size_y(150);
		m_racer_button_space_y 			= BaseHelperFunctions.compute_size_y(5);
		m_racer_button_spacing_y 		= m_racer_button_height + m_racer_button_space_y;
		
		// The visible list height runs from the display area's top down to the help text.
		m_view_rect_size_y				= (int)(MainUI.helptext_start_y() - m_start_y);
		m_view_rect 					= new Rect(m_start_x + BaseHelperFunctions.compute_size_x(10), m_start_y, m_racer_button_width, m_view_rect_size_y);
		// Sized for every garage slot here; setup_horses_templates replaces it with the real list
		// size.
		m_virtual_rect 					= new Rect(m_start_x, m_start_y, m_racer_button_width, m_racer_button_spacing_y * Garage.num_racer_slots());
		m_horses_background_rect 		= new Rect(m_start_x, m_start_y, m_racer_button_width + BaseHelperFunctions.compute_size_x(30), m_view_rect_size_y);
		
		// context buttons background
		m_context_buttons_background_start_x = m_context_button_start_x - BaseHelperFunctions.compute_size_x(3);
		m_context_buttons_background_start_y = m_context_button_start_y - BaseHelperFunctions.compute_size_y(3);
		m_context_buttons_background_size_x = m_context_button_width + BaseHelperFunctions.compute_size_x(6);

		// warning dialog box
		m_warning_box_size_x = BaseHelperFunctions.compute_size_x(250);
		m_warning_box_size_y = BaseHelperFunctions.compute_size_y(150);
		// Centred: on a 480-wide screen with a 250-wide box, x is 115.
		m_warning_box_x = (BaseHelperFunctions.resolution_x() - m_warning_box_size_x) / 2;
		m_warning_box_y = (BaseHelperFunctions.resolution_y() - m_warning_box_size_y) / 2;
		
		m_warning_yes_no_size_x = BaseHelperFunctions.compute_size_x(60);
		m_warning_yes_no_size_y = BaseHelperFunctions.compute_size_y(40);
		
		m_warning_box_offset = BaseHelperFunctions.compute_size_either(10);
		// Yes and No sit either side of the screen centre with a gap of one offset. With width
		// 480, offset 10 and button 60, Yes spans 175 to 235 and No starts at 245.
		m_warning_yes_x = (BaseHelperFunctions.resolution_x() - m_warning_box_offset) / 2 - m_warning_yes_no_size_x;
		m_warning_no_x = (BaseHelperFunctions.resolution_x() + m_warning_box_offset) / 2;
		// The buttons rest one offset above the bottom edge of the warning box.
		m_warning_yes_no_y = m_warning_box_y + m_warning_box_size_y - m_warning_yes_no_size_y - m_warning_box_offset;
	}

	virtual public void init(RacerSelectionUIAssets horse_selection_assets, Player the_player) {
		// The comparison uses Unity's object truth test, so nothing here is created when the
		// assets are null or destroyed.
		if (horse_selection_assets == true) {
			m_scrolling_helper = ScriptableObject.CreateInstance("ScrollingHelper") as ScrollingHelper;
			m_scrolling_helper.change_max_position(new Vector2(m_racer_button_width, m_view_rect_size_y));
			m_assets = horse_selection_assets;

			int available_start_y = m_context_button_start_y;

			// Buttons stack downward in the order of HORSE_SELECTION_CONTEXT_BUTTONS, each one
			// spacing below the last, which is its height plus 2 units.
			for (int i = 0; i < m_selection_context_buttons.Length; ++i) {
				m_selection_context_buttons[i] = ScriptableObject.CreateInstance("ContextButton") as ContextButton;
				
				BaseObject context_button_base_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
				context_button_base_object.init(CONTEXT_BUTTON_IS_NEW[i], CONTEXT_BUTTON_IS_LOCKED[i], CONTEXT_BUTTON_IS_AVAILABLE[i], CONTEXT_BUTTON_NAMES[i], string.Empty);
				
				m_selection_context_buttons[i].change_position((int)POSITION.RIGHT);
				m_selection_context_buttons[i].init(m_context_button_start_x, available_start_y, BaseHelperFunctions.resolution_x(), available_start_y + m_context_button_height, context_button_base_object);

				BaseButton context_button_base_button = m_selection_context_buttons[i].base_button();
				
				available_start_y += m_context_button_spacing_y;
			}
			
			// setup the context buttons background sizes
			m_context_buttons_background_size_y = available_start_y - m_context_button_start_y + BaseHelperFunctions.compute_size_x(3);		
		}
	}
	
	/// <summary>
	/// Every rebuild clears the old buttons, so the list reflects only the arrays passed in.
	/// Templates are matched to the ignore list by m_template_name.
	/// </summary>
	virtual public void setup_horses_templates(Array racer_templates, Array templates_to_ignore, Player the_player) {
		m_racer_templates = racer_templates;
		int available_start_y = 0;
		int available_start_x = 0;
		
		clear_horse_template_buttons();
		// Clearing the selection makes the next draw pass pick index 0.
		m_selected_template = null;
		m_current_horse_selected = 0;
		
		RacerTemplate racer_template;
		for (int i = 0; i < m_racer_templates.length; ++i) {
			racer_template = m_racer_templates[i] as RacerTemplate;
			
			// scan through ignore list, and abort if found
			bool is_ignore = false;
			for (int j = 0; j < templates_to_ignore.length; ++j) {
				string ignore_me = templates_to_ignore[j] as string;
				if (ignore_me == racer_template.m_template_name) {
					is_ignore = true;
					break;		
				}
			}
			if (is_ignore == true) continue;
			
			RacerTemplateButton horse_template_button = ScriptableObject.CreateInstance(typeof(RacerTemplateButton)) as RacerTemplateButton;
			
			// Only buttons that were created are added and move the layout down, so the list has
			// no gaps.
			if (horse_template_button) {
				horse_template_button.init(available_start_x, available_start_y, 
										available_start_x + m_racer_button_width, 
										available_start_y + m_racer_button_height, 
										m_racer_templates[i] as RacerTemplate, 
										m_assets.m_racer_name_texture, 
										m_assets.m_energy_texture, 
									    m_assets.m_energy_fill_texture, 
										m_assets.m_ability_texture,
										m_assets.m_ability_fill_texture,
										m_assets.m_price_texture,
										m_assets.m_coin_texture,
										m_assets.m_horse_selection_level_lock_bg,
										m_assets.m_racer_background,
										m_assets.m_selected_racer_background);
				
				// Racers the player may not buy are still listed, shown level-locked.
				if (the_player.can_buy_horse(racer_template) == false)
					horse_template_button.change_is_level_locked(true);

				horse_template_button.change_audio_source(m_assets.m_horse_selected_sound);
				
				m_racer_template_buttons.Add(horse_template_button);	
				
				available_start_y += m_racer_button_spacing_y;
			}
		}
		
		// reset the virtual rect
		m_virtual_rect.x 		= 0;
		m_virtual_rect.y 		= 0;
		m_virtual_rect.width 	= m_racer_button_width;
		m_virtual_rect.height 	= m_racer_button_spacing_y * m_racer_template_buttons.length - m_racer_button_space_y;
	}

	virtual public void update_racer_selection_ui() {
		// allow user to scroll
		if (m_is_warning_about_horse_trade == false)
			m_scrolling_helper.update_scrolling_helper();
		
		RacerTemplateButton horse_template_button;
		for (int i = 0; i < m_racer_template_buttons.length; ++i) {
			horse_template_button = m_racer_template_buttons[i] as RacerTemplateButton;
			horse_template_button.update_racer_template_button();
		}
			
		for (int i = 0; i < m_selection_context_buttons.Length; ++i) {
			m_selection_context_buttons[i].update_context_button();
		}
	}
	
	virtual public void on_racer_selection_ui(Garage garage, Player the_player, Game game_logic, MainLogic main_logic, LeagueMgr league_mgr, GarageUI garage_ui, TutorialMgr tutorial_mgr) {
		UIHelperFunctions.draw_background(m_assets.m_background_texture);
		
		bool is_tutorial_handled = tutorial_mgr.handle_on_racer_selection_ui(garage, main_logic, game_logic, the_player, m_selection_context_buttons, m_racer_template_buttons);
		// When the tutorial does not own the buttons, they are unhidden and unlocked each frame,
		// and handle_context_buttons then disables BUY again if needed.
		if (is_tutorial_handled == false) return_buttons_to_normal();
		
		GUIStyle generic_label = null;
		
		generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_context_buttons_background);
		GUI.Label(new Rect(m_context_buttons_background_start_x, m_context_buttons_background_start_y, m_context_buttons_background_size_x, m_context_buttons_background_size_y), new GUIContent(string.Empty), generic_label);
		
		generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_racer_buttons_background);
		GUI.Label(m_horses_background_rect, new GUIContent(string.Empty), generic_label);
		
		LeagueInstance league_instance 	= league_mgr.league_instance();
		handle_context_buttons(the_player, m_selected_template, game_logic, is_tutorial_handled);
		
		int start_y = MainUI.start_y();
	
		// The scroll limits are refreshed every frame from the view and content rects.
		m_scrolling_helper.change_minmax_positions(m_view_rect, m_virtual_rect);
		
		if (m_is_warning_about_horse_trade == true) {
			// The Yes and No click areas use an empty style and are tested here, early in the
			// frame. Their visible labels are drawn later at the same rects.
			generic_label = UIHelperFunctions.setup_mutable_label_style(null);
			if (GUI.Button(new Rect(m_warning_yes_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y), new GUIContent(string.Empty), generic_label)) {
				m_assets.m_buy_sound.Play();
				
				m_is_warning_about_horse_trade = false;
				
				Racer replace_me = garage.selected_racer();
				if (replace_me) {			
					// Coins are taken only once there is a slot to put the horse in.
					the_player.decrement_coin(m_selected_template.m_buy_cost);
					string old_name = replace_me.racer_name();
					string new_name = m_selected_template.m_display_name;
					
					// An empty slot gains a new player participant, and the league is re-sorted.
					// An occupied slot keeps its league entry under the new name.
					if (replace_me.is_empty()) {
						Participant new_participant = new Participant();
						new_participant.init_player_participant(new_name);
						
						league_instance.append_participant(new_participant);
						league_instance.sort_participants();
					}
					else {
						league_instance.replace_participant(old_name, new_name);
					}
					
					replace_me.change_racer_template(m_selected_template);
					
					// The slot is unlocked and made available so the garage shows the bought racer
					// as usable.
					BaseObject placed_base_object = replace_me.base_object();
					placed_base_object.change_is_locked(false);
					placed_base_object.change_is_available(true);
					
					// The garage button for the slot is refreshed at once so the new racer appears
					// when the menu switches back.
					RacerButton horse_button = garage_ui.horse_button(garage.selected_racer_index());
					if (horse_button) horse_button.update_racer_button(replace_me);
					
					main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
				}
				else Debug.LogError("Trying to buy a horse when a slot on the garage has not been selected");						
			}	
			else if (GUI.Button(new Rect(m_warning_no_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y), new GUIContent(string.Empty), generic_label)) {
				// don't change it
				m_is_warning_about_horse_trade = false;
			}
		}

		// draw the horse buttons
		RacerTemplateButton horse_template_button;
		// Only buttons whose draw rect overlaps the rect returned here are drawn and can be
		// clicked. The && order skips the button call for the others.
		Rect scroll_view_begin_rect = ScrollView.begin(m_view_rect, m_scrolling_helper.scroll_position(), m_virtual_rect);
		for (int i = 0; i < m_racer_template_buttons.length; ++i) {
			horse_template_button = m_racer_template_buttons[i] as RacerTemplateButton;
			
			// This triggers only while nothing is selected, so on the first pass index 0 becomes
			// the selection.
			if (!m_selected_template) change_to_selected_template(i);
			if (MathHelper.aabb_intersection(scroll_view_begin_rect, horse_template_button.draw_rect())
				&& horse_template_button.on_racer_template_button_ui()
				&& m_is_warning_about_horse_trade == false)
			{
				change_to_selected_template(i);
			}
		}
		ScrollView.end();
	
		MainUI.helptext_label();
	
		generic_label = UIHelperFunctions.setup_mutable_button_style(m_assets.m_horse_buy_context_texture);
		if (m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].on_context_button_ui(new GUIContent(string.Empty), generic_label)) {
			// BUY never charges coins. When the player can afford and may buy the horse, it only
			// raises the warning; otherwise the press does nothing.
			if (m_selected_template == false) {
				Debug.LogWarning("Buy button pressed but no horse has been selected");
				return;
			}
						
			if (league_instance == null) {
				Debug.LogError("Invalid current league instance");
				return;
			}
			
			if (the_player.can_afford(m_selected_template.m_buy_cost) == true
				&& the_player.can_buy_horse(m_selected_template) == true)
			{
				m_is_warning_about_horse_trade = true;		
			}
		}	
		
		generic_label = UIHelperFunctions.setup_mutable_button_style(m_assets.m_horse_back_context_texture);
		if (m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].on_context_button_ui(new GUIContent(string.Empty), generic_label)) {
			m_assets.m_done_button_sound.Play();
			
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
		}
		else {
			// On Android, the back key leaves the screen like Done.
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
				main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			
			// The warning is drawn after the list and the context buttons, so it appears on top of
			// them.
			if (m_is_warning_about_horse_trade == true) {
				generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_warning_box, Color.black,
																			TextAnchor.MiddleCenter, 0, 0);
				generic_label.padding.left = 16;
				generic_label.padding.right = 16;
				
				Racer horse_to_replace = garage.selected_racer();
				string warning_string = null;
				
				// Without a selected garage slot, the text stays null and the box is drawn empty.
				if (horse_to_replace)
					warning_string = "Are you sure you want to replace " + horse_to_replace.racer_name() + " with " + m_selected_template.m_display_name + "?";
				else
					Debug.LogError("no horse selected in garage for horse trade");
				
				GUI.Label(new Rect(m_warning_box_x, m_warning_box_y, m_warning_box_size_x, m_warning_box_size_y), new GUIContent(warning_string), generic_label);
					
				generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_yes_button, Color.black, TextAnchor.MiddleCenter);
				GUI.Label(new Rect(m_warning_yes_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y), 
							new GUIContent("Yes"), generic_label);
					
				generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_no_button, Color.black, TextAnchor.MiddleCenter);
				GUI.Label(new Rect(m_warning_no_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y), 
							new GUIContent("No"), generic_label);					
			}
		}		
	}
	
	virtual public void return_buttons_to_normal() {
		// Each button is checked first, since it does not exist until init has run.
		if (m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON]) {
			m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_slide_hide(false);
			m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.DONE_BUTTON].change_is_locked(false);
		}
		
		if (m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON]) {
			m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_slide_hide(false);
			m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON].change_is_locked(false);
		}		
	}
	
	private void handle_context_button(ContextButton context_button, bool disable) {
		// The disable flag either slides the button away or locks it, depending on the UI hide
		// system.
		if (UIHelperFunctions.use_hide_system()) 	context_button.change_slide_hide(disable);
		else 										context_button.change_is_locked(disable);
	}

	private void handle_context_buttons(Player the_player, RacerTemplate selected_horse, Game game_logic, bool handled_by_tutorial) {
		// While the tutorial handles the screen, it sets the button states and this method leaves
		// them alone.
		if (handled_by_tutorial == true) return;
		
		ContextButton buy_context_button = m_selection_context_buttons[(int)HORSE_SELECTION_CONTEXT_BUTTONS.BUY_BUTTON];
		// BUY starts disabled and is re-enabled only when a horse is selected, the player can
		// afford it and is allowed to buy it.
		handle_context_button(buy_context_button, true);
		
		BaseObject buy_context_button_base_object = buy_context_button.base_button().base_object();
		if (buy_context_button_base_object == false) return;
		
		if (selected_horse == false) 
			handle_context_button(buy_context_button, true);
		else if (the_player.can_afford(selected_horse.m_buy_cost) == false || the_player.can_buy_horse(selected_horse) == false) 
			handle_context_button(buy_context_button, true);
		else
			handle_context_button(buy_context_button, false);
	}
	
	// change the selected template
	private void change_to_selected_template(int template_scan) {
		// A stale index, such as one left from a longer list, logs an error and leaves the
		// selection unchanged.
		if (!MathHelper.within(m_current_horse_selected, 0, m_racer_template_buttons.length)) {
			Debug.LogError("Invalid current horse selected when trying to change it.");
			return;
		}
		
		RacerTemplateButton current_template_button = m_racer_template_buttons[m_current_horse_selected] as RacerTemplateButton;
		if (current_template_button)
			current_template_button.change_selected(false);
		else
			Debug.LogError("Horse Template button is null");
		
		// template_scan itself is not range-checked; callers pass loop indices over the current
		// button list.
		m_current_horse_selected = template_scan;
		
		RacerTemplateButton next_template_button = m_racer_template_buttons[m_current_horse_selected] as RacerTemplateButton;
		if (next_template_button) {
			m_selected_template = next_template_button.racer_template();
			next_template_button.change_selected(true);
		}
		else {
			Debug.LogError("Horse Template button is null");
		}
		
		// The help text always shows the description of the current selection.
		MainUI.change_helptext(m_selected_template.m_description);
	}

	private void clear_horse_template_buttons() {
		m_racer_template_buttons.clear();
	}
	
	virtual public ScrollingHelper scrolling_helper() {
		return (m_scrolling_helper);
	}
	
	virtual public void Main() {
		
	}
}

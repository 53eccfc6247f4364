/*
 * Runs the garage screen. It shows a column with one RacerButton per garage slot, and a right-hand
 * column of stable context buttons (feed, train, buy/trade) followed by golden apple and horseshoe
 * buttons. The constructor computes layout and sizes the arrays; init creates every button and
 * must run before update_garage_ui or on_garage_ui. Each frame, update_garage_ui ticks the buttons
 * and copies the selected racer's feed and train cooldowns into their button state. on_garage_ui
 * lets the tutorial manager act first, then draws, updates locks, applies purchases and handles
 * slot selection. m_current_horse_selected and the garage's own selection are kept in step through
 * change_to_selected_racer.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GarageUI : ScriptableObject 
{
	// scroll bar
	private int m_scrollbar_size;
	
	private int m_start_y;
	private int m_start_x;
	private int m_racer_button_width;
	private int m_racer_button_height;
	/// <summary>
	/// Row pitch for the slot buttons: button height plus a 4-unit gap.
	/// </summary>
	private int m_spacing_y;
	
	private int m_view_rect_size_y;
	private Rect m_view_rect;
	private Rect m_virtual_rect;
	
	private ScrollingHelper m_scrolling_helper;
	
	private GameObject m_crosspromo;
	
	private int m_current_context_buttons_start_y;
	private int m_context_current_x;
	private int m_context_button_height;
	private int m_context_button_spacing_y;
	private int m_min_x;
	
	private ContextButton m_golden_apple_button;
	private ContextButton m_golden_horseshoe_button;
	private int m_golden_button_gap_y;
	
	private int m_context_background_start_x;
	private int m_context_background_start_y;
	private int m_context_background_size_x;
	private int m_context_background_size_y;
	
	private int m_racer_buttons_background_start_x;
	private int m_racer_buttons_background_start_y;
	private int m_racer_buttons_background_size_x;
	private int m_racer_buttons_background_size_y;

	// -------------------------------------	
	private static bool[] CONTEXT_BUTTON_IS_NEW = new bool[(int)STABLE_CONTEXT_BUTTONS.NUM_STABLE_CONTEXT_BUTTONS];
	private static bool[] CONTEXT_BUTTON_IS_LOCKED = new bool[] {false, false, false, true};
	/// <summary>
	/// Index 3 is unavailable, so init never creates that button and leaves a null in
	/// m_garage_context_buttons. That is why the loops over the array test each element.
	/// </summary>
	private static bool[] CONTEXT_BUTTON_IS_AVAILABLE = new bool[] {true, true, true, false};
	private static string[] CONTEXT_BUTTON_NAMES = new string[] {"FEED", "TRAIN", "BUY_TRADE", "RENAME"};
	
	/// <summary>
	/// Static, so it is shared by every GarageUI. setup_context_button_textures fills it during
	/// init.
	/// </summary>
	private static Texture[] CONTEXT_BUTTON_TEXTURE = new Texture[(int)STABLE_CONTEXT_BUTTONS.NUM_STABLE_CONTEXT_BUTTONS];
	
	private ContextButton[] m_garage_context_buttons;
	
	// horse buttons
	private RacerButton[] m_racer_buttons;

	private GarageUIAssets m_assets;
	
	/// <summary>
	/// Index of the highlighted slot. init first copies the garage's selection, then calls
	/// change_to_selected_racer(0), so after init slot 0 is selected whenever index 0 passes the
	/// range check.
	/// </summary>
	private int m_current_horse_selected;
	
	private AmountLerper m_total_coin_amount_lerper;
	
	/// <summary>
	/// Reset to 0 by init and returned by num_trade_button_used.
	/// </summary>
	private int m_num_trade_button_used;
	
	// -------------------------------------
	// Constructor
	// -------------------------------------
	public GarageUI()
	{
		m_scrollbar_size = BaseHelperFunctions.compute_size_x(20);
		
		m_start_y = MainUI.start_y();
		m_start_x = MainUI.display_area_start_x();
		m_racer_button_width = MainUI.display_area_size_x(true, true) - BaseHelperFunctions.compute_size_x(12);
		m_racer_button_height = BaseHelperFunctions.compute_size_y(156);
		m_spacing_y = m_racer_button_height + BaseHelperFunctions.compute_size_y(4);
		
		m_view_rect_size_y = BaseHelperFunctions.resolution_y() - BaseHelperFunctions.compute_size_y(25); // Don't cover up the help text
		m_view_rect = new Rect(m_start_x, m_start_y, m_racer_button_width + m_scrollbar_size, m_view_rect_size_y);
		// The virtual height covers every slot at the row pitch. For example, a 160-pixel pitch
		// with 5 slots gives 800.
		m_virtual_rect = new Rect(m_start_x, m_start_y, m_racer_button_width, m_spacing_y *  Garage.num_racer_slots());
		
		m_current_context_buttons_start_y =  MainUI.start_y() + BaseHelperFunctions.compute_size_y(-5);
		// The context column is right-aligned: it starts one context-button width from the right
		// edge, and init makes each button end at resolution_x.
		m_context_current_x = BaseHelperFunctions.resolution_x() - MainUI.menu_context_button_width();
		m_context_button_height = MainUI.menu_context_button_height();
		// Vertical pitch of the context column: button height plus 2 units.
		m_context_button_spacing_y = m_context_button_height + BaseHelperFunctions.compute_size_y(2);
		
		m_min_x = BaseHelperFunctions.resolution_x() - MainUI.menu_context_button_width();
		
		m_golden_button_gap_y = BaseHelperFunctions.compute_size_y(5);

        // The context background starts 3 units left of and above the first button. Its height
        // depends on how many buttons fit, so init sets it.
        m_context_background_start_x = m_context_current_x - BaseHelperFunctions.compute_size_x(3);
        m_context_background_start_y = m_current_context_buttons_start_y - BaseHelperFunctions.compute_size_y(3);
        m_context_background_size_x = MainUI.menu_context_button_width() + BaseHelperFunctions.compute_size_x(3);
		
		m_racer_buttons_background_start_x = m_start_x + BaseHelperFunctions.compute_size_x(8);
		m_racer_buttons_background_start_y = (int)(MainUI.display_area_start_y() + BaseHelperFunctions.compute_size_y(8));
		m_racer_buttons_background_size_x = MainUI.display_area_size_x(true, true) - BaseHelperFunctions.compute_size_x(16);
		// Placeholder height; init replaces it once the help-text height is subtracted.
		m_racer_buttons_background_size_y = MainUI.display_area_size_y();
		
		// Only the arrays are allocated here; init fills in the elements.
		m_garage_context_buttons = new ContextButton[(int)STABLE_CONTEXT_BUTTONS.NUM_STABLE_CONTEXT_BUTTONS];
		m_racer_buttons = new RacerButton[Garage.num_racer_slots()];
	}

	public virtual void  init(GarageUIAssets garage_assets, Garage garage, Player the_player)
	{
		m_scrolling_helper = ScriptableObject.CreateInstance("ScrollingHelper") as ScrollingHelper;
		m_scrolling_helper.change_max_position(new Vector2(m_racer_button_width, m_view_rect_size_y));
		
		m_assets = garage_assets;
		setup_context_button_textures();
		
		m_current_horse_selected = garage.selected_racer_index();
		
		int racer_button_start_y = (int)(MainUI.display_area_start_y() + BaseHelperFunctions.compute_size_y(2));
		int racer_button_start_x = m_start_x + BaseHelperFunctions.compute_size_x(6);
		
		// Slot buttons stack downward at m_spacing_y. For example, a start of 100 with a pitch of
		// 160 gives tops at 100, 260 and 420. racer_slot must return a racer for every index,
		// since the result is dereferenced right away.
		for (int index = 0; index < m_racer_buttons.Length; ++index)
		{
			m_racer_buttons[index] = ScriptableObject.CreateInstance("RacerButton") as RacerButton;
			
			Racer racer = garage.racer_slot(index);
			BaseObject racer_base_object = racer.base_object();
			
			m_racer_buttons[index].init(racer_button_start_x, racer_button_start_y, 
				racer_button_start_x + m_racer_button_width, racer_button_start_y + m_racer_button_height,
				racer);
				
			m_racer_buttons[index].setup_textures(m_assets.m_name_holder_texture, m_assets.m_energy_bar_texture, m_assets.m_ability_bar_texture, 
				m_assets.m_fill_energy_bar_texture, m_assets.m_fill_ability_bar_texture, m_assets.m_horshoe_buff_texture, m_assets.m_racer_button_background_texture,
				m_assets.m_time_to_race_texture, m_assets.m_ready_to_race_texture, m_assets.m_racer_button_selected_texture);
				
			m_racer_buttons[index].change_audio_source(m_assets.m_horse_selected_sound);
				
			racer_button_start_y += m_spacing_y;
		}
		
		// The slot background runs from its top down to the top of the help text.
		m_racer_buttons_background_size_y = BaseHelperFunctions.resolution_y() - m_racer_buttons_background_start_y - MainUI.helptext_size_y();
		
		// Do stable Buttons
		int gap_current_context_buttons_y = m_current_context_buttons_start_y;
		
		// Unavailable entries are skipped without moving the y position down, so the available
		// buttons stack without gaps.
		for (int context_button_index = 0; context_button_index < m_garage_context_buttons.Length; ++context_button_index)
		{
			if(!CONTEXT_BUTTON_IS_AVAILABLE[context_button_index])
			{
				continue;
			}
			
			m_garage_context_buttons[context_button_index] = ScriptableObject.CreateInstance("ContextButton") as ContextButton;
			
			BaseObject context_button_info = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
			// Each button gets its own BaseObject carrying the static new, locked and available
			// flags and its name.
			context_button_info.init(CONTEXT_BUTTON_IS_NEW[context_button_index], CONTEXT_BUTTON_IS_LOCKED[context_button_index], 
									CONTEXT_BUTTON_IS_AVAILABLE[context_button_index],
									CONTEXT_BUTTON_NAMES[context_button_index], string.Empty);
									
			m_garage_context_buttons[context_button_index].change_position((int)POSITION.RIGHT);
									
			m_garage_context_buttons[context_button_index].init(m_context_current_x, gap_current_context_buttons_y, BaseHelperFunctions.resolution_x(), 
				                         	    gap_current_context_buttons_y + m_context_button_height, context_button_info);
			
			BaseButton base_button = m_garage_context_buttons[context_button_index].base_button();
			
			base_button.change_texture(CONTEXT_BUTTON_TEXTURE[context_button_index]);
			
			// The loop index is cast to the enum to choose a sound; entries without a matching
			// case keep no sound.
			setup_context_button_sounds(base_button, (STABLE_CONTEXT_BUTTONS)context_button_index);
				
			gap_current_context_buttons_y += m_context_button_spacing_y;
		}
		
		// Do Apple
		gap_current_context_buttons_y += m_golden_button_gap_y;
		
		m_golden_apple_button = ScriptableObject.CreateInstance("ContextButton") as ContextButton;
		BaseObject context_button_info_golden_apple = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
		context_button_info_golden_apple.init(false, false, true, "Apple", string.Empty);
	
		m_golden_apple_button.init(m_context_current_x, gap_current_context_buttons_y, BaseHelperFunctions.resolution_x(), 
			                         gap_current_context_buttons_y + m_context_button_height, context_button_info_golden_apple);
		
		BaseButton base_button_golden_apple = m_golden_apple_button.base_button();
		
		base_button_golden_apple.change_all_textures(m_assets.m_apple_buff_texture);
		base_button_golden_apple.change_audio_source(m_assets.m_apple_sound);
		m_golden_apple_button.change_position((int)POSITION.RIGHT);
			
		// Do Horse shoe
		gap_current_context_buttons_y += m_context_button_spacing_y;
		
		m_golden_horseshoe_button = ScriptableObject.CreateInstance("ContextButton") as ContextButton;
		BaseObject context_button_info_golden_horseshoe = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
		context_button_info_golden_horseshoe.init(false, false, true, "HorseShoe", string.Empty);
	
		m_golden_horseshoe_button.init(m_context_current_x, gap_current_context_buttons_y, BaseHelperFunctions.resolution_x(), 
			                         gap_current_context_buttons_y + m_context_button_height, context_button_info_golden_horseshoe);
		
		// The local named base_button_golden_apple is reused here to hold the horseshoe button's
		// base button.
		base_button_golden_apple = m_golden_horseshoe_button.base_button();
		
		base_button_golden_apple.change_texture(m_assets.m_horshoe_buff_texture);
		base_button_golden_apple.change_audio_source(m_assets.m_horseshoe_sound);
		m_golden_horseshoe_button.change_position((int)POSITION.RIGHT);
		
		// The background runs from its start down to 3 units below the bottom of the horseshoe
		// button, the last one in the column.
		m_context_background_size_y = gap_current_context_buttons_y + m_context_button_height + BaseHelperFunctions.compute_size_y(3) - 
              m_context_background_start_y;
		
		m_num_trade_button_used = 0;
		// Selecting slot 0 also pushes that selection into the garage.
		change_to_selected_racer(0, garage);
	}
	
	/// <summary>
	/// Only FEED, TRAIN and BUY_TRADE get a sound; any other value leaves the button unchanged.
	/// </summary>
	private void setup_context_button_sounds(BaseButton base_button, STABLE_CONTEXT_BUTTONS context_button_type)
	{
		if(context_button_type == STABLE_CONTEXT_BUTTONS.FEED_BUTTON)
		{
			base_button.change_audio_source(m_assets.m_feed_sound);
		}
		else if(context_button_type == STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON)
		{
			base_button.change_audio_source(m_assets.m_train_sound);
		}
		else if(context_button_type == STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON)
		{
			base_button.change_audio_source(m_assets.m_trade_sound);
		}
	}
	
	/// <summary>
	/// A cooldown of zero or less clears the flag. Otherwise the flag is set if not already set,
	/// and the seconds are stored truncated, so 2.9 becomes 2.
	/// </summary>
	private void update_cooldown_object(BaseObject obj, float cooldown) {
		if (cooldown <= 0) {
			obj.change_is_cooling_down(false);						
		}
		else {
			if (!obj.is_cooling_down()) {
				obj.change_is_cooling_down(true);
			}
			obj.change_cooldown_seconds((int)cooldown);					
		}
	}
	
	public virtual void  update_garage_ui(Garage garage)
	{
		m_scrolling_helper.update_scrolling_helper();
		
		// The loops use the slot count, which matches the array length set in the constructor.
		int num_racer_slots = Garage.num_racer_slots();
		for(int index = 0; index < num_racer_slots; ++index)
		{
			m_racer_buttons[index].update_base_racer_button();
		}
		
		for(int index = 0; index < m_garage_context_buttons.Length; ++index)
		{
			if(!m_garage_context_buttons[index])
			{
				continue;
			}
			
			m_garage_context_buttons[index].update_context_button();
		}
		
		// The FEED and TRAIN elements are used directly because both are available and so always
		// created by init.
		if(MathHelper.within(m_current_horse_selected, 0, num_racer_slots))
		{
			Racer selected_racer = garage.racer_slot(m_current_horse_selected);
			BaseObject racer_base_object = selected_racer.base_object();
			BaseObject feed_base_object = m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON].base_button().base_object();
			float feed_cooldown = selected_racer.current_feed_cooldown();
			update_cooldown_object(feed_base_object, feed_cooldown);
	
			BaseObject train_base_object = m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].base_button().base_object();
			float train_cooldown = selected_racer.current_train_cooldown();					
			update_cooldown_object(train_base_object, train_cooldown);		
		}
		
		m_golden_apple_button.update_context_button();
		m_golden_horseshoe_button.update_context_button();
	}
	
	/// <summary>
	/// An out-of-range index only logs a warning and changes nothing. Otherwise the old button is
	/// deselected before the new one is selected, so re-selecting the current index still ends
	/// selected.
	/// </summary>
	public virtual void change_to_selected_racer(int racer_index, Garage garage)
	{
		int num_racer_slots = Garage.num_racer_slots();
		
		if(!MathHelper.within(racer_index, 0, num_racer_slots))
		{
			Debug.LogWarning("trying to select and invalid racer index: " + racer_index);
			return;
		}
		
		if(MathHelper.within(m_current_horse_selected, 0, num_racer_slots))
		{
			m_racer_buttons[m_current_horse_selected].change_selected(false);
		}
		
		m_racer_buttons[racer_index].change_selected(true);
		
		garage.change_selected_racer(racer_index);
		
		m_current_horse_selected = racer_index;
	}


    // -------------------------------------
    // On_UI
    // -------------------------------------		
    public virtual void on_garage_ui(Garage garage, Player the_player, Game game_logic, MainLogic main_logic, LeagueMgr league_mgr,
										TutorialMgr tutorial_mgr, PopUpUI pop_up, RacerSelectionUI horse_selection_ui, Array racer_templates)
    {
		// The tutorial manager runs first and receives every button. When it reports true,
		// handle_context_buttons skips its lock updates this frame.
		bool tutorials_handled = tutorial_mgr.handle_on_garage_ui(main_logic, game_logic, garage, the_player, this, pop_up, m_garage_context_buttons, m_racer_buttons,
			m_golden_apple_button, m_golden_horseshoe_button);
			
		int num_racer_slots = Garage.num_racer_slots();
		
        // Backgrounds are drawn before any button so the buttons render on top.
        UIHelperFunctions.draw_background(m_assets.m_background_texture);
		
		// Draw the background
		GUIStyle label_style = null;
		label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_context_buttons_background);
		GUI.Label(new Rect(m_context_background_start_x, m_context_background_start_y, m_context_background_size_x, m_context_background_size_y), 
			 new GUIContent(string.Empty), label_style);
		
		label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_corrals_background);
		GUI.Label(new Rect(m_racer_buttons_background_start_x, m_racer_buttons_background_start_y, m_racer_buttons_background_size_x, m_racer_buttons_background_size_y), 
			 new GUIContent(string.Empty), label_style);
		
		
		// Color the context buttons depending on availability
		// then if the user selects a context button, handle it
		bool selected_racer_is_empty = false;
		Racer selected_racer = null;
		
		if(MathHelper.within(m_current_horse_selected, 0, num_racer_slots))
		{
			selected_racer = garage.racer_slot(m_current_horse_selected);
			selected_racer_is_empty = selected_racer.is_empty();
			BaseObject racer_base_object = selected_racer.base_object();

			handle_context_buttons(the_player, selected_racer, tutorials_handled);
			
			// display racer text
			MainUI.change_helptext(selected_racer.racer_description());
			// set up cooldown objects
			BaseObject feed_base_object = m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON].base_button().base_object();

			// The train cost is read once per frame, before any change. It is used for the label
			// colour, the label text and the charge.
			int next_train_cost = selected_racer.current_train_cost(Game.BASE_TRAIN_COST);
			bool can_afford = the_player.can_afford(next_train_cost);

			// handle button presses
			for(int index = 0; index < m_garage_context_buttons.Length; ++index)
			{	
				if(!m_garage_context_buttons[index])
				{
					continue;
				}
				// setup styles
				GUIStyle style = UIHelperFunctions.setup_mutable_button_style(CONTEXT_BUTTON_TEXTURE[index], 
					TextAnchor.MiddleCenter, ImagePosition.ImageLeft);
				GUIContent content = new GUIContent(string.Empty);
				
				// setup train costs
				if(index == (int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON)
				{
					Color font_color = Color.black;
					// The cost text turns red when the player cannot pay it.
					if (!can_afford)
						font_color = Color.red;
					style = UIHelperFunctions.setup_mutable_button_style(CONTEXT_BUTTON_TEXTURE[index], font_color, 
						TextAnchor.MiddleLeft, ImagePosition.ImageLeft);
		
					content = new GUIContent(string.Empty + next_train_cost);
				}
				
				// Make context buttons
				if(m_garage_context_buttons[index].on_context_button_ui(content, style))
				{
					BaseButton base_button = m_garage_context_buttons[index].base_button();
					
					switch(index)
					{
						case (int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON:
							
							// Feeding takes effect only when the feed cooldown has run out.
							if(selected_racer.current_feed_cooldown() <= 0)
							{
								selected_racer.increment_current_energy(Game.FEED_AMOUNT_ENERGY_GAINED);
								the_player.decrement_coin(Game.FEED_COST);
								selected_racer.start_feed_cooldown();
								// The button is flagged as cooling down at once, rather than
								// waiting for the next update_garage_ui.
								feed_base_object.change_is_cooling_down(true);
								
								game_logic.increment_times_fed();
							}
							
							break;
						case (int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON:
							if(selected_racer.current_train_cooldown() <= 0)
							{
								selected_racer.increase_ability_level(Game.TRAIN_AMOUNT_ATTRIBUTE_GAINED);
								// The cost shown on the button, read before the level rises, is
								// the cost charged.
								the_player.decrement_coin(next_train_cost);
								selected_racer.start_train_cooldown();
								BaseObject train_base_object = m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].base_button().base_object();
								train_base_object.change_is_cooling_down(true);
								
								game_logic.increment_times_trained();
							}
							break;
						case (int)STABLE_CONTEXT_BUTTONS.BUY_TRADE_BUTTON:
							
							// Gathers the template name of each non-null slot, empty slots
							// included, and hands the list to the racer selection screen.
							Array racer_templates_not_used = new Array();
							for(int template_index = 0; template_index < Garage.num_racer_slots(); template_index++)
							{
								Racer player_slot = garage.racer_slot(template_index);
								if(player_slot)
								{
									racer_templates_not_used.Add(player_slot.racer_template_name());
								}
							}
							
							horse_selection_ui.setup_horses_templates(racer_templates, racer_templates_not_used, the_player);
							
							MainUI.change_helptext("Select a horse");
							
							ScrollingHelper scrolling_helper = horse_selection_ui.scrolling_helper();
							// The selection list is scrolled back to the top before that menu
							// opens.
							scrolling_helper.change_scroll_position(Vector2.zero);
							
							main_logic.change_current_menu((int)GAME_MENU.RACER_SELECTION_MENU);
							break;
				}
			}
		}

        }
		
		// Slot buttons are handled after the context buttons, which already used selected_racer. A
		// click here affects context handling from the next frame.
		for(int index = 0; index < num_racer_slots; ++index)
		{
			Racer racer = garage.racer_slot(index);
			int time_to_race = game_logic.compute_time_to_next_race(league_mgr, racer, the_player);
			if(m_racer_buttons[index].on_racer_button_ui(time_to_race))
			{
				change_to_selected_racer(index, garage);
			}
		}
		
		// handle the horse shoe buttons
		if(selected_racer)
		{
			int padding_x = BaseHelperFunctions.compute_size_x(0);
			int padding_y = BaseHelperFunctions.compute_size_y(4);
			GUIStyle style = UIHelperFunctions.setup_mutable_button_style(m_assets.m_apple_buff_texture, 
				TextAnchor.MiddleCenter, ImagePosition.ImageLeft, padding_x, padding_y);
			float player_current_apple_amount = Mathf.Round(the_player.stored_energy());
			GUIContent content = new GUIContent(string.Empty + player_current_apple_amount);
				
			// Apple
			if(m_golden_apple_button.on_context_button_ui(content, style))
			{
				if(the_player.stored_energy() > 0)
				{
					// The transfer is the smaller of the racer's missing energy and the stored
					// amount. For example, with max 100 and current 70, stored 50 gives 30 and
					// stored 20 gives 20.
					float max_value_to_take = selected_racer.max_energy() - selected_racer.current_energy();
					if(max_value_to_take > the_player.stored_energy())
					{
						max_value_to_take = the_player.stored_energy();
					}

					the_player.decrement_stored_energy(max_value_to_take);
					selected_racer.change_current_energy(selected_racer.current_energy() + max_value_to_take);
				}
			}
			
			// Horse shoe
			style = UIHelperFunctions.setup_mutable_button_style(m_assets.m_horshoe_buff_texture, TextAnchor.MiddleCenter, ImagePosition.ImageLeft, 
				padding_x, padding_y);
			int player_current_horseshoes = the_player.horseshoes();
			content = new GUIContent(string.Empty + player_current_horseshoes);
			
			if(m_golden_horseshoe_button.on_context_button_ui(content, style))
			{
				// A horseshoe costs one and is refused while the racer already has a speed buff.
				if(the_player.horseshoes() >= 1 && !selected_racer.has_speed_buff())
				{
					the_player.decrement_horseshoes(1);
					selected_racer.change_speed_buff(true);
				}
			}			
		}
		
		// display help text
		MainUI.helptext_label();

        // The cross-promo check below only runs once tutorials are disabled.
        if (!tutorial_mgr.tutorials_disabled())
			return;

		// A non-empty racer whose time to next race is zero or less counts as available.
		// Cross-promo is polled only when no racer qualifies and m_crosspromo is set.
		bool at_least_one_racer_available = false;
		for(int index = 0; index < Garage.num_racer_slots(); ++index)
		{
			Racer racer_to_check = garage.racer_slot(index);
			if(racer_to_check.is_empty())
				continue;
			
			int time_to_race = game_logic.compute_time_to_next_race(league_mgr, racer_to_check, the_player);
			if(time_to_race <= 0)
			{
				at_least_one_racer_available = true;
				break;	
			}
		}
		
		if(!at_least_one_racer_available && m_crosspromo)
		{
			m_crosspromo.SendMessage("poll_crosspromo_featured_app");
		}
    }

	
	// -------------------------------------
	// Context Buttons
	// -------------------------------------
	private void setup_context_button_textures()
	{
		// Every entry starts with the generic texture, then FEED and TRAIN get their own. If
		// assets are missing, the static array keeps whatever it held.
		if(m_assets)
		{
			for(int index = 0; index < CONTEXT_BUTTON_TEXTURE.Length; ++index)
			{
				CONTEXT_BUTTON_TEXTURE[index] = m_assets.m_horse_generic_context_texture;
			}
			
			CONTEXT_BUTTON_TEXTURE[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON] = m_assets.m_horse_feed_context_texture;
			CONTEXT_BUTTON_TEXTURE[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON] = m_assets.m_horse_train_context_texture;
		}
		else
		{
			Debug.LogWarning("function setup_context_button_textures: Assets for GarageUI not setup yet");
		}
	}
	
	/// <summary>
	/// Recomputes lock states each frame unless a tutorial handled the frame. An empty racer locks
	/// feed, train, apple and horseshoe alike.
	/// </summary>
	private void handle_context_buttons(Player the_player, Racer selected_racer, bool handled_by_tutorial)
	{
		if(handled_by_tutorial)
			return;
		
		if(selected_racer.is_empty())
		{
			m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_is_locked(true);
			m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_is_locked(true);
			m_golden_apple_button.change_is_locked(true);
			m_golden_horseshoe_button.change_is_locked(true);
		}
		else
		{
			// Feed is locked when the player cannot pay FEED_COST or the racer's energy is full.
			if(!the_player.can_afford(Game.FEED_COST) || selected_racer.is_energy_full())
				m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_is_locked(true);
			else 
				m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.FEED_BUTTON].change_is_locked(false);
			
			// Train is locked when the current train cost is unaffordable or the racer has no
			// ability.
			if(!the_player.can_afford(selected_racer.current_train_cost(Game.BASE_TRAIN_COST)) || !selected_racer.has_ability())
				m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_is_locked(true);
			else
				m_garage_context_buttons[(int)STABLE_CONTEXT_BUTTONS.TRAIN_BUTTON].change_is_locked(false);
			
			m_golden_apple_button.change_is_locked(false);
			m_golden_horseshoe_button.change_is_locked(false);
		}
	}
	
	/// <summary>
	/// There is no bounds check, so callers such as FirstPlayUI must pass a valid slot index.
	/// </summary>
	public virtual RacerButton horse_button(int index)
	{
		return m_racer_buttons[index];
	}
	
	public virtual int num_trade_button_used(){
		return m_num_trade_button_used;
	}
}

/*
 * Runs the screen where the player picks one of two racer templates and confirms it with a DONE
 * button. The constructor works out the welcome banner and help-text positions from screen-scaled
 * helpers. init then builds two RacerTemplateButtons side by side below the help text. It must run
 * before the other methods, because they use the buttons and m_assets without checking them first.
 * update_first_play_ui refreshes both buttons each frame and sets the help text. on_first_play_ui
 * draws everything with Unity's immediate-mode GUI. Once DONE is pressed, it writes the choice
 * into the garage's selected racer and the league, then switches to the race menu.
 */
using UnityEngine;

[System.Serializable]
public class FirstPlayUI : ScriptableObject 
{	
	
	/// <summary>
	/// Set by init. The draw calls in on_first_play_ui read it before any null check, so it must be
	/// assigned first.
	/// </summary>
	private FirstPlayUIAssets m_assets;
	
	private RacerTemplateButton m_racer_template_button0;
	private RacerTemplateButton m_racer_template_button1;
	
	/// <summary>
	/// Stays null until a button is pressed. is_horse_selected tests it, and that test gates the
	/// DONE button.
	/// </summary>
	private RacerTemplate m_selected_racer_template;
	
	private string m_name;
	private string m_directions_message;
	
	private bool m_done;
	
	/// <summary>
	/// -1 means nothing is chosen yet; 0 or 1 is the chosen button. It is set together with
	/// m_selected_racer_template, and update_first_play_ui reads it to pick the help text.
	/// </summary>
	private int m_selected_horse;
	
	private int m_welcome_size_x;
	private int m_welcome_size_y;
	private int m_welcome_start_x;
	private int m_welcome_start_y;
	/// <summary>
	/// Help text starts 5 scaled units below the bottom of the welcome banner, and init places the
	/// racer buttons relative to it.
	/// </summary>
	private int m_helptext_start_y;
	
	// -------------------------------------
	// Constructor
	// -------------------------------------
	public FirstPlayUI()
	{
		m_name = string.Empty;
		m_directions_message = string.Empty;
		m_selected_horse = -1;

		m_welcome_size_x = MainUI.display_area_size_x(true, true);
		m_welcome_size_y = BaseHelperFunctions.compute_size_y(50);
		m_welcome_start_x = MainUI.display_area_start_x();
		// The sum is truncated to an int pixel coordinate.
		m_welcome_start_y = (int)(MainUI.display_area_start_y_no_player_info() + BaseHelperFunctions.compute_size_y(15));
		m_helptext_start_y = m_welcome_start_y + m_welcome_size_y + BaseHelperFunctions.compute_size_y(5);
	}	
	
	public virtual void init(FirstPlayUIAssets first_play_assets, Player the_player, RacerTemplate racer_template0, 
			RacerTemplate racer_template1)
	{
		m_assets = first_play_assets;
		
		m_racer_template_button0 = ScriptableObject.CreateInstance(typeof(RacerTemplateButton)) as RacerTemplateButton;
		m_racer_template_button1 = ScriptableObject.CreateInstance(typeof(RacerTemplateButton)) as RacerTemplateButton;
		
		int button_spacing_x = BaseHelperFunctions.compute_size_x(5);
		// Each button gets half the screen width minus two spacings. For example, with an
		// 800-pixel width and a spacing of 10, each is 380 wide: button0 covers x 10 to 390 and
		// button1 starts at 10 + 380 + 10 = 400.
		int button_width = ((BaseHelperFunctions.resolution_x() / 2) - (button_spacing_x * 2));
		int button_height = BaseHelperFunctions.compute_size_y(180);
		// Both buttons share this top edge: below the help text's top, plus its height, plus a
		// 5-unit gap.
		int racer_button0_start_y = m_helptext_start_y + MainUI.helptext_size_y() + BaseHelperFunctions.compute_size_y(5);
		
		int racer_button0_start_x = button_spacing_x;
		int racer_button1_start_x = racer_button0_start_x + button_width + button_spacing_x;
		
		// Both buttons get the same textures, background pair and row. Only their x range and
		// template differ.
		m_racer_template_button0.init(racer_button0_start_x, racer_button0_start_y, racer_button0_start_x + button_width, racer_button0_start_y + button_height,
			racer_template0, m_assets.m_racer_name_texture, null, null, null, null, null, null, null,
			m_assets.m_racer_background, m_assets.m_selected_racer_background);
			
		m_racer_template_button0.change_center_racer_name(true);
		m_racer_template_button0.change_audio_source(m_assets.m_racer_select_sound);
			
		m_racer_template_button1.init(racer_button1_start_x, racer_button0_start_y, racer_button1_start_x + button_width, racer_button0_start_y + button_height,
			racer_template1, m_assets.m_racer_name_texture, null, null, null, null, null, null, null,
			m_assets.m_racer_background, m_assets.m_selected_racer_background);
			
		m_racer_template_button1.change_center_racer_name(true);
		m_racer_template_button1.change_audio_source(m_assets.m_racer_select_sound);
	}

	// -------------------------------------
	// Update
	// -------------------------------------	
	public virtual void update_first_play_ui()
	{
		m_racer_template_button0.update_racer_template_button();
		m_racer_template_button1.update_racer_template_button();
		
		// The help text follows m_selected_horse, so it switches to the DONE prompt on the frame
		// after a pick.
		if(m_selected_horse >= 0)
		{
			MainUI.change_helptext("Press DONE!");
		}
		else
		{
			MainUI.change_helptext("Touch to choose your horse!");
		}
	}
	
	
	// -------------------------------------
	// On_UI
	// -------------------------------------		
	public virtual void on_first_play_ui(MainLogic main_logic, Garage garage, Player the_player, Game game_logic,  
		LeagueMgr league_mgr, GarageUI garage_ui, TutorialMgr tutorial_mgr, PopUpUI pop_up)
	{
		// Immediate-mode GUI draws in call order, so the background comes first and everything
		// after lands on top of it.
		UIHelperFunctions.draw_background(m_assets.m_background_texture);
        GUIStyle label_style = null;
        
        // Welcome
        label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_welcome_texture);
        GUI.Label(new Rect(m_welcome_start_x, m_welcome_start_y, m_welcome_size_x, m_welcome_size_y), 
            new GUIContent(string.Empty), label_style);

		
		// Draw Wood Planks that cross each other
		Vector2 center_rect = new Vector2(Screen.width / 2, Screen.height / 2);
		// RotateAroundPivot changes GUI.matrix cumulatively. The +30, -60, +30 sequence leaves the
		// first plank at 30 degrees and the second at -30, then nets to zero so later controls are
		// unrotated. Changing one angle means rebalancing the others.
		GUIUtility.RotateAroundPivot(30.0f, center_rect);
		label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_wood_plank);
		
		GUI.Label(new Rect(BaseHelperFunctions.compute_size_x(25), BaseHelperFunctions.compute_size_y(15),
				    BaseHelperFunctions.compute_size_x(300), BaseHelperFunctions.compute_size_y(25)), 
			 new GUIContent(string.Empty), label_style);
				
		GUIUtility.RotateAroundPivot(-60.0f, center_rect);
		
		GUI.Label(new Rect(BaseHelperFunctions.compute_size_x(0), BaseHelperFunctions.compute_size_y(15),
				    BaseHelperFunctions.compute_size_x(300), BaseHelperFunctions.compute_size_y(25)), 
			 new GUIContent(string.Empty), label_style);
		
		GUIUtility.RotateAroundPivot(30.0f, center_rect);
		
		
		MainUI.helptext_label(m_helptext_start_y);
		
		// If either button is missing, no selection, DONE handling or ad replacement is drawn this
		// frame.
		if(m_racer_template_button0 == null || m_racer_template_button1 == null)
		{
			Debug.LogError("Invalid template buttons");
		}
		else
		{
			// Select racers
			if(m_racer_template_button0.on_racer_template_button_ui())
			{
				m_racer_template_button0.change_selected(true);
				m_racer_template_button1.change_selected(false);
				
				// select racer template to use
				m_selected_racer_template = m_racer_template_button0.racer_template();
				
				m_selected_horse = 0;
			}
			
			if(m_racer_template_button1.on_racer_template_button_ui())
			{
				m_racer_template_button0.change_selected(false);
				m_racer_template_button1.change_selected(true);
				
				// select racer template to use
				m_selected_racer_template = m_racer_template_button1.racer_template();
				
				m_selected_horse = 1;
			} 
			
			// With no league instance, the DONE button and ad replacement are skipped entirely, so
			// the screen cannot be left.
			LeagueInstance league_instance = league_mgr.league_instance();
			if(league_instance == null)
			{
				Debug.LogError("Invalid league instance");
			}
			else
			{
				// Because && short-circuits, done_button is not even called until a template has
				// been chosen.
				if(is_horse_selected() && UIHelperFunctions.done_button(m_assets.m_done_texture, m_assets.m_done_button_sound, false))
				{
					string selected_racer_name = m_selected_racer_template.m_display_name;
					
					Racer selected_garage_racer = garage.selected_racer();
					if(selected_garage_racer)
					{
						// An empty slot gets a new participant named after the template's display
						// name, followed by a re-sort. A filled slot has its league entry renamed
						// from the racer's current name instead.
						if(selected_garage_racer.is_empty())
						{
							Participant participant = new Participant();
							participant.init_player_participant(selected_racer_name);
							
							league_instance.append_participant(participant);
							league_instance.sort_participants();
						}
						else
						{
							// The name is read before change_racer_template runs below, so the
							// league lookup uses the name from before the change.
							string racer_name = selected_garage_racer.racer_name();
							league_instance.replace_participant(racer_name, selected_racer_name);
						}
						
						// change the racer template
						selected_garage_racer.change_racer_template(m_selected_racer_template);
						
						// make sure to unlock the selected racer
						BaseObject garage_context_base_object = selected_garage_racer.base_object();
						
						// The chosen racer is forced unlocked and available whatever its earlier
						// state.
						garage_context_base_object.change_is_locked(false);
						garage_context_base_object.change_is_available(true);
						
						// Refreshes the garage screen's button for the selected slot.
						// GarageUI.horse_button does no bounds check, so the garage's selected
						// index must be a valid slot.
						RacerButton racer_button = garage_ui.horse_button(garage.selected_racer_index());
						if(racer_button)
						{
							racer_button.update_racer_button(selected_garage_racer);
						}
					}
					else
					{
						Debug.LogError("selected_garage_racer is invalid");
					}

                    // The menu changes even when the garage racer was invalid and only an error
                    // was logged.
                    main_logic.change_current_menu((int)GAME_MENU.RACE_MENU);
                    game_logic.change_first_play_screen_up(false);
                }

                UIHelperFunctions.draw_ad_replacement(m_assets.m_ad_replacement_background);
            }
		}
	}
	
	
	/// <summary>
	/// Unity's object truth test is false for null or destroyed objects, so only a live template
	/// counts as selected.
	/// </summary>
	private bool is_horse_selected()
	{
		if(!m_selected_racer_template)
		{
			return false;
		}
		
		return true;
	}
}

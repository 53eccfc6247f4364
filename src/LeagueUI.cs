/*
 * Draws the league standings screen and animates a horizontal slide offset. init must run before
 * update_league_ui, because it stores the asset set and creates the scrolling helper that each
 * update advances. update_league_ui steps m_current_x one unit per call toward m_min_x while a
 * league is selected, or back toward m_max_x otherwise, and sets whether context buttons are
 * clickable. on_league_ui lets the tutorial act first, then draws the trophies, title, chart and
 * one row per participant. Its done button returns to the garage or raises the victory screen,
 * depending on who leads.
 */
using UnityEngine;

[System.Serializable]
public class LeagueUI : ScriptableObject {
	int m_scrollbar_size = 20;
	int m_start_y = 15;
	int m_start_x = MainUI.display_area_start_x();
	int m_league_button_width;
	int m_league_button_height = 150;
	int m_league_button_new_width;
	int m_league_button_new_height;
	int m_league_button_center_x;
	int m_selected_league_info_start_x = MainUI.display_area_start_x();
	int m_selected_league_info_start_y = MainUI.start_y();
	int m_spacing_y;

	int m_num_leagues_int = (int)LEAGUE_TYPES.NUM_LEAGUES;

	/// <summary>
	/// Visible scroll height is the resolution height less 25 pixels. The constructor uses it for
	/// the view rect and init uses it for the scrolling helper's limit.
	/// </summary>
	int m_view_rect_size_y = BaseHelperFunctions.resolution_y() - 25;
	Rect m_view_rect;
	Rect m_virtual_rect;
	float m_max_position = 1000;
	ScrollingHelper m_scrolling_helper;
	
	int m_currently_selected_league = 0;
	bool m_has_league_selected = false;

	/// <summary>
	/// The offset starts at m_max_x, and m_min_x keeps the int default of 0 in the shown code, so
	/// update_league_ui moves it between 0 and the resolution width.
	/// </summary>
	int m_current_x = BaseHelperFunctions.resolution_x();
	int m_max_x = BaseHelperFunctions.resolution_x();
	int m_min_x;
	
	bool m_context_buttons_clickable = false;

	// local references to global assets
	LeagueUIAssets m_assets;

	/// <summary>
	/// Derives button and list sizes from the display width. For example, if display_area_size_x
	/// returned 400, the button is 380 wide, the small button is 95 by 30, rows are 170 apart and
	/// the virtual rect is 170 times the league count tall.
	/// </summary>
	public LeagueUI() {
		m_league_button_width = MainUI.display_area_size_x(false,false) - m_scrollbar_size;
		m_league_button_new_width = m_league_button_width / 4;
		m_league_button_new_height = m_league_button_height / 5;
		m_league_button_center_x = m_start_x + m_league_button_width / 2;
		m_spacing_y = m_league_button_height + 20;
		m_view_rect = new Rect(m_start_x,m_start_y,m_league_button_width + m_scrollbar_size,m_view_rect_size_y);
		m_virtual_rect = new Rect(m_start_x,m_start_y,m_league_button_width,m_spacing_y * m_num_leagues_int);
	}
	public virtual void init(LeagueUIAssets league_assets) {
		m_assets = league_assets;

		m_scrolling_helper = ScriptableObject.CreateInstance("ScrollingHelper") as ScrollingHelper;
		m_scrolling_helper.change_max_position(new Vector2(m_league_button_width,m_view_rect_size_y));
	}

	public virtual void update_league_ui() {
		m_scrolling_helper.update_scrolling_helper();
		// While a league is selected the clickable flag is set on every call. Otherwise it is
		// cleared only on calls that still move the offset back, so it keeps its last value once
		// the offset rests at m_max_x.
		if(m_has_league_selected) {
			m_context_buttons_clickable = true;
			if (m_current_x > m_min_x) {
				m_current_x--;
			}
		}
		else {
			if (m_current_x < m_max_x) {
				m_current_x++;
				m_context_buttons_clickable = false;
			}		
		}

	}

	public virtual void on_league_ui(LeagueMgr league_mgr,MainLogic main_logic,Game game_logic,TutorialMgr tutorial_mgr) {
		
		UIHelperFunctions.draw_background(m_assets.m_background_texture);
		// The tutorial manager gets first say: HANDLED skips the standings entirely, and
		// DONT_SHOW_DONE_BUTTON is checked later, after drawing.
		TUTORIAL_LEAGUE_RESULT tutorial_result = tutorial_mgr.handle_on_league_ui();
		if(tutorial_result == TUTORIAL_LEAGUE_RESULT.HANDLED) {
			return;
		}

		LeagueInstance league = league_mgr.league_instance();
		if(league == null) {
			Debug.LogError("Invalid league instance");
			return;
		}

		int num_participants = league.num_participants();
		if(num_participants <= 0) {
			Debug.LogError("current league has NO PARTICIPANTS");
			return;
		}

		int margin = BaseHelperFunctions.compute_size_either(0);
		int box_x = BaseHelperFunctions.compute_size_x(0);
		int box_y = (int)MainUI.display_area_start_y() + margin;

		int box_width = UnityEngine.Screen.width;
		int box_height = UnityEngine.Screen.height - box_y - margin;

		// First setup the rects that will be used to draw the trophies.
		int title_width = BaseHelperFunctions.compute_size_x(90);
		int title_height = BaseHelperFunctions.compute_size_y(30);
		int title_x = (box_width - title_width) / 2;
		int title_y = margin;
		
		// Leftie
		int trophy_width = BaseHelperFunctions.compute_size_x(65);
		int trophy_height = BaseHelperFunctions.compute_size_y(30);
		int left_trophy_x = title_x - trophy_width;
		int trophy_y = title_y + BaseHelperFunctions.compute_size_y(3);

		int right_trophy_x = title_x + title_width;
		int chart_width = BaseHelperFunctions.compute_size_x(320);
		int chart_height = BaseHelperFunctions.compute_size_y((int)(box_width / 1.4f));
		int chart_x = 0;

		int chart_gap = BaseHelperFunctions.compute_size_y(5);
		int chart_y = title_y + title_height + chart_gap;
		int row_x = 0;
		// Integer math runs left to right. With a chart_height of 731, rows start at
		// compute_size_y(chart_y + 1462 / 512), which is chart_y + 2, and each row is
		// compute_size_y(19737 / 512), which is 38 before scaling.
		int rows_start_y = BaseHelperFunctions.compute_size_y(chart_y + chart_height * 2/512);
		int row_width = BaseHelperFunctions.compute_size_x((int)(box_width / 1.5f));
		int row_height = BaseHelperFunctions.compute_size_y(chart_height * 27/512);

		UIHelperFunctions.begin_big_box_group(box_x,box_y,box_width,box_height,m_assets.m_background_box);
			
			GUIStyle style = null;
			LeagueTemplate league_template = league_mgr.current_league_template();
			Texture trophy = league_template.m_victory_trophy;
			style = UIHelperFunctions.setup_mutable_label_style(trophy);
			GUI.Label (new Rect(left_trophy_x,trophy_y,trophy_width,trophy_height*2),new GUIContent(string.Empty),style);
			GUI.Label (new Rect(right_trophy_x,trophy_y,trophy_width,trophy_height*2),new GUIContent(string.Empty),style);

			string league_title = league_mgr.current_league_name() + " League";
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_league_name_texture,Color.black);
			GUI.Label(new Rect(title_x,title_y,title_width,title_height*2),new GUIContent(league_title),style);

			GUI.DrawTexture(new Rect(chart_x,chart_y,chart_width,chart_height), m_assets.m_league_chart);
		
		int row_y = rows_start_y;
		// Walks from the last index down, so the participant at the highest index is drawn first
		// with the ordinal of 1. The done button treats that same index as the leader, and rows
		// stack downward by row_height.
		for(int i = num_participants-1; i >= 0; i--) {
			Participant participant = league.participant(i);

			string placement = MathHelper.make_ordinal(num_participants - i);
			Color text_color = Color.black;
			// The human participant's row gets a highlight inset 38 scaled units from the left and
			// 74 narrower, and red text.
			if(!participant.m_is_ai) {
				int highlight_offset_x = BaseHelperFunctions.compute_size_x(38);
				int highlight_width_adjust = BaseHelperFunctions.compute_size_x(-74);
				GUI.DrawTexture(new Rect(row_x + highlight_offset_x,row_y,row_width + highlight_width_adjust,row_height - BaseHelperFunctions.compute_size_y(2)),m_assets.m_player_highlight);
				
				text_color = Color.red;
			}
			
			int placement_offset_x = BaseHelperFunctions.compute_size_x(40);
			int points_offset_x = BaseHelperFunctions.compute_size_x(-40);
			int name_offset_x = BaseHelperFunctions.compute_size_x(-10);
			int text_offset_y = BaseHelperFunctions.compute_size_y(-2);
			// Placement, name and points share one rect and are told apart only by left, centre
			// and right anchoring, each with its own x offset.
			style = UIHelperFunctions.setup_mutable_label_style(null,text_color,TextAnchor.MiddleLeft,placement_offset_x,text_offset_y);
			GUI.Label(new Rect(row_x,row_y,row_width,row_height),new GUIContent(placement),style);
			style = UIHelperFunctions.setup_mutable_label_style(null,text_color,TextAnchor.MiddleCenter,name_offset_x,text_offset_y);
			GUI.Label(new Rect(row_x,row_y,row_width,row_height),participant.m_name,style);
			style = UIHelperFunctions.setup_mutable_label_style(null,text_color,TextAnchor.MiddleRight,points_offset_x,text_offset_y);
			string points = string.Empty + participant.m_points + "Pts";
			GUI.Label(new Rect(row_x,row_y,row_width,row_height),points,style);
			row_y += row_height;
		}
		UIHelperFunctions.end_big_box_group();
		// Returning here also skips the Android Escape check below.
		if(tutorial_result == TUTORIAL_LEAGUE_RESULT.DONT_SHOW_DONE_BUTTON) {
			return;
		}
		
		if(UIHelperFunctions.done_button(m_assets.m_done_button,m_assets.m_done_button_sound,false)) {
			Participant leader = league.participant(num_participants-1);
			// An AI leader sends the player back to the garage; a human leader plays the victory
			// sound and raises the victory screen flag.
			if(leader.m_is_ai) {
				main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			}
			else {
				m_assets.m_victory_sound.Play();
				game_logic.change_league_victory_screen_up(true);
			}
		}
		// Unity reports the Android back key as KeyCode.Escape, so it also returns to the garage.
		if(Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			}		
		}
	}
}

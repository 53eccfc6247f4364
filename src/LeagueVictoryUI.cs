/*
 * Draws the league victory screen and pays out the league reward. init stores the asset set,
 * league manager, player and garage that on_league_victory_ui later uses. Each call reads the
 * current league template and checks game_logic's received-bonus flag. If the flag is unset, it
 * shows trophy text and the reward; if set, it shows an all-leagues-beaten message. Pressing done
 * grants the reward once and moves to the next league when one is named. It then returns to the
 * garage and lowers the victory screen.
 */
using UnityEngine;
[System.Serializable]
public class LeagueVictoryUI : ScriptableObject {
	LeagueMgr m_league_mgr;
	Player m_player;
	Garage m_garage;
	
	bool m_victory_sound_played = false;
	
	LeagueVictoryUIAssets m_assets;
	
	public virtual void init(LeagueVictoryUIAssets assets,LeagueMgr league_mgr,Player player,Garage garage) {
		m_assets = assets;
		m_league_mgr = league_mgr;
		m_player = player;
		m_garage = garage;
	}
	
	public virtual void on_league_victory_ui(MainLogic main_logic,Game game_logic) {
		UIHelperFunctions.draw_background(m_assets.m_background_texture);
		LeagueTemplate league_template = m_league_mgr.current_league_template();

		RewardGeneric reward = league_template.victory_reward();
		Texture trophy = league_template.m_victory_trophy;
		string next_league = league_template.m_next_league;

		int margin = BaseHelperFunctions.compute_size_either(10); //offset the menu
		int box_x = margin;
		// The box begins below the ad area plus the margin and spans the screen width less a
		// margin on each side.
		int box_y = (int)(BaseHelperFunctions.ad_size() + margin);
		int box_width = UnityEngine.Screen.width - margin*2;
		int box_height = UnityEngine.Screen.height - box_y - margin;
		
		int title_y = BaseHelperFunctions.compute_size_y(24);
		int title_height = BaseHelperFunctions.compute_size_y(24);
		
		string trophy_text = null;
		// The received-bonus flag picks the layout. Unset shows trophy text and the reward; set
		// shows an empty trophy label and the all-leagues message.
		if(!game_logic.recieved_league_bonus()) {
			trophy_text = "You beat\n" + league_template.m_template_name + "\nLeague!";
		}
		else {
			trophy_text = string.Empty;
		}

		int text_offset_x = BaseHelperFunctions.compute_size_y(-2);
		int text_offset_y = BaseHelperFunctions.compute_size_y(20);

		int ribbon_width = BaseHelperFunctions.compute_size_x(64);
		int ribbon_height = BaseHelperFunctions.compute_size_y(128);

		int ribbon_offset_x = BaseHelperFunctions.compute_size_x(96);
		int ribbon_start_y = BaseHelperFunctions.compute_size_y(80);
		
		int ribbon_step_x = BaseHelperFunctions.compute_size_x(32);
		int ribbon_step_y = BaseHelperFunctions.compute_size_y(8);
		
		int num_ribbons = 3;
		int trophy_width = BaseHelperFunctions.compute_size_x(196);
		int trophy_height = BaseHelperFunctions.compute_size_y(196);
		int trophy_x = (box_width - trophy_width)/2;
		int trophy_y = BaseHelperFunctions.compute_size_y(48);
		int reward_label_y = BaseHelperFunctions.compute_size_y(240);
		int reward_label_height = BaseHelperFunctions.compute_size_y(40);

		int reward_y = BaseHelperFunctions.compute_size_y(280);
		int all_beaten_y = BaseHelperFunctions.compute_size_y(280);
		int all_beaten_height = BaseHelperFunctions.compute_size_y(40);

		int all_beaten_width = box_width - box_width/3;
		int all_beaten_x = box_x + BaseHelperFunctions.compute_size_x(40);
				
		UIHelperFunctions.begin_big_box_group(box_x,box_y,box_width,box_height,m_assets.m_background_box);

			GUIStyle style = UIHelperFunctions.setup_mutable_label_style(null,Color.white);
			GUI.Label(new Rect(0, title_y, box_width, title_height), "CONGRATULATIONS!", style);
			
			// Three ribbon pairs mirror about the box centre. Unscaled, with a box_width of 600,
			// the left ribbons centre at 204, 236 and 268 and the right ones at 396, 364 and 332,
			// each pair 8 lower than the last.
			for(int i = 0; i < num_ribbons; i++) {
				int ribbon_x = box_width/2 - ribbon_offset_x + i * ribbon_step_x;
				int ribbon_y = ribbon_start_y + i * ribbon_step_y;
				GUI.DrawTexture(new Rect(ribbon_x - ribbon_width/2,ribbon_y,ribbon_width,ribbon_height), m_assets.m_ribbon);
				GUI.DrawTexture(new Rect(box_width - ribbon_x - ribbon_width/2,ribbon_y,ribbon_width,ribbon_height),m_assets.m_ribbon);
			}
			
			style = UIHelperFunctions.setup_mutable_label_style(trophy,TextAnchor.UpperCenter,text_offset_x,text_offset_y);
			GUI.Label(new Rect(trophy_x, trophy_y, trophy_width, trophy_height), trophy_text, style);
			if(!game_logic.recieved_league_bonus()) {
				style = UIHelperFunctions.setup_mutable_label_style(null,Color.white);
				GUI.Label(new Rect(0, reward_label_y, box_width, reward_label_height), "You get:", style);
				UIHelperFunctions.draw_reward(reward,box_width/2,reward_y,m_assets.m_horseshoe_texture,m_assets.m_energy_texture,m_assets.m_coins_texture);
			}
			else {
				style = UIHelperFunctions.setup_mutable_label_style(null,Color.white);
				GUI.Label(new Rect(all_beaten_x, all_beaten_y, all_beaten_width, all_beaten_height), "You beat all the leagues! Don't worry more leagues are on the way!", style);
			}
		UIHelperFunctions.end_big_box_group();
		
		if(UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
			// Setting the flag right after giving the reward keeps a repeated press from paying
			// twice.
			if(!game_logic.recieved_league_bonus()) {
				reward.give_reward(m_player,m_garage);
				
				game_logic.change_recieved_league_bonus(true);
			}
			// The string None marks the last league. The flag is cleared only when moving on, so
			// the next league's victory pays again. After the last league it stays set, and this
			// screen shows the all-beaten message.
			if (next_league != "None") {
				m_league_mgr.change_to_league(next_league, m_garage);
				
				game_logic.change_recieved_league_bonus(false);
			}
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			game_logic.change_league_victory_screen_up(false);
		}
	}
	
	public virtual void reset_sound_playing() {
		m_victory_sound_played = false;
	}
}

/*
 * Draws a stats screen with Unity's immediate-mode GUI. init stores an asset holder, and
 * on_stats_ui is then called on each GUI pass with the game, menu and league objects. It paints an
 * ad strip and a background, then a row of place icons, each followed by a ribbon showing a finish
 * count. It also draws a done button that, like the Android back key, switches the menu to the
 * garage. Last, it draws victory trophies for the leagues that come before the current one in a
 * fixed order, laid out in three rows. Every label style comes from one shared style object in
 * UIHelperFunctions, so each is set up just before its own label is drawn.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class StatsUI : ScriptableObject
{
	/// <summary>
	/// Set by init. on_stats_ui reads every texture from it without a test, so init must have been
	/// given a valid holder first.
	/// </summary>
	private StatsUIAssets m_assets;

	private int m_start_y;

	private int m_start_x;

	private int m_stats_button_height;

	private int m_stat;

	/// <summary>
	/// m_start_x is read from MainUI at construction, so it reflects the layout at that moment.
	/// </summary>
	public StatsUI()
	{
		m_start_y = 15;
		m_start_x = MainUI.display_area_start_x();
		m_stats_button_height = 150;
		m_stat = 1000;
	}

	/// <summary>
	/// On a null or destroyed argument (Unity's object truth test) this only logs an error and
	/// keeps whatever holder was stored before.
	/// </summary>
	public virtual void init(StatsUIAssets stats_assets)
	{
		if (!stats_assets)
		{
			Debug.LogError("Invalid stats_assets");
		}
		else
		{
			m_assets = stats_assets;
		}
	}

	public virtual void update_stats_ui()
	{
	}

	/// <summary>
	/// Each argument goes through Unity's object truth test. The first invalid one logs an error
	/// and skips the whole draw for this GUI pass, including the done button.
	/// </summary>
	public virtual void on_stats_ui(Game game_logic, MainLogic main_logic, LeagueMgr league_mgr)
	{
		if (!game_logic)
		{
			Debug.LogError("Invalid game logic passed into on_stats_ui()");
			return;
		}
		if (!main_logic)
		{
			Debug.LogError("Invalid main_logic passed into on_stats_ui()");
			return;
		}
		if (!league_mgr)
		{
			Debug.LogError("Invalid league_mgr passed into on_stats_ui()");
			return;
		}
		// Read once here; the trophy chain below compares it against each league name in turn.
		string league_name = league_mgr.current_league_name();
		// Order matters: later labels paint over earlier ones, so the stats background covers the
		// ad strip wherever the two overlap.
		UIHelperFunctions.draw_ad_replacement(m_assets.m_ad_replacement_background);
		UIHelperFunctions.draw_stats_background(m_assets.m_stats_background);
		// Checked arithmetic: an overflow in any layout sum throws OverflowException instead of
		// wrapping.
		checked
		{
			int trophy_size_x = BaseHelperFunctions.compute_size_x(50);
			int trophy_size_y = BaseHelperFunctions.compute_size_y(50);
			int trophy_spacer_x = BaseHelperFunctions.compute_size_x(4);
			// x_cord is the left edge shared by the trophy rows and the ribbon row. x walks across
			// the trophies, while start_texture_x walks across the ribbons.
			int x_cord = BaseHelperFunctions.compute_size_x(28);
			int y_cord = MainUI.start_y() + BaseHelperFunctions.compute_size_y(30);
			int x = x_cord;
			int size_x = BaseHelperFunctions.compute_size_x(40);
			int size_y = BaseHelperFunctions.compute_size_y(50);
			int start_x = x_cord;
			int start_y = MainUI.start_y() + BaseHelperFunctions.compute_size_y(256);
			int spacer = BaseHelperFunctions.compute_size_x(10);
			int start_texture_x = start_x;
			int off_x = 0;
			int off_y = 10;
			// Each place icon is drawn with empty content, and its ribbon with the count follows
			// with no gap; a spacer separates one pair from the next. If compute_size_x returned
			// its input, the first icon would sit at x_cord, its ribbon at x_cord+40 and the
			// second icon at x_cord+90.
			GUIStyle style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_first_place_texture, TextAnchor.UpperCenter, off_x, off_y);
			string text = string.Empty;
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(string.Empty), style);
			start_texture_x += size_x;
			// The style must be set up again here: the shared style object was already used to
			// draw the icon above, and this call rewrites it for the ribbon.
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_blue_ribbon_texture, TextAnchor.UpperCenter, off_x, off_y);
			text = string.Empty + game_logic.num_first_place_finish();
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(text), style);
			start_texture_x += size_x + spacer;
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_second_place_texture, TextAnchor.UpperCenter, off_x, off_y);
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(string.Empty), style);
			start_texture_x += size_x;
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_red_ribbon_texture, TextAnchor.UpperCenter, off_x, off_y);
			text = string.Empty + game_logic.num_second_place_finish();
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(text), style);
			start_texture_x += size_x + spacer;
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_third_place_texture, TextAnchor.UpperCenter, off_x, off_y);
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(string.Empty), style);
			start_texture_x += size_x;
			style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_yellow_ribbon_texture, TextAnchor.UpperCenter, off_x, off_y);
			text = string.Empty + game_logic.num_third_place_finish();
			GUI.Label(new Rect(start_texture_x, start_y, size_x, size_y), new GUIContent(text), style);
			// The done button and the Android back key both switch to the garage; both can fire in the
			// same frame.
			if (UIHelperFunctions.done_button(m_assets.m_done_button_texture, m_assets.m_done_button_sound, false))
			{
				main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			}
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
			{
				main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			}
			// Each nested test draws one league's trophy and goes deeper only while the current
			// league has not been reached. A player in Silver sees Copper and Bronze, a player in
			// Copper sees none, and a name outside the list gets every trophy.
			// find_template_league must return a template for every name reached, since its trophy
			// is read directly.
			if (league_name != "Copper")
			{
				LeagueTemplate template_league = league_mgr.find_template_league("Copper");
				Texture victory_trophy = template_league.m_victory_trophy;
				style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
				GUI.Label(new Rect(x, y_cord, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
				if (league_name != "Bronze")
				{
					// Moves one trophy width plus the spacer to the next slot in the row.
					x += trophy_size_x + trophy_spacer_x;
					template_league = league_mgr.find_template_league("Bronze");
					victory_trophy = template_league.m_victory_trophy;
					style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
					GUI.Label(new Rect(x, y_cord, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
					if (league_name != "Silver")
					{
						x += trophy_size_x + trophy_spacer_x;
						template_league = league_mgr.find_template_league("Silver");
						victory_trophy = template_league.m_victory_trophy;
						style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
						GUI.Label(new Rect(x, y_cord, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
						if (league_name != "Gold")
						{
							x += trophy_size_x + trophy_spacer_x;
							template_league = league_mgr.find_template_league("Gold");
							victory_trophy = template_league.m_victory_trophy;
							style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
							GUI.Label(new Rect(x, y_cord, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
							if (league_name != "Platinum")
							{
								x += trophy_size_x + trophy_spacer_x;
								template_league = league_mgr.find_template_league("Platinum");
								victory_trophy = template_league.m_victory_trophy;
								style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
								GUI.Label(new Rect(x, y_cord, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
								if (league_name != "Sapphire")
								{
									// Sapphire starts a second row, compute_size_y(75) below
									// MainUI.start_y and slightly indented, with a narrower
									// one-unit spacer between trophies.
									int x2 = x_cord + BaseHelperFunctions.compute_size_x(6);
									int y2 = MainUI.start_y() + BaseHelperFunctions.compute_size_y(75);
									x = x2;
									trophy_spacer_x = BaseHelperFunctions.compute_size_x(1);
									template_league = league_mgr.find_template_league("Sapphire");
									victory_trophy = template_league.m_victory_trophy;
									style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
									GUI.Label(new Rect(x, y2, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
									if (league_name != "Emerald")
									{
										x += trophy_size_x + trophy_spacer_x;
										template_league = league_mgr.find_template_league("Emerald");
										victory_trophy = template_league.m_victory_trophy;
										style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
										GUI.Label(new Rect(x, y2, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
										if (league_name != "Ruby")
										{
											x += trophy_size_x + trophy_spacer_x;
											template_league = league_mgr.find_template_league("Ruby");
											victory_trophy = template_league.m_victory_trophy;
											style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
											GUI.Label(new Rect(x, y2, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
											if (league_name != "Jade")
											{
												x += trophy_size_x + trophy_spacer_x;
												template_league = league_mgr.find_template_league("Jade");
												victory_trophy = template_league.m_victory_trophy;
												style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
												GUI.Label(new Rect(x, y2, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
												if (league_name != "Diamond")
												{
													x += trophy_size_x + trophy_spacer_x;
													template_league = league_mgr.find_template_league("Diamond");
													victory_trophy = template_league.m_victory_trophy;
													style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
													GUI.Label(new Rect(x, y2, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
													// After Diamond a third row starts at
													// compute_size_y(147). Its x begins 50 units left of
													// x_cord because each trophy in this row moves x
													// before it is drawn. With unscaled sizes, Football
													// lands at x_cord-50+50+2 = x_cord+2.
													int x3 = x_cord + BaseHelperFunctions.compute_size_x(-50);
													int y3 = MainUI.start_y() + BaseHelperFunctions.compute_size_y(147);
													x = x3;
													trophy_spacer_x = BaseHelperFunctions.compute_size_x(2);
													if (league_name != "Football")
													{
														x += trophy_size_x + trophy_spacer_x;
														template_league = league_mgr.find_template_league("Football");
														victory_trophy = template_league.m_victory_trophy;
														style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
														GUI.Label(new Rect(x, y3, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
														if (league_name != "Soccer")
														{
															x += trophy_size_x + trophy_spacer_x;
															template_league = league_mgr.find_template_league("Soccer");
															victory_trophy = template_league.m_victory_trophy;
															style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
															GUI.Label(new Rect(x, y3, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
															if (league_name != "Hockey")
															{
																x += trophy_size_x + trophy_spacer_x;
																template_league = league_mgr.find_template_league("Hockey");
																victory_trophy = template_league.m_victory_trophy;
																style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
																GUI.Label(new Rect(x, y3, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
																if (league_name != "Boxing")
																{
																	x += trophy_size_x + trophy_spacer_x;
																	template_league = league_mgr.find_template_league("Boxing");
																	victory_trophy = template_league.m_victory_trophy;
																	style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
																	GUI.Label(new Rect(x, y3, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
																	// Basketball is the last trophy. In the Basketball
																	// league it appears only once recieved_league_bonus
																	// reports true; any other league name that gets this
																	// far also draws it.
																	if (league_name == "Basketball" && !game_logic.recieved_league_bonus())
																	{
																		return;
																	}
																	x += trophy_size_x + trophy_spacer_x;
																	template_league = league_mgr.find_template_league("Basketball");
																	victory_trophy = template_league.m_victory_trophy;
																	style = UIHelperFunctions.setup_mutable_label_style(victory_trophy);
																	GUI.Label(new Rect(x, y3, trophy_size_x, trophy_size_y), new GUIContent(string.Empty), style);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}

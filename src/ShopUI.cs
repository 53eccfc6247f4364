/*
 * Draws the in-app purchase screen: a row of golden apple products, a row of golden horseshoe
 * products, and a message area below them. A product press starts an Android purchase through
 * IABAndroid and moves m_shop_state to PURCHASE_WAIT. The switch at the end picks the handler that
 * fills the message area for the current state. PURCHASE_SUCCESS and PURCHASE_FAIL are set only
 * through change_shop_state, which sets the state and its message together. Every done-button
 * handler resets to NORMAL before returning to the garage menu.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ShopUI : ScriptableObject {
	ShopUIAssets m_assets;	
	SHOP_STATES m_shop_state;
	string m_status_string = "Select an Item to purchase";
	
	public ShopUI() {
		
	}
	
	virtual public void init(ShopUIAssets assets) {
		m_assets = assets;
	}
	
	virtual public void update_shop_ui() {
		
	}
	
	virtual public void change_shop_state(SHOP_STATES new_state, string status_string) {
		m_status_string = status_string;
		m_shop_state 	= new_state;
	}
	
	virtual public void on_shop_ui(MainLogic main_logic, Player the_player, TutorialMgr tutorial_mgr) {
		TUTORIAL_SHOP_UI tutorial_shop_ui = tutorial_mgr.handle_shop_ui();
		bool billing_supported = main_logic.is_billing_supported();
		
		//	By default, if billing is not supported on the device, we check whether or not
		//	it is because they are offline
		if (!billing_supported) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				m_status_string = "Internet Connection\nRequired";	
			} else {
				m_status_string = "Billing Not Supported\nWith This Account";	
			}	
		} 
		
		UIHelperFunctions.draw_background(m_assets.m_background_texture);
		
		int start_x 			= MainUI.display_area_start_x() - BaseHelperFunctions.compute_size_x(20);
		int start_y 			= (int)MainUI.display_area_start_y();
		int size_x 				= BaseHelperFunctions.compute_size_x(72);
		int size_y 				= BaseHelperFunctions.compute_size_y(72);
		int size_label_offset 	= BaseHelperFunctions.compute_size_y(74);
		int size_label_height 	= BaseHelperFunctions.compute_size_y(20);
		int spacing_x 			= BaseHelperFunctions.compute_size_x(96);
		int spacing_y			= BaseHelperFunctions.compute_size_y(96);
		
		GUIStyle generic_label = null;
		int i;
		
		// Product i sits i spacings to the right; with a spacing of 96, the third product starts
		// 192 units right of start_x.
		for (i = 0; i < Player.num_golden_apple_product_ids(); ++i) {
			int amount = (int)Player.golden_apple_amount(i);
			
			generic_label = UIHelperFunctions.setup_mutable_button_style(m_assets.m_golden_apple_button);
			
			// While a purchase is pending, the buttons are still drawn but clicks are ignored, so
			// no second purchase can start.
			if (m_shop_state == SHOP_STATES.PURCHASE_WAIT) {
				if (GUI.Button(new Rect(start_x + i * spacing_x, start_y, size_x, size_y), new GUIContent(string.Empty), generic_label)) {
					//Do Nothing
				}
			}				
			else {
				if (GUI.Button(new Rect(start_x + i * spacing_x, start_y, size_x, size_y), new GUIContent(string.Empty), generic_label)) {
					AudioSource apple_button_sound = m_assets.m_apple_button_sound;
					apple_button_sound.Play();
					
					// When billing is unavailable, a press only plays the sound.
					if (billing_supported) {
						IABAndroid.purchaseProduct(Player.golden_apple_product_id(i));
						m_shop_state = SHOP_STATES.PURCHASE_WAIT;
						m_status_string = "Connecting to \nAndroid purchase server...";
					}
					
				}
			}
			
			generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg);
			// The amount label sits just under the 72-unit button, offset by 74.
			GUI.Label(new Rect(start_x + i * spacing_x, start_y + size_label_offset, size_x, size_label_height), new GUIContent("+ " + amount), generic_label);
		}
		
		// The horseshoe row goes one row spacing below the apples.
		start_y += spacing_y;
		
		for (i = 0; i < Player.num_golden_horseshoe_product_ids(); ++i) {
			generic_label = UIHelperFunctions.setup_mutable_button_style(m_assets.m_golden_horseshoe_button);
			
			int amount = Player.golden_horseshoe_amount(i);
			if (m_shop_state == SHOP_STATES.PURCHASE_WAIT) {
				if (GUI.Button(new Rect(start_x + i * spacing_x, start_y, size_x, size_y), new GUIContent(string.Empty), generic_label)) {
					//Do Nothing
				}
			}
			else {
				if (GUI.Button(new Rect(start_x + i * spacing_x, start_y, size_x, size_y), new GUIContent(string.Empty), generic_label)) {
					AudioSource horseshoe_button_sound = m_assets.m_horseshoe_button_sound;
					horseshoe_button_sound.Play();
					
					if (billing_supported) {
						IABAndroid.purchaseProduct(Player.golden_horseshoe_product_id(i));
						m_shop_state = SHOP_STATES.PURCHASE_WAIT;
						m_status_string = "Connecting to \nAndroid purchase server...";
					}
				}
			}
			
			generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg);
			GUI.Label(new Rect(start_x + i * spacing_x, start_y + size_label_offset, size_x, size_label_height), new GUIContent("+ " + amount), generic_label);
		}
		
		// The message area starts below the second row and keeps the same side margin on both
		// sides. It reaches down to just above the done button, leaving a 2-unit gap.
		Rect label_rect = new Rect(start_x, start_y + spacing_y, BaseHelperFunctions.resolution_x() - 2*start_x, BaseHelperFunctions.resolution_y() - start_y - spacing_y - UIHelperFunctions.done_button_height() - BaseHelperFunctions.compute_size_y(2));
		
		switch(m_shop_state) {
			case SHOP_STATES.NORMAL: 
				on_normal_shop_ui(label_rect, main_logic, tutorial_mgr);
				break;
			case SHOP_STATES.PURCHASE_WAIT:
				on_purchase_shop_wait(label_rect, main_logic);
				break;
			case SHOP_STATES.PURCHASE_SUCCESS:
				on_purchase_shop_success(label_rect, the_player, main_logic);
				break;
			case SHOP_STATES.PURCHASE_FAIL:
				on_purchase_shop_fail(label_rect, main_logic);
				break;		
		}
	}
	
	virtual public void on_normal_shop_ui(Rect label_rect, MainLogic main_logic, TutorialMgr tutorial_mgr) {
		TUTORIAL_SHOP_UI tutorial_shop_ui = tutorial_mgr.handle_shop_ui();
		
		GUIStyle generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg, Color.black);
		GUI.Label(label_rect, m_status_string, generic_label);
		
		// The Android back key leaves the shop only in the normal state.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
			
		// The tutorial can hide the done button in the normal state; the other states always show
		// it.
		if (tutorial_shop_ui != TUTORIAL_SHOP_UI.DONT_SHOW_DONE_BUTTON &&
			UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
		}
	}
	
	virtual public void on_purchase_shop_wait(Rect label_rect, MainLogic main_logic) {
		GUIStyle generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg, Color.black);
		GUI.Label(label_rect, m_status_string, generic_label);
	
		if (UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
			// Leaving during a wait resets the state, so the buttons accept presses again on the
			// next visit.
			change_shop_state(SHOP_STATES.NORMAL, "Select an Item to purchase");
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
		}
	}
	
	virtual public void on_purchase_shop_success(Rect label_rect, Player the_player, MainLogic main_logic) {
		GUIStyle generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg, Color.black);
		// Built from the player's last in-app purchase record and not from m_status_string.
		GUI.Label(label_rect, "You gain " + the_player.last_in_app_purchase_amount() + " " + the_player.last_in_app_purchase_type() + "!", generic_label);

		if (UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
			change_shop_state(SHOP_STATES.NORMAL, "Select an Item to purchase");
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
		}
	}
	
	virtual public void on_purchase_shop_fail(Rect label_rect, MainLogic main_logic) {
		GUIStyle generic_label = UIHelperFunctions.setup_mutable_label_style(m_assets.m_description_label_bg, Color.black);
		GUI.Label(label_rect, m_status_string, generic_label);
		
		if (UIHelperFunctions.done_button(m_assets.m_done_button, m_assets.m_done_button_sound, false)) {
			change_shop_state(SHOP_STATES.NORMAL, "Select an Item to purchase");
			main_logic.change_current_menu((int)GAME_MENU.GARAGE_MENU);
		}
	}

	virtual public void Main() {
		
	}
}

/*
 * Holds the inspector-assigned textures and sounds for the racer selection screen.
 * RacerSelectionUI passes the name, energy, ability, price, coin, lock and background textures to
 * each RacerTemplateButton it builds, and draws the rest itself.
 */
using UnityEngine;

[System.Serializable]
public class RacerSelectionUIAssets : MonoBehaviour {
	public Texture 				m_racer_name_texture;
	public Texture 				m_energy_texture;
	public Texture 				m_energy_fill_texture;
	public Texture 				m_ability_texture;
	public Texture 				m_ability_fill_texture;
	public Texture 				m_price_texture;
	public Texture 				m_coin_texture;
	public Texture 				m_horse_buy_context_texture;
	public Texture 				m_horse_back_context_texture;
	public Texture 				m_helptext_texture;
	public Texture 				m_done_texture;
	public Texture 				m_background_texture;
	public Texture 				m_horse_selection_level_lock_bg;
	public Texture 				m_context_buttons_background;
	public Texture 				m_racer_background;
	public Texture 				m_selected_racer_background;
	public Texture 				m_racer_buttons_background;

	/// <summary>
	/// These are drawn only while a horse trade waits for Yes or No.
	/// </summary>
	public Texture 				m_warning_box;
	public Texture 				m_yes_button;
	public Texture 				m_no_button;
	
	public AudioSource 			m_done_button_sound;
	public AudioSource 			m_buy_sound;
	public AudioSource 			m_horse_selected_sound;
	
	public RacerSelectionUIAssets() {
		
	}
	
	virtual public void Main() {

	}
}

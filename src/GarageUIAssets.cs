using UnityEngine;

/// <summary>
/// Scene-assigned textures and sounds for the stable screen; GarageUI reads them after init sets
/// m_assets.
/// </summary>
[System.Serializable]
public class GarageUIAssets : MonoBehaviour 
{
	// Racer button
	public Texture m_racer_button_background_texture;	
	public Texture m_racer_button_selected_texture;
	
	// Racer button Inner Objects
	public Texture m_name_holder_texture;
	public Texture m_energy_bar_texture;
	public Texture m_ability_bar_texture;
	public Texture m_fill_energy_bar_texture;
	public Texture m_fill_ability_bar_texture;
	
	// Global buff bar
	public Texture m_coins_texture;
	
	// context buttons
	public Texture m_horse_feed_context_texture;
	public Texture m_horse_train_context_texture;
	public Texture m_horse_generic_context_texture;
	
	// Golden Buff bar
	public Texture m_apple_buff_texture;
	/// <summary>
	/// The name keeps this spelling; GarageUI refers to it by exactly this name, so renaming breaks
	/// those references.
	/// </summary>
	public Texture m_horshoe_buff_texture;
	
	// Need to put these here because haven't figured out UIUtilityAssets wierd init experience
	public Texture m_time_to_race_texture;
	public Texture m_ready_to_race_texture;
	
	public Texture m_background_texture;
	
	public Texture m_context_buttons_background;
	public Texture m_corrals_background;

    /// <summary>
    /// Played when a slot button is touched; each slot button gets this same source.
    /// </summary>
    public AudioSource m_horse_selected_sound;
	public AudioSource m_feed_sound;
	public AudioSource m_train_sound;
	public AudioSource m_trade_sound;
	
	public AudioSource m_apple_sound;
	public AudioSource m_horseshoe_sound;
}

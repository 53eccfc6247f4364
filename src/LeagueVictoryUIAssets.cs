/*
 * Holds inspector-assigned textures and the done-button sound that LeagueVictoryUI uses for the
 * box, the ribbons and the reward icons.
 */
using UnityEngine;
[System.Serializable]
public class LeagueVictoryUIAssets : MonoBehaviour {
 	public Texture m_ribbon;
	public Texture m_background_box;
	public Texture m_done_button;
	public Texture m_horseshoe_texture;
	public Texture m_energy_texture;
	public Texture m_coins_texture;
	public Texture m_background_texture;

	public AudioSource m_done_button_sound;
}

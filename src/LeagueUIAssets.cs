/*
 * Holds inspector-assigned textures and audio sources that LeagueUI reads to draw the standings
 * and to play the done and victory sounds.
 */
using UnityEngine;
[System.Serializable]
public class LeagueUIAssets : MonoBehaviour {
	public Texture m_background_box;
	public Texture m_league_name_texture;
	public Texture m_league_chart;
	public Texture m_player_icon;
	public Texture m_player_highlight;
	public Texture m_done_button;
	public Texture m_background_texture;

	public AudioSource m_done_button_sound;
	public AudioSource m_victory_sound;
}

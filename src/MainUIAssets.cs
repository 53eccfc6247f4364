using UnityEngine;
[System.Serializable]
public class MainUIAssets : MonoBehaviour {
	public Texture[] m_main_buttons = new Texture[(int)GAME_MENU.NUM_MENUS];
	public Texture m_background_texture;
	public Texture m_main_buttons_background;
	public Texture m_scrollbar_texture;
	public Texture m_scrollbar_bg_texture;

	/// <summary>
	/// The GARAGE_MENU entry is played by MainUI as the garage sound rather than as a button click.
	/// </summary>
	public AudioSource[] m_main_button_sounds = new AudioSource[(int)GAME_MENU.NUM_MENUS];
}

/*
 * Inspector-assigned textures and audio sources that FirstPlayUI reads when drawing its screen and
 * setting up its two racer template buttons.
 */
using UnityEngine;

[System.Serializable]
public class FirstPlayUIAssets : MonoBehaviour 
{
	
	//UI buttons
	public Texture m_welcome_texture;
	
	public Texture m_racer_name_texture;
	public Texture m_done_texture;
	
	public Texture m_helptext_background;
	
	public Texture m_background_texture;
	
	public Texture m_racer_background;
	public Texture m_selected_racer_background;
	
	public Texture m_wood_plank;
	public Texture m_ad_replacement_background;

    public AudioSource m_done_button_sound;

	public AudioSource m_racer_select_sound;
}

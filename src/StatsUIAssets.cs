/*
 * Holds the stats screen's resources, set in the inspector: background, ad strip, done button,
 * place and ribbon textures, and the done button's sound, all read by StatsUI.
 */
using System;
using UnityEngine;

[Serializable]
public class StatsUIAssets : MonoBehaviour
{
	public Texture m_stats_background;

	public Texture m_ad_replacement_background;

	public Texture m_done_button_texture;

	public Texture m_first_place_texture;

	public Texture m_second_place_texture;

	public Texture m_third_place_texture;

	public Texture m_blue_ribbon_texture;

	public Texture m_red_ribbon_texture;

	public Texture m_yellow_ribbon_texture;

	public AudioSource m_done_button_sound;

	public virtual void Main()
	{
	}
}

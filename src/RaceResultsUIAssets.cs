/*
 * Inspector-assigned textures and the sound that RaceResultsUI reads: reward icons, ribbons,
 * chart, box, highlight, background, and the done button with its click sound.
 */
using System;
using UnityEngine;

[Serializable]
public class RaceResultsUIAssets : MonoBehaviour
{
    // Main Rewards
    public Texture m_horseshoe_texture;
    public Texture m_energy_texture;
    public Texture m_coins_texture;

    // Ribbons
    public Texture m_blue_ribbon_texture;
    public Texture m_red_ribbon_texture;
    public Texture m_yellow_ribbon_texture;

    // Ranking Texture
    public Texture m_rank_texture;

    // Buttons
    public Texture m_race_done_button;

    public Texture m_race_results_chart;
    public Texture m_race_big_box;
    public Texture m_race_highlight;

    /// <summary>
    /// One texture per finishing place, indexed by race position minus one.
    /// </summary>
    public Texture[] m_place_textures;
    public Texture m_background_texture;

    // Sounds
    public AudioSource m_done_button_sound;
}

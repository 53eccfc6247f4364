/*
 * Inspector-assigned textures for each arrow direction that PopUpUI.change_arrow_direction can
 * select, plus the tap-to-continue button texture and the sound played when that button is
 * pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class PopUpUIAssets : MonoBehaviour
{
    // Arrows
    public Texture m_arrow_e_texture;
    public Texture m_arrow_n_texture;
    public Texture m_arrow_ne_texture;
    public Texture m_arrow_nw_texture;
    public Texture m_arrow_se_texture;
    public Texture m_arrow_s_texture;
    public Texture m_arrow_sw_texture;
    public Texture m_arrow_w_texture;

    // Button
    public Texture m_tap_to_continue_texture;

    // Sounds
    public AudioSource m_done_button_sound;

}

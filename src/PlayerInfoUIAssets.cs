/*
 * Component whose textures are assigned in the Unity inspector; PlayerInfoUI.init receives it and
 * reads these textures while drawing.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInfoUIAssets : MonoBehaviour
{
    // All Textures
    public Texture m_level_texture;
    public Texture m_bank_texture;
    public Texture m_xp_label_texture;
    public Texture m_fill_bar_texture;
    public Texture m_background_texture;
    public Texture m_ad_replacement_background;
}

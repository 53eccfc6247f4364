/*
 * Inspector-assigned textures for QuitUI: the backgrounds, the Yes and No buttons, and the message
 * plate.
 */
using System;
using UnityEngine;

[Serializable]
public class QuitUIAssets : MonoBehaviour
{
    // UI
    public Texture m_background_texture;
    public Texture m_background_box;

    // Buttons
    public Texture m_yes_button;
    public Texture m_no_button;

    // Textures
    public Texture m_name_holder_texture;
}

/*
 * Holds the shop screen's resources, set in the inspector: five button and background textures and
 * three audio sources, all public fields for other code to read.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Inspector-assigned textures and sounds for the shop screen.
/// </summary>
[Serializable]
public class ShopUIAssets : MonoBehaviour
{
	public Texture m_golden_apple_button;

	public Texture m_golden_horseshoe_button;

	public Texture m_done_button;

	public Texture m_background_texture;

	public Texture m_description_label_bg;

	public AudioSource m_done_button_sound;

	public AudioSource m_apple_button_sound;

	public AudioSource m_horseshoe_button_sound;

	public virtual void Main()
	{
	}
}

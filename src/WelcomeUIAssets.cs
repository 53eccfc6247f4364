using UnityEngine;
using System;

// Welcome UI Object
// This object houses
// the assets necessary
// for the welcome interface
// to display and work correctly.

[Serializable]
public class WelcomeUIAssets : MonoBehaviour {
    //texture references
    public Texture m_background_box;
    public Texture m_done_button;
    public Texture m_race_button;
    public Texture m_background_texture;

    public Texture m_horse_frenzy_texture;
    public Texture m_ready_to_race_texture;
    public Texture m_not_ready_to_race_texture;

    public AudioSource m_done_button_sound;
    public AudioSource m_race_button_sound;
}

/*
 * Inspector-assigned start button texture, its click sound, and the cheer sound for victories.
 */
using UnityEngine;

[System.Serializable]
public class RaceUIAssets : MonoBehaviour {
	public Texture 				m_race_button;
	
	public AudioSource 			m_race_button_sound;
	public AudioSource 			m_cheer_sound;
	
	public RaceUIAssets() {
		
	}	
	
	virtual public void Main() {

	}
}

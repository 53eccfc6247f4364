/*
 * Inspector-assigned holder for two horse textures, m_horse_cahoots and m_horse_pinkslip.
 */
using UnityEngine;

[System.Serializable]
public class TutorialMgrAssets : MonoBehaviour 
{
	// horses
	public Texture m_horse_cahoots;
	public Texture m_horse_pinkslip;
}

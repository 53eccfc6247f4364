/*
 * Inspector-set arrays of per-level XP thresholds, reward objects and race-win XP.
 */
using UnityEngine;

[System.Serializable]
public class LevelTemplate : MonoBehaviour {
	public float[] 		m_xp_to_next;
	public GameObject[] m_level_rewards;
	public float[] 		m_race_win_xp;
}

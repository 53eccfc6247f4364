/*
 * Holds three integer modifier amounts set in the inspector, with no behaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class RacerAttributeModifier : MonoBehaviour
{
	public int m_current_value_modifier;
	public int m_max_value_modifier;
	public int m_max_potential_value_modifier;
}

/*
 * A named numeric attribute with a current value, a ceiling and a potential ceiling; the name
 * lives in a BaseObject that init creates, so init must run before base_object is used.
 */
using UnityEngine;
using System;

[Serializable]
public class RacerAttribute : ScriptableObject
{
	private BaseObject m_base_object;
	private float m_current_value;
	private float m_max_value;
	private float m_max_potential_value;
	
	virtual public void init ( string name_string ,   int current_value ,   int max_value ,   int max_potential_value )  {
		m_base_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
		m_base_object.change_display_name(name_string);
		m_current_value = current_value;
		m_max_value = max_value;
		m_max_potential_value = max_potential_value;
	}
	
	virtual public BaseObject base_object () {
		return m_base_object;
	}
	
	virtual public float current_value () {
		return m_current_value;
	}
	
	/// <summary>
	/// Capped at m_max_value but with no lower bound, so negative values are kept.
	/// </summary>
	virtual public void change_current_value ( float new_value )  {
		m_current_value = new_value;
		if (m_current_value > m_max_value) {
			m_current_value = m_max_value;
		}
	}
	
	virtual public bool is_value_maxed ( float new_value )  {		
		return m_current_value >= m_max_value ? true : false;
	}
	
	virtual public float max_value () {
		return m_max_value;
	}
	
	/// <summary>
	/// The current value is not clamped again, so lowering the ceiling can leave current above it.
	/// </summary>
	virtual public void change_max_value ( float new_value )  {
		m_max_value = new_value;
	}
	
	virtual public float max_potential_value () {
		return m_max_potential_value;
	}
	
	virtual public void change_max_potential_value ( float new_value )  {
		m_max_potential_value = new_value;
	}
}

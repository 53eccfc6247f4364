/*
 * Inspector-edited data for one kind of racer, such as its name, energy cap, price, unlock level
 * and ability numbers, sortable by m_buy_cost through IComparable.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RacerTemplate : MonoBehaviour, System.IComparable {
	public	static string EMPTY_RACER_STRING = "EmptyRacer";
	
	static public string   	EMPTY_RACER_DESCRIPTION = "This racer is empty inside";
	[System.NonSerialized]
	static public string[] 	ATTRIBUTE_NAME = {	"Sprinter", "Trotter", "Power Walker",
		"Crazy", "Stamina", "Speed", "Charisma", "Friendlyness"
	};
	
	public string   m_template_name = EMPTY_RACER_STRING;
	public string   m_display_name = "Awesome Dozer";
	public float    m_max_energy = 20;
	public int 		m_buy_cost = 100;
	public string	m_description = EMPTY_RACER_DESCRIPTION;
	public Texture	m_texture;
	public float 	m_ability_starting_level = 2;
	public float	m_ability_max_level = 4;
	public int		m_unlock_level;
	
	public float	m_units_per_hole;
	public float	m_units_per_run;
	public float	m_units_per_trot;
	public float	m_units_per_walk;
	public float	m_units_chance_percent;
	public float 	m_extra_coin_percent;		// [0.0 - 1.0]
	public float 	m_extra_energy_percent;		// [0.0 - 1.0]
	public float 	m_extra_xp_percent;			// [0.0 - 1.0]
	
	/// <summary>
	/// Logs an error and returns null when no texture is assigned, so callers must handle a null
	/// result.
	/// </summary>
	public Texture texture(){ 
		if( !m_texture ){ 			
			Debug.LogError("Texture not found!!!!"); 
			return null; 
		}
		
		return m_texture;
	}	
	
	
    /// <summary>
    /// Sorts templates by purchase price, cheapest first, so 100 comes before 250; a null or
    /// non-template argument compares as equal.
    /// </summary>
    public int CompareTo(object other)
    {
        if (!(other is RacerTemplate))
            return 0;
        
        RacerTemplate that_racer_template = other as RacerTemplate;
        return m_buy_cost.CompareTo(that_racer_template.m_buy_cost);
    }

}

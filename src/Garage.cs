using System;

using UnityEngine;

[Serializable]
public class Garage : ScriptableObject
{
	#region private
	
	/// <summary>
	/// Player level each slot unlocks at; must stay the same length as m_racer_slots, which
	/// on_garage_update checks before using either.
	/// </summary>
	private int[] m_unlock_slot_level;
	
	private Racer[]	m_racer_slots;
	
	private static int NUM_RACER_SLOTS = 2;
	#endregion
	
	#region public
	
	/// <summary>
	/// Static, so the selection is shared by every Garage instance and is not part of the saved
	/// slot data.
	/// </summary>
	public static int m_selected_racer;
	
	public Garage()
	{
		m_unlock_slot_level = new int[NUM_RACER_SLOTS];
		m_racer_slots = new Racer[NUM_RACER_SLOTS];
	}
	
	public virtual void init(RacerTemplate default_template, RacerTemplate empty_template)
	{
		// init the racer slots
		for (int ri = 0; ri < num_racer_slots (); ri++)
		{
			// currently just have hardcoded sizes, could be extended later but see no reason
			m_racer_slots [ri] = ScriptableObject.CreateInstance ("Racer") as Racer;
			// Slot zero always starts from the default template and every other slot from the
			// empty one.
			if (ri == 0)
				m_racer_slots [ri].init (default_template);
				else
				m_racer_slots [ri].init (empty_template);
			
			// get the object and set defaults
			BaseObject racer_object = m_racer_slots [ri].base_object ();
			if (ri == 0)
			{
				// this will be the first player racer slot, so its default values will be different
				racer_object.change_is_new (false);
				racer_object.change_is_available (true);
			}
				else
			{
				// all other racer slots will be hardcoded in the editor
				racer_object.change_is_locked (false);
				racer_object.change_is_available (true);
			}
		}
		
		// unlocked purchase levels
		for (int ri = 0; ri < m_unlock_slot_level.Length; ri++)
		{
			// A level of zero means on_garage_update unlocks every slot for any player at level
			// zero or above.
			m_unlock_slot_level [ri] = 0;
		}
	}
	
	/// <summary>
	/// After calling init the state of the garage will be known but objects will not be initialized
	/// If the object data was generated from a template file and not inited from player prefs this must be called
	/// to do things like fix missing textures and dynamic loading of resources that cannot be serialized
	/// Caller AssetDataRepository
	/// </summary>
	public virtual void post_load_fixup(UnityScript.Lang.Array basic_templates, 
										 UnityScript.Lang.Array racer_templates,
										 UnityScript.Lang.Array default_templates)
	{
		// Each lookup falls through basic, then racer, then default templates, stopping at the
		// first that matches; only a miss in all three is logged.
		for (int i = 0; i < num_racer_slots(); i++)
		{
			Racer r = m_racer_slots[i];
			if (r != null)
			{
				bool found_texture = r.setup_texture_from_templates(basic_templates);
				if (!found_texture) found_texture = r.setup_texture_from_templates(racer_templates);
				if (!found_texture) found_texture = r.setup_texture_from_templates(default_templates);
				if (!found_texture) Debug.LogError("Unable to find texture for template: " + r.racer_template_name());
				
				bool found_description = r.setup_description_from_templates(basic_templates);
				if (!found_description) found_description = r.setup_description_from_templates(racer_templates);
				if (!found_description) found_description = r.setup_description_from_templates(default_templates);
				if (!found_description) Debug.LogError("Unable to find description for template: " + r.racer_template_name());
			}
		}
	}
	
	/// <summary>
	/// Only ever clears the locked flag; dropping below a slot's level does not relock it.
	/// </summary>
	public virtual void on_garage_update(Player the_player)
	{
		// sanity check
		if ( m_unlock_slot_level.Length != num_racer_slots() ||
			 m_racer_slots.Length != num_racer_slots() )
		{
			Debug.LogError("Garage arrays are out of sync.");
			return;
		}
		
		if (!the_player)
		{
			Debug.LogError("Invalid player passed into on_garage_update");
			return;
		} 
		
		// see if the player has new slots
		for (int ri = 0; ri < num_racer_slots(); ri++)
		{
			// new slot has been unlocked - mainly because racer player prefs default to locked
			if (the_player.current_level() >= m_unlock_slot_level[ri] && m_racer_slots[ri])
			{
				m_racer_slots[ri].base_object().change_is_locked(false);
			}
		}
	}
	
	public static int num_racer_slots()
	{
		return NUM_RACER_SLOTS;
	}
	
	public virtual Racer racer_slot(int index)
	{
		return m_racer_slots[index];
	}
	
	public virtual int selected_racer_index()
	{
		return m_selected_racer;
	}
	
	public virtual Racer selected_racer()
	{
		return m_racer_slots[m_selected_racer];
	}
	
	public virtual void change_selected_racer(int new_selected)
	{
		// specific so that this doesnt happen
		if (MathHelper.within (new_selected, 0, num_racer_slots()))
		{
			m_selected_racer = new_selected;
		}
	}
	
	public virtual void process_update_tick(float energy_to_add, float seconds_dt)
	{
		process_update_tick(energy_to_add, seconds_dt, false);
	}
	
	public virtual void process_update_tick(float energy_to_add, float seconds_dt, bool is_logon)
	{
		// cascade this down to racers and personality
		for (int ri = 0; ri < num_racer_slots(); ri++)
		{
			// Assumes init has filled every slot; an empty slot would throw here.
			Racer r = racer_slot(ri);
			
			r.process_update_tick(energy_to_add, seconds_dt, is_logon);
		}
	}
	
	public virtual void save_instance_data()
	{
		// currently these are fixed but could be expanded in the future... lets store
		// the number of racers in case we expand this in the future
		PlayerPrefs.SetInt("NUM_RACER_SLOTS", NUM_RACER_SLOTS);
		// The count is written first so load_instance_data knows how many slot indices to read
		// back.
		for (int i=0; i<NUM_RACER_SLOTS; i++)
		{
			racer_slot(i).save_instance_data(i);
		}
	}
	
	public virtual void load_instance_data()
	{			
		// The stored slot count overwrites the static for every Garage, and the arrays built in
		// the constructor keep their length, so a saved count above two makes racer_slot index
		// past the end.
		NUM_RACER_SLOTS = PlayerPrefs.GetInt("NUM_RACER_SLOTS", NUM_RACER_SLOTS);
		for (int i=0; i<NUM_RACER_SLOTS; i++)
		{
			racer_slot(i).load_instance_data(i);
		}
	}
	#endregion
}

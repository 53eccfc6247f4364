using UnityEngine;

/// <summary>
/// Shared state that buttons read for drawing; fields start false, zero or null until init is
/// called.
/// </summary>
[System.Serializable]
public class BaseObject : ScriptableObject {

	//if new - add a new button
	private bool m_is_new ;
	
	//if locked, then display locks everywhere
	private bool m_is_locked ;

	//set this parameter to be false if your item is not ready yet...
	private bool m_is_available ;

	//if the button is on cooldown , then it has special properties that can be set...
	private bool m_is_cooling_down ;
	
	//set the cooldown seconds. If greater than 0 and not zero, then we display it...
	private int m_cooldown_seconds ;

	//all buttons have a display name.
	private string m_display_name ;
	
	//help text 
	private string m_helptext ;
	
	public BaseObject(){}
	
    /// <summary>
    /// Cooldown state and seconds are not set here and keep their earlier values.
    /// </summary>
    public virtual void init( bool is_new, bool is_locked, bool is_available, string display_name, string helptext){
		m_is_new = is_new;	
		m_is_locked = is_locked;
		m_is_available = is_available;
		m_display_name = display_name;
		m_helptext = helptext ;
	}
	
	public virtual void init(){
		// Defaults to an available, unlocked, not new object with empty name and help text.
		init(false, false, true, string.Empty, string.Empty);
	}
	
	public virtual bool is_new(){
		return m_is_new;	
	}
	
	public virtual void change_is_new(bool set_new){
		m_is_new = set_new ;	
	}
	
	public virtual bool is_locked(){
		return m_is_locked;	
	}
	
	public virtual void change_is_locked(bool set_locked){
		m_is_locked = set_locked ;	
	}
	
	public virtual bool is_available(){
		return m_is_available;
	}
	public virtual void change_is_available(bool new_availability){
		m_is_available = new_availability;
	}
	
	public virtual bool is_cooling_down(){
		return m_is_cooling_down ;	
	}
	
	public virtual void change_is_cooling_down(bool new_cooling_down){
		m_is_cooling_down = new_cooling_down ;	
	}
	
	public virtual int cooldown_seconds(){
		return m_cooldown_seconds ;	
	}
	
	public virtual void change_cooldown_seconds(int new_cooldown_seconds){
		m_cooldown_seconds = new_cooldown_seconds ;	
	}
	
	public virtual string display_name(){
		return m_display_name ;	
	}
	
	public virtual void change_display_name(string new_name){
		m_display_name = new_name ;	
	}
	
	public virtual string helptext(){
		return m_helptext ;	
	}
	
	public virtual void change_helptext(string new_helptext){
		m_helptext = new_helptext ;	
	}
	
	public virtual void Main(){}
}

/*
 * Animates an integer from a start value to an end value over time. init pins everything to one
 * value, start_lerp arms a run, and update_amount_lerper must then be called every frame until
 * current_value settles on end_value.
 */
using UnityEngine;
[System.Serializable]
public class AmountLerper : ScriptableObject {

	private float m_current_time;
	private int m_current_value;
	private int m_start_value;
	private int m_end_value;
	/// <summary>
	/// This is a speed factor, not a duration: time advances by deltaTime times this value, so 1
	/// finishes in about one second and 2 in about half a second.
	/// </summary>
	private float m_lerp_time ;
	private bool m_start_lerp ;
	
	public AmountLerper(){
		m_lerp_time = 1 ;
	}
	
	public virtual void init(int start_value){
		m_start_lerp = false ;
		m_current_time = 0;
		m_current_value = start_value;
		m_start_value = start_value;
		m_end_value = start_value;
	}
	
	public virtual int current_value(){
		return m_current_value;
	}
	public virtual int end_value(){ 
		return m_end_value; 
	}
	
	public virtual void change_lerp_time(float new_lerp_time){
		if( new_lerp_time > 0.001){
			m_lerp_time = new_lerp_time ;
		}
	}
	
	public virtual void update_amount_lerper(){
		if( m_start_lerp ){
			//lerp to new amount now..
			if( m_current_time >= 1){
				//done..
				m_current_value = m_end_value ;
				m_start_lerp = false ;
			} else {
				// The int cast truncates, so 0 to 100 at time 0.257 gives 25. The sample is taken
				// before time advances, so the last interpolated value lags the clock by one call.
				m_current_value = (int)Mathf.Lerp(m_start_value, m_end_value, m_current_time);
				m_current_time += Time.deltaTime * m_lerp_time;
			}
		}
	}
	
	public virtual void start_lerp(int start_value, int end_value){
		m_start_value = start_value;
		m_end_value = end_value;
		m_current_time = 0 ;
		m_start_lerp = true ;
	}
	
	public virtual void Main(){}
}

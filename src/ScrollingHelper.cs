/*
 * Drives a touch scroll view with momentum. Each update_scrolling_helper call takes the first
 * touch's movement as the speed, moves the position, clamps it to the bounds and decays the speed.
 * The bounds come from change_minmax_positions or from the min and max setters, and each of these
 * clamps the position again. has_scrolled tells whether a touch has moved far enough to count as a
 * drag; is_scrolling tells whether momentum remains.
 */
using UnityEngine;

[System.Serializable]
public class ScrollingHelper : ScriptableObject {
	Vector2 m_flick_threshold = new Vector2(5,5);
	Vector2 m_scroll_position = Vector2.zero;
	Vector2 m_scroll_speed = Vector2.zero;
	/// <summary>
	/// Divisor for momentum decay: each update removes a tenth of the speed, so 20 becomes 18 and
	/// then 16.2.
	/// </summary>
	float m_scroll_deacceleration = 10.0f;
	
	Vector2 m_min_position = Vector2.zero;
	Vector2 m_max_position = Vector2.zero;

	Vector2 m_total_distanced_scrolled = Vector2.zero;
	/// <summary>
	/// Summed absolute movement on one axis during a touch must reach this many units before
	/// has_scrolled reports a drag.
	/// </summary>
	float 	m_has_scrolled_threshold = 2f;

	/// <returns>
	/// The threshold.
	/// </returns>
	public Vector2 flick_threshold(){ return m_flick_threshold; }
	public void change_flick_threshold(Vector2 new_threshold ){ m_flick_threshold = new_threshold; }
	
	public Vector2 scroll_position(){ return m_scroll_position; }
	public void change_scroll_position(Vector2 new_pos ){ m_scroll_position = new_pos; clamp_scroll_position(); }
	
	public void change_scroll_deacceleration(float new_deacceleration){ 
		m_scroll_deacceleration = new_deacceleration; 
	}
	
	
	public Vector2 min_position(){ return m_min_position; }
	public void change_min_position(Vector2 new_min_position){ m_min_position = new_min_position; clamp_scroll_position(); }
	public Vector2 max_position(){ return m_max_position; }
	public void change_max_position(Vector2 new_max_position){ m_max_position = new_max_position; clamp_scroll_position(); }
	
	public void change_minmax_positions(Rect new_view_rect, Rect new_virtual_rect){
		m_min_position = new Vector2(new_virtual_rect.x, new_virtual_rect.y);
		// The far bound is the virtual end minus the view size, so with a virtual height of 1000
		// and a view of 400 the view can move 600.
		m_max_position = new Vector2(	new_virtual_rect.x + new_virtual_rect.width - new_view_rect.width,
		                              	new_virtual_rect.y + new_virtual_rect.height - new_view_rect.height );
		// Content smaller than the view would put max below min; pinning max to min keeps the
		// Clamp range valid and holds the view at the start.
		if( m_max_position.x < m_min_position.x ){ m_max_position.x = m_min_position.x; }
		if( m_max_position.y < m_min_position.y ){ m_max_position.y = m_min_position.y; }
		clamp_scroll_position();
	}
	
	public void update_scrolling_helper(){
		if( InputTools.touch_count() > 0 ){
			Vector2 touch_delta = InputTools.touch_delta_position(0);
			m_total_distanced_scrolled += new Vector2( Mathf.Abs(touch_delta.x), Mathf.Abs(touch_delta.y) );
			if( InputTools.touch_phase(0) == TouchPhase.Moved ){
				// Only the Moved phase sets the speed; in other phases the previous speed keeps
				// decaying, and lifting the finger leaves it as momentum.
				m_scroll_speed = touch_delta;
			}
		}else{
			m_total_distanced_scrolled = Vector2.zero;
		}
		
		m_scroll_position += m_scroll_speed;
		clamp_scroll_position();
		if( m_scroll_deacceleration <= 0 )
			m_scroll_deacceleration = 1;
		m_scroll_speed -= m_scroll_speed / m_scroll_deacceleration;
		
		// At a bound the speed on that axis is zeroed, so momentum stops instead of pressing
		// against the edge.
		if( m_scroll_position.x <= m_min_position.x || m_scroll_position.x >= m_max_position.x){ 
			m_scroll_speed.x = 0; 
		}
		if( m_scroll_position.y <= m_min_position.y || m_scroll_position.y >= m_max_position.y){ 
			m_scroll_speed.y = 0; 
		}
	}
	
	public bool has_scrolled(){ return !(m_total_distanced_scrolled.x < m_has_scrolled_threshold && m_total_distanced_scrolled.y < m_has_scrolled_threshold); }
	
	/// <summary>
	/// True while the view still moves either way on either axis.
	/// </summary>
	public bool is_scrolling(){ return Mathf.Abs(m_scroll_speed.x) > 0.01f || Mathf.Abs(m_scroll_speed.y) > 0.01f ; }
	
	
	void clamp_scroll_position(){
		m_scroll_position.x = Mathf.Clamp( m_scroll_position.x, m_min_position.x, m_max_position.x );
		m_scroll_position.y = Mathf.Clamp( m_scroll_position.y, m_min_position.y, m_max_position.y );
	}
}

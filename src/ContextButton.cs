/*
 * Wraps a BaseButton that can slide between its start and end positions, for example to tuck a
 * button off to one side. init creates and sets up the inner button, and it must run before
 * update_context_button or the on_context_button_ui overloads, which use the button without a null
 * check. Each frame, handle_hiding moves the button's current x or y by a speed-scaled step toward
 * one bound or the other. The direction comes from m_slide_hide and m_position. While hiding,
 * clicks are drawn but reported as false.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ContextButton : ScriptableObject {
	
	//auto_move extras for if left or right...
	private bool m_horizontal ;
	private bool m_vertical ;
	
	//which side should it go to when side is activated.
	//0=hide left, 1=hide right, 2= hide top, 3= hide bottom
	private int m_position;
	//how fast do we slide into position..
	private int m_hiding_speed ;
	
	//this is the base button.
	private BaseButton m_base_button ;
	
	/// <summary>
	/// True slides toward the hidden bound and cancels clicks; false slides back toward the shown
	/// bound.
	/// </summary>
	private bool m_slide_hide ;
	
	public ContextButton(){
		m_horizontal = true ;
		m_position = (int)POSITION.LEFT ;
		m_hiding_speed = 200 ;	
	}
	
	public virtual void init(int start_x, int start_y, int end_x, int end_y, BaseObject base_object) {
        m_base_button = ScriptableObject.CreateInstance("BaseButton") as BaseButton;
		m_base_button.init(start_x, start_y, end_x, end_y, base_object);
	}
	
	//(LEFT=0, RIGHT=1, TOP=2, BOTTOM=3)
	public virtual void change_position( int new_position){
		// Expects one of the POSITION values; any other value leaves handle_hiding doing nothing.
		m_position = new_position ;
	}
	
	public virtual void change_slide_hide(bool hide){
		m_slide_hide = hide ;
	}
	
	public virtual void change_is_locked ( bool is_locked ){
		 if(m_base_button)
			m_base_button.change_is_locked(is_locked);
	}
	
	public virtual void change_is_new( bool is_new ){
		 if(m_base_button){
			 BaseObject current_object = base_object();
            if( current_object)
                current_object.change_is_new(is_new);
		}
	}
	
	public virtual void change_pulsate( bool pulsate ){
		 if( m_base_button)
			m_base_button.change_pulsate(pulsate);
	}
	
	public virtual BaseButton base_button (){
		  return m_base_button;
	}
	
	public virtual BaseObject base_object(){
		   
        return m_base_button ? m_base_button.base_object() : null;
	}
	
	public virtual void update_context_button(){
		handle_hiding();
		// Hiding moves current_x or current_y first, so the base update and the next draw use the
		// new position.
		m_base_button.update_base_button();
	}
	
	public virtual bool on_context_button_ui(){
		bool ret = m_base_button.on_base_button_ui();
		// The button is still drawn while sliding away; only its result is dropped.
		if( m_slide_hide )
			ret = false ;
		return ret;
	}
	
	public virtual bool on_context_button_ui(GUIContent gui_content, GUIStyle gui_style){
		bool ret = m_base_button.on_base_button_ui(gui_content, gui_style);
		if( m_slide_hide )
			ret = false ;
		return ret;
	}
	
	private void handle_hiding(){
		// At 60 fps, 0.0167 times 200 truncates to 3 pixels per frame. Above 200 fps the step
		// truncates to 0 and the button stops moving.
		int hide_counter = (int)(Time.smoothDeltaTime * m_hiding_speed);
		
		if( m_slide_hide ){
		
			//show on left side...(hide right)
			if( m_horizontal ){
				 // Hiding LEFT steps current_x down toward start_x and hiding RIGHT steps it up
				 // toward end_x. An overshooting step is snapped onto the bound on the next frame.
				 if (m_position == (int)POSITION.LEFT)
					if (m_base_button.current_x() > m_base_button.start_x())
						m_base_button.change_current_x(m_base_button.current_x() - hide_counter);
					 else
						m_base_button.change_current_x(m_base_button.start_x());
				 else if (m_position == (int)POSITION.RIGHT)
					if (m_base_button.current_x() < m_base_button.end_x())
						m_base_button.change_current_x(m_base_button.current_x() + hide_counter);
					 else
						m_base_button.change_current_x(m_base_button.end_x());
			} 
			
			// The vertical branches stop stepping once a bound is passed, without snapping onto
			// it.
			if( m_vertical ){
				 if (m_position == (int)POSITION.TOP)
				 {
					if (m_base_button.current_y() > m_base_button.start_y())
						m_base_button.change_current_y(m_base_button.current_y() - hide_counter);
					
				 }
				 else if (m_position == (int)POSITION.BOTTOM)
				 {
					if (m_base_button.current_y() < m_base_button.end_y())
						m_base_button.change_current_y(m_base_button.current_y() + hide_counter);
				 }
			}
		}else{
		
			
			//reverse - show on right side...
			if( m_horizontal ){
				// Showing reverses the horizontal direction: LEFT returns toward end_x and RIGHT
				// toward start_x.
				if (m_position == (int)POSITION.LEFT) 
				 {
					if (m_base_button.current_x() < m_base_button.end_x())
						m_base_button.change_current_x(m_base_button.current_x() + hide_counter);
					 else
						m_base_button.change_current_x(m_base_button.end_x());
				 }
				
				 else if (m_position == (int)POSITION.RIGHT)
				 {
					if (m_base_button.current_x() > m_base_button.start_x())
						m_base_button.change_current_x(m_base_button.current_x() - hide_counter);
					 else
						m_base_button.change_current_x(m_base_button.start_x());
				 }
			}
		
			if( m_vertical ){
				 if (m_position == (int)POSITION.BOTTOM)
				 {
					if (m_base_button.current_y() > m_base_button.start_y())
						m_base_button.change_current_y(m_base_button.current_y() - hide_counter);
				 }
				 else if (m_position == (int)POSITION.TOP)
				 {
					if (m_base_button.current_y() < m_base_button.end_y())
						m_base_button.change_current_y(m_base_button.current_y() + hide_counter);
				 }
			}
		}
	}
	
	public virtual void Main(){}
}

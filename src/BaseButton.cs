/*
 * Draws one immediate-mode GUI button or toggle for a BaseObject and animates it.
 * update_base_button is called each frame and recomputes two things: the pulse offset and drawn
 * size from the start/end bounds, and the flash color. The on_base_button_ui and on_base_toggle_ui
 * overloads are called from GUI drawing code and pass the current position, shifted by the pulse
 * offset, into create_gui. create_gui reads the object's availability, lock, new and cooldown
 * flags. From them it tints the control, overlays badges and labels, cancels presses, clears the
 * new flag and plays the optional audio source. Callers move the button through change_current_x
 * and change_current_y.
 */
using UnityEngine;

[System.Serializable]
public class BaseButton : ScriptableObject {
	
	//positioning variables
	private int m_start_x;
    private int m_end_x;
	private int m_current_x; 
	private int m_start_y; 
	private int m_end_y ;
	private int m_current_y ;
	private int m_size_x;
	private int m_size_y ;
    private bool m_horizontal; //false - its vertical.
    private bool m_vertical; //false - its horizontal.
	/// <summary>
	/// Phase of the pulse in radians. While pulsating, it grows by smoothDeltaTime times
	/// m_size_anim_speed on every update.
	/// </summary>
	private float m_size_anim_x ; 
    private float m_size_anim_y ;
    private float m_size_anim_speed;
	/// <summary>
	/// Amplitude in pixels: the size offset swings between minus and plus this value.
	/// </summary>
	private float m_size_anim_size;
	/// <summary>
	/// Current sine offset. Each dimension grows by twice this value while the draw origin moves
	/// back by it once, so the pulse stays centred on the button.
	/// </summary>
	private float m_current_size_anim_x;
	private float m_current_size_anim_y ;
	
	//handle flashing variables.
	private float m_new_button_flash_duration;
	private bool m_pulsate;
	private Color m_current_flash_button_color ;
    /// <summary>
    /// Half-period in seconds of the white-to-gray background flash.
    /// </summary>
    private float m_button_flash_duration;
    private bool m_flash;
	
	//item variables...
	private bool m_is_active ;
    private BaseObject m_base_object;
	
	//shared texture var
	private GUIStyle m_button_style;
	private Texture m_texture ;
    private Texture m_locked_texture;
	private Texture m_highlight_texture;
	
	//
	private bool m_always_allow_click ;
	
	//audio source
	private AudioSource m_audio_source ;
	
	//enabled override for grey background...
	private bool m_enabled ;
	
	public BaseButton(){
		
		m_size_anim_speed = 7.0f ;
        m_size_anim_size = 1.0f;
        m_new_button_flash_duration = .5f;
        m_current_flash_button_color = Color.white;
        m_button_flash_duration = .8f;
        m_is_active = true;
		m_enabled = true ;
		
	}
	
	public virtual int start_x(){
		return m_start_x ;
	}
	public virtual int end_x(){
		return m_end_x ;
	}
	public virtual int current_x(){
		return m_current_x;
	}
	public virtual void change_current_x(int new_current){
		m_current_x = new_current ;
	}
	public virtual int start_y(){
		return m_start_y;
	}
	public virtual int end_y(){
		return m_end_y ;
	}
	public virtual int current_y(){
		return m_current_y ;
	}
	public virtual void change_current_y(int new_current){
		m_current_y = new_current ;
	}
	public virtual int size_x(){
		return m_size_x;
	}
	public virtual int size_y(){
		return m_size_y;
	}
	public virtual float size_anim_speed(){
		return m_size_anim_speed ;
	}
	public virtual void change_size_anim_speed(float new_speed){
		m_size_anim_speed = new_speed ;
	}
	public virtual void change_pulsate(bool pulsate){
		m_pulsate = pulsate ;
	}
	public virtual bool is_pulsating(){
		return m_pulsate ;
	}
	public virtual void change_flash_duration(float new_duration){
		m_button_flash_duration = new_duration ;
	}
	public virtual void change_flash(bool flash){
		m_flash = flash ;
	}
	
	public virtual bool is_active(){
		return m_is_active ;
	}
	public virtual void change_is_active(bool new_is_active){
		m_is_active = new_is_active;
	}
	public virtual BaseObject base_object(){
		return m_base_object;
	}
	public virtual void change_base_object(BaseObject new_base_object){
		m_base_object = new_base_object ;
	}
	
	public virtual GUIStyle button_style(){
		return m_button_style;
	}
	public virtual void change_button_style(GUIStyle new_style){
		m_button_style = new_style ;
	}
	public virtual void change_texture(Texture new_texture){
		m_texture = new_texture;
	}
	public virtual void change_locked_texture(Texture new_texture){
		m_locked_texture = new_texture ;
	}
	public virtual void change_hightlight_texture(Texture new_texture){
		m_highlight_texture = new_texture;
	}
	
	public virtual void change_always_allow_click(bool new_value){
		m_always_allow_click = new_value ;
	}
	
	public virtual void change_audio_source(AudioSource new_audio_source){
		m_audio_source = new_audio_source ;
	}
	
	public virtual AudioSource audio_source(){
		return m_audio_source;
	}
	
	public virtual void change_is_locked(bool is_locked){
		BaseObject current_object = base_object();
        if (current_object)
            current_object.change_is_locked(is_locked);
	}
	
	public virtual void change_all_textures(Texture new_texture){
		m_texture = new_texture;
		m_locked_texture = new_texture ;
		m_highlight_texture = new_texture;
	}
	
	/// <summary>
	/// Only the bounds are stored here. m_size_x and m_size_y stay zero until handle_pulsating
	/// runs, so update_base_button must run at least once before the button is drawn.
	/// </summary>
	public virtual void init(int start_x, int start_y, int end_x, int end_y, BaseObject base_object){
		m_start_x = start_x;
		m_start_y = start_y;
		m_end_x = end_x;
		m_end_y = end_y;
		m_base_object = base_object;
        m_horizontal = true;
        m_vertical = false;

		//for now let our current x, y be exactly at the start.
		m_current_x = m_start_x;
		m_current_y = m_start_y;
	}
	
	/// <summary>
	/// Call once per frame before drawing. Both handlers read Unity's clock, so the animation
	/// follows real time rather than the frame count.
	/// </summary>
	public virtual void update_base_button (){
		handle_pulsating();
	    handle_flashing();
	}
	
	public virtual void change_enabled(bool on_off){
		m_enabled = on_off;
	}
	
	public virtual bool on_base_button_ui(){
		// Multiplying by -1 subtracts the offset: current_x 50 with offset 0.6 gives (int)49.4 =
		// 49, while the width grows by 1.2.
		int start_x = (int)(m_current_x + m_current_size_anim_x * -1.0f) ;
		int start_y = (int)(m_current_y + m_current_size_anim_y * -1.0f) ;
		return create_button(start_x, start_y, m_size_x, m_size_y, m_base_object, null, null);
	}
	
	public virtual bool on_base_button_ui(GUIContent gui_content, GUIStyle gui_style){
		int start_x = (int)(m_current_x + m_current_size_anim_x * -1.0f) ;
		int start_y = (int)(m_current_y + m_current_size_anim_y * -1.0f) ;
		return create_button(start_x, start_y, m_size_x, m_size_y, m_base_object, gui_content, gui_style);
	}
	
	public virtual bool on_base_toggle_ui(bool cur_val){
		int start_x = (int)(m_current_x - m_current_size_anim_x) ;
        int start_y = (int)(m_current_y - m_current_size_anim_y) ;
		
		return create_toggle(start_x, start_y, m_size_x, m_size_y, m_base_object, cur_val, null, null);
	}
	
	public virtual bool on_base_toggle_ui(bool cur_val, GUIContent gui_content, GUIStyle gui_style){
		int start_x = (int)(m_current_x - m_current_size_anim_x) ;
        int start_y = (int)(m_current_y - m_current_size_anim_y) ;
		
		return create_toggle(start_x, start_y, m_size_x, m_size_y, m_base_object, cur_val, gui_content, gui_style);
	}
	
	
	private void handle_pulsating(){
		//do all pulsating animations here.
         if(m_pulsate)
         {
                // smoothDeltaTime keeps the pulse rate steady when frame times jitter.
                m_size_anim_x += Time.smoothDeltaTime * m_size_anim_speed;
                m_size_anim_y += Time.smoothDeltaTime * m_size_anim_speed;
                m_current_size_anim_x = Mathf.Sin(m_size_anim_x) * m_size_anim_size;
                m_current_size_anim_y = Mathf.Sin(m_size_anim_y) * m_size_anim_size;
                // Example: bounds 10 to 110 with offset 0.5 give (int)(100 + 1.0) = 101 pixels
                // wide.
                m_size_x = (int)(m_end_x - m_start_x + m_current_size_anim_x * 2);
                m_size_y = (int)(m_end_y - m_start_y + m_current_size_anim_y * 2);
         } else{
                // Without pulsing, the size is the plain bounds difference and the offset returns
                // to zero, so the origin is exactly current_x and current_y.
                m_size_x = m_end_x - m_start_x ;
                m_size_y = m_end_y - m_start_y ;
                m_current_size_anim_x = 0 ; 
                m_current_size_anim_y = 0 ;
         }
	}
	
	//flash the button background...
    private void handle_flashing (){
        if (m_flash)
        {
            // PingPong runs 0 up to the duration and back; dividing maps that to 0..1. With 0.8
            // the tint goes from white to gray in 0.8 seconds and back again.
            float lerp_val = Mathf.PingPong(Time.time, m_button_flash_duration) / m_button_flash_duration;
            m_current_flash_button_color = Color.Lerp(Color.white, Color.gray, lerp_val);
        }
        else
            m_current_flash_button_color = Color.white;
    }
	
	//actually creates the button..
	private bool create_button(int start_x, int start_y, int size_x, int size_y, BaseObject _object, GUIContent gui_content, GUIStyle gui_style){
        // 30 and 20 are the width and height of the "new" badge drawn in the button's bottom-right
        // corner.
        return create_gui(start_x, start_y, size_x, size_y, 30, 20, _object, false, gui_content, gui_style,false);
	}
	
	private bool create_toggle(int start_x, int start_y, int size_x, int size_y, BaseObject _object, bool cur_val, GUIContent gui_content, GUIStyle gui_style){
        return create_gui(start_x, start_y, size_x, size_y, 30, 20, _object, cur_val, gui_content, gui_style,true);
	}
	
	private bool create_gui(int start_x, int start_y, int size_x, int size_y, int new_size_x, int new_size_y, BaseObject base_object, bool cur_val, GUIContent gui_content, GUIStyle gui_style, bool is_toggle){
		bool gui_pressed = false;
		// An unavailable object draws nothing and returns false, even for a toggle whose cur_val
		// is true. base_object must be non-null here.
		if( !base_object.is_available() ){
			return gui_pressed; ////object is not available..	
		}
		
		//allow us to set enabledness
		GUI.enabled = m_enabled ;
		
        // GUI.enabled was just set from m_enabled. The color saved here is put back after the
        // "new" badge, and GUI.enabled is set back to true at the end.
        Color temp_color = GUI.color;
        // The flash tint takes precedence over the gray used for locked objects.
        if (m_flash){
            //lerp between between the colors....
            GUI.color = m_current_flash_button_color;
        }	
        else{
            if (base_object.is_locked())
                GUI.color = Color.gray;
        }
		
        //check if object is unlocked
        Texture flash_texture = m_texture;
		// The locked texture is used only when one has been assigned; otherwise the normal texture
		// is shown under the gray tint.
		if( base_object.is_locked() && m_locked_texture )
			flash_texture = m_locked_texture ;
        // By default the content is the object's name plus the chosen texture. A non-null
        // gui_content replaces it entirely, including the locked texture choice.
        GUIContent lock_content = new GUIContent(base_object.display_name(), flash_texture);	
		
		//use the gui_content instead...(override) 
		if( gui_content != null )
			lock_content = gui_content ;
		
		//use the gui_style instead.
		GUIStyle use_style = m_button_style;
		if( gui_style != null )
			use_style = gui_style ;
		
		bool gui_pressed_changed = false ;
		
		//render button or toggle?
		if( use_style != null ){
			// With neither an override nor a stored style, the overloads without a style draw with
			// the current GUI skin.
			if( is_toggle ){
				gui_pressed = GUI.Toggle( new Rect(start_x, start_y, size_x, size_y), cur_val, lock_content, use_style);
				// A toggle counts as changed only when its value flips; a button counts as changed
				// only on the frame it is clicked.
				gui_pressed_changed = gui_pressed != cur_val ;
			} else{
				gui_pressed = GUI.Button( new Rect(start_x, start_y, size_x, size_y), lock_content, use_style);
				gui_pressed_changed = gui_pressed ;
			}
		} else{
			if( is_toggle ){
				gui_pressed = GUI.Toggle(new Rect(start_x, start_y, size_x, size_y), cur_val, lock_content);
				gui_pressed_changed = gui_pressed != cur_val ;
			} else{
				gui_pressed = GUI.Button(new Rect(start_x, start_y, size_x, size_y), lock_content);
				gui_pressed_changed = gui_pressed ;
			}
		}
		
		// This runs before the lock and cooldown checks, so a press on a locked or cooling-down
		// object still clears its new flag.
		if( gui_pressed_changed ){
			base_object.change_is_new(false);
		}
		
		 //place the "new" sprite (converted, so that it renders above the button). Also, animate the color by a simple pingpong loop
        int new_start_x = start_x + size_x - new_size_x;
        // The tint is set whether or not the badge is drawn; the saved color is restored right
        // after.
        float lerp_val = Mathf.PingPong(Time.time, m_new_button_flash_duration) / m_new_button_flash_duration;
        GUI.color = Color.Lerp(Color.green, Color.white, lerp_val); //for fading
        GUIStyle new_button_style = UIHelperFunctions.find_gui_style("new_button_style");
        // Locked objects hide the badge, because the lock overlay covers the button instead.
        if (base_object.is_new() && !base_object.is_locked())
        {
            int new_start_y = start_y + size_y - new_size_y;
            GUI.Label(new Rect(new_start_x, new_start_y, new_size_x, new_size_y), "new", new_button_style);
        }
	       

        //restore the original color
        GUI.color = temp_color;


        int lock_size_x = 20;
        int lock_size_y = 20;
        int lock_new_start_x = start_x + size_x - lock_size_x;
        GUIStyle lock_style = UIHelperFunctions.find_gui_style("locked_button_style");
        if (base_object.is_locked())
        {
			// The "locked" label spans the whole button rect.
			GUI.Label(new Rect(start_x, start_y, size_x, size_y), "locked", lock_style);
			//prevent gui from activating since we're locked; a toggle keeps its current value
			if( m_always_allow_click == false ){
				// Cancelling returns cur_val, so a button reads false and a toggle keeps its
				// previous value. Clearing gui_pressed_changed also keeps the sound below from
				// playing.
				gui_pressed = cur_val;
				gui_pressed_changed = false;
			}
        } 


        //cooldown_time_button
        int cooldown_size_x = 20;
        int cooldown_size_y = 20;   
		
        int cooldown_new_start_x = start_x + size_x - cooldown_size_x;
        GUIStyle cooldown_style = UIHelperFunctions.find_gui_style("clock_style");
        GUIStyle timer_style = UIHelperFunctions.find_gui_style("timer_style");
        if (base_object.is_cooling_down())
        {
            int cooldown_seconds = base_object.cooldown_seconds();
            string time_string = BaseHelperFunctions.seconds_to_string(cooldown_seconds);
            // The remaining time text covers the whole button, for example 75 seconds shows as
            // "01:15".
            GUI.Label(new Rect(start_x, start_y, size_x, size_y), new GUIContent(time_string), timer_style);

            // The clock icon's x comes from its own 20-pixel width, while its y reuses the badge
            // height passed in by the caller.
            int new_start_y = start_y + size_y - new_size_y;
            GUI.Label(new Rect(cooldown_new_start_x, new_start_y, cooldown_size_x, cooldown_size_y), "clock", cooldown_style);
			 //prevent gui from activating since we're on cooldown..
			if( m_always_allow_click == false ){
            	// Same cancellation as for locked objects; when both apply, the result is the
            	// same.
            	gui_pressed = cur_val;
            	gui_pressed_changed = false;
			}
        }
		
		//if its a button and its active, then play a start button sound...
        if (gui_pressed == true)
        {
            // The sound plays only when this frame's click turned the control on. Toggles switched
            // off and cancelled presses stay silent, and no sound plays without an audio source.
            if (gui_pressed_changed )
                if( m_audio_source )
                    m_audio_source.Play();
        }	

		//allow us to set enabledness
		GUI.enabled = true ;
		
		// This is the state after any cancellation; for a toggle it is the value to pass back as
		// cur_val on the next frame.
		return gui_pressed ;
	}
	
	public virtual void Main(){}
}

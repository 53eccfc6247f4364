/*
 * Draws a reusable pop-up: a styled text box, an optional arrow icon and an optional
 * tap-to-continue button that reports the frame it is pressed. Callers set the text, skin,
 * position, size, icon and button placement through the setters and then call on_pop_up_ui on each
 * GUI pass. init has to come first: it stores the assets and creates the done button and its
 * object, which both the update and draw methods use. The button's rectangle is rebuilt from the
 * current box geometry on every draw, so moving or resizing the box also moves the button.
 * update_pop_up_ui advances the done button's own state each frame, with pulsing switched on in
 * init.
 */
using System;
using UnityEngine;

[Serializable]
public class PopUpUI : ScriptableObject
{
    /// <summary>
    /// These defaults are computed from Screen size when the class is first used; e.g. on a
    /// 1280-wide screen DEFAULT_LOC_X is 1280 / 14 = 91 after truncation and DEFAULT_REG_SIZE_X is
    /// 998.
    /// </summary>
    public static int DEFAULT_LOC_X = Screen.width / 14;
    public static int DEFAULT_LOC_Y = Screen.height / 8;
    public static int DEFAULT_REG_SIZE_X = (int)(Screen.width * 0.78f);
    public static int DEFAULT_REG_SIZE_Y = (int)(Screen.height * 0.42f);
    public static int DEFAULT_XL_SIZE_X = (int)(Screen.width * 0.94f);
    public static int DEFAULT_XL_SIZE_Y = (int)(Screen.height * 0.52f);
    public static float DEFAULT_SMALL_SIZE_X = Screen.width * 0.55f;
    public static float DEFAULT_SMALL_SIZE_Y = Screen.height * 0.45f;
    /// <summary>
    /// The icon defaults sit a fixed 40 and 50 units inside the box's default corner.
    /// </summary>
    public static int DEFAULT_ICON_LOC_X = DEFAULT_LOC_X + 40;
    public static int DEFAULT_ICON_LOC_Y = DEFAULT_LOC_Y + 50;
    public static int DEFAULT_ICON_SIZE_X = 64;
    public static int DEFAULT_ICON_SIZE_Y = 64;

    private bool m_is_init = false;

    private bool m_hidden = true;
    private bool m_done = false;
    private bool m_icon_enabled = true;

    private string m_text = "";
    private string m_skin_str = "default_label";
    /// <summary>
    /// The box position is kept unscaled and passed through compute_size_x/y at draw time, while
    /// the size fields are used as stored.
    /// </summary>
    private int m_start_x = DEFAULT_LOC_X;
    private int m_start_y = DEFAULT_LOC_Y;

    private int m_size_x = DEFAULT_REG_SIZE_X;
    private int m_size_y = DEFAULT_REG_SIZE_Y;

    private int m_icon_start_x = DEFAULT_ICON_LOC_X;
    private int m_icon_start_y = DEFAULT_ICON_LOC_Y;

    private int m_icon_size_x = DEFAULT_ICON_SIZE_X;
    private int m_icon_size_y = DEFAULT_ICON_SIZE_Y;

    /// <summary>
    /// The button size is a fixed share of the screen, e.g. 0.3125 * 1280 = 400 pixels wide.
    /// </summary>
    private int m_tap_to_continue_button_size_x = (int)(Screen.width * 0.3125f);
    private int m_tap_to_continue_button_size_y = (int)(Screen.height * 0.15625f);
    private TapToContinuePosition m_tap_to_continue_position = TapToContinuePosition.BOTTOM_CENTER;

    private BaseButton m_done_button;
    private BaseObject m_done_object;

    private PopUpUIAssets m_assets;
    private Texture m_cur_arrow_texture;

    private float m_size_anim_x;
    private float m_size_anim_y;
    private float m_size_anim_speed = 5f;
    private float m_size_anim_size = 1f;
    private float m_current_size_anim_x;
    private float m_current_size_anim_y;

    /// <summary>
    /// Must run before update_pop_up_ui or on_pop_up_ui, since both use the button created here.
    /// </summary>
    public virtual void init(PopUpUIAssets pop_up_assets)
    {
        m_assets = pop_up_assets;
        m_is_init = true;

        m_done_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
        m_done_object.init();
        m_done_button = ScriptableObject.CreateInstance("BaseButton") as BaseButton;
        m_done_button.change_pulsate(true);
    }

    public virtual void update_pop_up_ui()
    {
        m_done_button.update_base_button();
    }

    public virtual void change_arrow_direction(int direction)
    {
        // The int is matched against ARROW_DIR values; any other value leaves the current arrow
        // texture unchanged.
        switch(direction)
        {
            case (int)ARROW_DIR.N_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_n_texture;
                break;
            case (int)ARROW_DIR.NE_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_ne_texture;
                break;
            case (int)ARROW_DIR.NW_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_nw_texture;
                break;
            case (int)ARROW_DIR.S_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_s_texture;
                break;
            case (int)ARROW_DIR.SE_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_se_texture;
                break;
            case (int)ARROW_DIR.SW_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_sw_texture;
                break;
            case (int)ARROW_DIR.E_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_e_texture;
                break;
            case (int)ARROW_DIR.W_ARROW:
                m_cur_arrow_texture = m_assets.m_arrow_w_texture;
                break;
        }
    }

    public virtual void change_tap_to_update_position(TapToContinuePosition tap_position)
    {
        m_tap_to_continue_position = tap_position;
    }

    /// <summary>
    /// Returns true only on the pass in which the tap-to-continue button is clicked; with
    /// tap_to_continue false it always returns false.
    /// </summary>
    public virtual bool on_pop_up_ui(bool tap_to_continue)
    {
        bool ret_value = false;
        GUIStyle text_style = UIHelperFunctions.find_gui_style(m_skin_str);

        // Only the position is scaled here; size_x and size_y are pixel values already.
        int compute_x = BaseHelperFunctions.compute_size_x(m_start_x);
        int compute_y = BaseHelperFunctions.compute_size_y(m_start_y);
        int size_x = m_size_x;
        int size_y = m_size_y;

        GUI.Label(new Rect(compute_x, compute_y, size_x, size_y),
                  new GUIContent(m_text), text_style);


        // ICON
        if (m_icon_enabled == true)
        {
            // The icon position goes through the same scaling as the box position, but the icon
            // size is not scaled.
            GUI.DrawTexture(new Rect(BaseHelperFunctions.compute_size_x(m_icon_start_x), BaseHelperFunctions.compute_size_y(m_icon_start_y),
                                     m_icon_size_x, m_icon_size_y), m_cur_arrow_texture);
        }

        if(tap_to_continue == true)
        {
            // Base comptue
            int final_button_size_x = m_tap_to_continue_button_size_x;
            int final_button_size_y = m_tap_to_continue_button_size_y;
            // Centred under the box.
            int button_start_x = compute_x + size_x / 2 - final_button_size_x / 2;
            // The button's top edge sits 20 units above the box's bottom, so it overlaps the box's
            // lower edge.
            int button_start_y = compute_y + size_y - BaseHelperFunctions.compute_size_y(20);

            // Delta Change
            if(m_tap_to_continue_position == TapToContinuePosition.TOP_CENTER)
            {
                // TOP_CENTER keeps the centered x and lifts the button so that its bottom edge is
                // 70 units below the box top.
                button_start_y = compute_y - final_button_size_y + BaseHelperFunctions.compute_size_y(70);
            }
            else if(m_tap_to_continue_position == TapToContinuePosition.RIGHT_SIDE)
            {
                // RIGHT_SIDE changes only x and keeps the bottom-default y; any other position
                // value keeps both defaults.
                button_start_x = compute_x - final_button_size_x + BaseHelperFunctions.compute_size_x(200);
            }
            // The arguments are the left, top, right and bottom edges, recomputed on every draw
            // from the current box.
            m_done_button.init(button_start_x, button_start_y,
                button_start_x + final_button_size_x, button_start_y + final_button_size_y, m_done_object);

            GUIStyle tap_to_continue_style = UIHelperFunctions.setup_mutable_button_style(m_assets.m_tap_to_continue_texture, TextAnchor.MiddleCenter, ImagePosition.TextOnly);

            // The content is empty, so the button's texture alone shows it.
            if(m_done_button.on_base_button_ui(new GUIContent(""), tap_to_continue_style))
            {
                // The sound plays on the click frame, before the caller sees the true result.
                m_assets.m_done_button_sound.Play();
                ret_value = true;
            }

        }

        return ret_value;
    }

    public virtual String text() { return m_text; }
    public virtual void change_text(String text) { m_text = text; m_done = false; }
    public virtual void change_skin(String new_skin_str) { m_skin_str = new_skin_str; }
    public virtual void change_position(int new_x, int new_y)
    {
        m_start_x = new_x;
        m_start_y = new_y;
    }
    public virtual void resize(int new_size_x, int new_size_y)
    {
        m_size_x = new_size_x;
        m_size_y = new_size_y;
    }

    public virtual void change_icon_enable(bool new_status) { m_icon_enabled = new_status; }

    /// <summary>
    /// Fractional sizes and positions are truncated to whole pixels.
    /// </summary>
    public virtual void change_icon_size(float size_x, float size_y) { m_icon_size_x = (int)size_x; m_icon_size_y = (int)size_y; }
    public virtual void change_icon_position(float new_x, float new_y) { m_icon_start_x = (int)new_x; m_icon_start_y = (int)new_y; }

    public virtual int icon_pos_x() { return m_icon_start_x; }
    public virtual int icon_pos_y() { return m_icon_start_y; }
    public virtual int pos_x() { return m_start_x; }
    public virtual int pos_y() { return m_start_y; }


    /// <summary>
    /// The style is looked up by name on each call, so it follows change_skin.
    /// </summary>
    public virtual GUIStyle skin_style() { return UIHelperFunctions.find_gui_style(m_skin_str); }
}

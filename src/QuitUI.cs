/*
 * Shows the quit confirmation screen: a full background, a message box below the ad area, and Yes
 * and No buttons near the bottom of a warning rectangle centered on the screen. Yes calls
 * Application.Quit, and No tells the game logic to take the quit screen down. Button positions are
 * computed once in the constructor from the resolution, and init must supply the assets before the
 * first draw.
 */
using System;
using UnityEngine;

[Serializable]
public class QuitUI : ScriptableObject
{
    private QuitUIAssets m_assets;

    // Buy Warning
    private int m_warning_box_size_x = BaseHelperFunctions.compute_size_x(300);
    private int m_warning_box_size_y = BaseHelperFunctions.compute_size_y(200);
    private int m_warning_box_x;
    private int m_warning_box_y;
    private int m_warning_yes_no_size_x = BaseHelperFunctions.compute_size_x(60);
    private int m_warning_yes_no_size_y = BaseHelperFunctions.compute_size_y(40);
    private int m_warning_box_offset = BaseHelperFunctions.compute_size_either(30);
    private int m_warning_yes_x;
    private int m_warning_no_x;
    private int m_warning_yes_no_y;

    public QuitUI()
    {
        m_warning_box_x = (BaseHelperFunctions.resolution_x() - m_warning_box_size_x) / 2;
        m_warning_box_y = (BaseHelperFunctions.resolution_y() - m_warning_box_size_y) / 2;
        // Yes and No flank the screen center with a gap of one offset, e.g. width 480, offset 30
        // and buttons 60 wide give Yes at 165 to 225 and No at 255.
        m_warning_yes_x = (BaseHelperFunctions.resolution_x() - m_warning_box_offset) / 2 - m_warning_yes_no_size_x;
        m_warning_no_x = (BaseHelperFunctions.resolution_x() + m_warning_box_offset) / 2;
        // The buttons' bottom edge sits one offset above the bottom of the warning rectangle.
        m_warning_yes_no_y = m_warning_box_y + m_warning_box_size_y - m_warning_yes_no_size_y - m_warning_box_offset;
    }

    public virtual void init(QuitUIAssets assets)
    {
        // Unity's bool conversion of an object is false for null and for destroyed objects.
        if(!assets) { Debug.LogError("assets passed into welcome is not valid"); return; }

        this.m_assets = assets;
    }

    public virtual void update_quit_ui()
    {

    }

    public virtual void on_quit_ui(Game game_logic)
    {
        UIHelperFunctions.draw_background(m_assets.m_background_texture);

        int margin = BaseHelperFunctions.compute_size_x(10);
        int box_y = (int)(BaseHelperFunctions.ad_size() + margin);
        int box_width = BaseHelperFunctions.resolution_x() - 2 * margin;
        int box_height = BaseHelperFunctions.resolution_y() - box_y - margin;
        String text = "Quit\nHorse Frenzy?";
        int label_x = BaseHelperFunctions.compute_size_x(160);
        int label_y = BaseHelperFunctions.compute_size_y(64);
        // Centers the label across the box width, since it is drawn between the begin and end
        // calls of the box group.
        int label_pos_x = box_width / 2 - label_x / 2;
        int label_pos_y = BaseHelperFunctions.compute_size_y(130);

        GUIStyle label_style = null;

        UIHelperFunctions.begin_big_box_group(margin, box_y, box_width, box_height, m_assets.m_background_box);
        label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_name_holder_texture, Color.black);
        GUI.Label(new Rect(label_pos_x, label_pos_y, label_x, label_y), new GUIContent(text), label_style);
        UIHelperFunctions.end_big_box_group();

        // The buttons are drawn after the group closes, so they use the screen coordinates
        // precomputed in the constructor.
        label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_yes_button, Color.black, TextAnchor.MiddleCenter);
        if(GUI.Button(new Rect(m_warning_yes_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y),
                      new GUIContent("Yes"), label_style))
        {
            // Application.Quit has no effect while running inside the Unity editor.
            Application.Quit();
            Debug.Log("YES");
        }
        label_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_no_button, Color.black, TextAnchor.MiddleCenter);
        if(GUI.Button(new Rect(m_warning_no_x, m_warning_yes_no_y, m_warning_yes_no_size_x, m_warning_yes_no_size_y),
                      new GUIContent("No"), label_style))
        {
            game_logic.change_quit_screen_up(false);
            Debug.Log("NO");
        }
    }
}

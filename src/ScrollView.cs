/*
 * Draws a custom vertical scrollbar beside a clipped view and offsets the content by scroll_pos.
 * init must supply both textures first, and every begin must be matched by one end to close its
 * two GUI groups.
 */
using UnityEngine;

[System.Serializable]
public class ScrollView : MonoBehaviour {
    /// <summary>
    /// Sizes are scaled once, from the screen size at class initialization.
    /// </summary>
    private static int m_scrollbar_size = BaseHelperFunctions.compute_size_either(16);
	private static int m_scrollbar_padding_x = BaseHelperFunctions.compute_size_x(1);
	private static int m_scrollbar_off_y = BaseHelperFunctions.compute_size_y(3);
    private static Texture m_scrollbar ;
    private static Texture m_scrollbar_bg ;


    public static void init(Texture scrollbar, Texture scrollbar_bg) {
        m_scrollbar = scrollbar;
        m_scrollbar_bg = scrollbar_bg;
    }

	//return the new local region...
    public static Rect begin(Rect view_rect, Vector2 scroll_pos, Rect virtual_rect)
    {
        int left_scroll = (int)((scroll_pos.x - virtual_rect.x) * view_rect.width / virtual_rect.width);
        int scroll_size = (int)((view_rect.width * view_rect.width) / virtual_rect.width);

        if (view_rect.height < virtual_rect.height)
        {
            float view_height = view_rect.height;

            int bar_size = m_scrollbar_size - 2 * m_scrollbar_padding_x;
            // Example: view height 200, offset 3, bar 14, virtual height 600 and scroll y 200 give
            // 200 * 180 / 400 = 90 pixels down the track.
            int top_scroll = (int)((scroll_pos.y - virtual_rect.y) * (view_height - (2 * m_scrollbar_off_y) - bar_size) / (virtual_rect.height - view_rect.height));

            // The track and thumb sit just right of view_rect, outside the clip group, and only
            // when the content is taller than the view.
            GUI.DrawTexture(new Rect(view_rect.x + view_rect.width, view_rect.y, m_scrollbar_size, view_height), m_scrollbar_bg);
            GUI.DrawTexture(new Rect(view_rect.x + view_rect.width + m_scrollbar_padding_x, view_rect.y + top_scroll + m_scrollbar_off_y, bar_size, bar_size), m_scrollbar);
        }
        GUI.BeginGroup(view_rect);
        // The inner group shifts the content by minus scroll_pos, so content drawn at scroll_pos
        // appears at the view's top-left when virtual_rect starts at the origin.
        GUI.BeginGroup(new Rect(virtual_rect.x - scroll_pos.x, virtual_rect.y - scroll_pos.y, virtual_rect.width, virtual_rect.height));
        return new Rect(scroll_pos.x, scroll_pos.y, view_rect.width, view_rect.height);
    }

    public static void end()
    {
        GUI.EndGroup();
        GUI.EndGroup();
    }

    public virtual void Main(){}
}

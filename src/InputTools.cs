/*
 * Lets callers read touch-style input through one interface, backed either by Input touches or by
 * mouse button 0 emulating a single touch. Call pre_update each frame before reading and
 * post_update after. While the mouse is held, pre_update tracks the position, delta and a
 * TouchPhase. The accessors switch to that emulated state once the first mouse release has been
 * seen.
 */
using UnityEngine;

[System.Serializable]
public class InputTools : MonoBehaviour {

    /// <summary>
    /// Set true on the first mouse release. From then on every accessor returns mouse-based values
    /// and ignores real touches.
    /// </summary>
    private static bool m_emulate_iphone ;
    private static bool m_start_drag ;
    private static int m_phase ;
    private static int m_touch_count ;
    private static Vector3 m_last_drag_position = Vector3.zero;
    private static Vector3 m_current_drag_position = Vector3.zero;
    private static Vector3 m_start_drag_position = Vector3.zero;
    private static Vector2 m_delta_position = Vector2.zero;

    public static void pre_update()
    {
        // m_start_drag blocks a second Began while the button is held, and pairs each press with
        // one release.
        if (Input.GetMouseButtonDown(0) && m_start_drag == false)
        {
            m_start_drag = true;
            m_start_drag_position = Input.mousePosition;
            m_last_drag_position = m_current_drag_position = m_start_drag_position;
            m_phase = (int)TouchPhase.Began;
            m_touch_count = 1;
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                m_last_drag_position = m_current_drag_position;
                m_current_drag_position = Input.mousePosition;
                m_delta_position = m_current_drag_position - m_last_drag_position;

                //determine if dragged or not....
                float difference = Vector3.Distance(m_last_drag_position, m_current_drag_position);
                // Any movement between frames counts as Moved; an unchanged position counts as
                // Stationary.
                if (difference > 0)
                {
                    m_phase = (int)TouchPhase.Moved;
                }
                else
                {
                    m_phase = (int)TouchPhase.Stationary;
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0) && m_start_drag == true)
                {
                    m_start_drag = false;
                    m_phase = (int)TouchPhase.Ended;
                    m_emulate_iphone = true;
                }
            }
        }
    }

    public static void post_update()
    {
        // On the release frame, touch_count still reports 1 with phase Ended; it drops to 0 only
        // here, after callers have read it.
        if (m_start_drag == false)
        {
            //reset some of these state parameters...
            m_touch_count = 0 ;
        }
    }

    public static int touch_count()
    {
        if (m_emulate_iphone)
            return m_touch_count;
        else
            return Input.touchCount;
    }
    public static Vector2 touch_delta_position(int index)
    {
        // In emulation the index is ignored, since there is only one pointer.
        if (m_emulate_iphone)
            return m_delta_position;
        else
            return Input.GetTouch(index).deltaPosition;
    }

    public static TouchPhase touch_phase(int index)
    {
        if (m_emulate_iphone)
            return (TouchPhase)m_phase;
        else
            return Input.GetTouch(index).phase;
    }

    public static Vector2 touch_position(int index)
    {
        if (m_emulate_iphone)
            return (Vector2)m_current_drag_position;
        else
            return Input.GetTouch(index).position;
    }

    public virtual void Main(){}
}

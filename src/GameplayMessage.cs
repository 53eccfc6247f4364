/*
 * Drives one pop-up message instance: init sets its lifetime and type, and each
 * update_gameplay_message call counts the lifetime down and, for bubble messages, moves the object
 * upward at a speed that drag lowers every tick. The owning manager polls is_alive to decide when
 * to destroy the object. Because init resets the current speed to the stored start speed, speed
 * changes only take effect when made after init.
 */
using UnityEngine;

//Derived from previous MonoBehavior - needed to attach to a prefab within mono
[System.Serializable]
public class GameplayMessage : MonoBehaviour {
    /// <summary>
    /// Stays NONE until init runs, and the switch in the update has no case for NONE, so an
    /// uninitialised message never moves.
    /// </summary>
    MessageType                 m_message_type = MessageType.MESSAGE_TYPE_NONE;

    float                       m_time_to_live = 1.0f;
    float                       m_current_time_to_live = 0.0f;
    
    float                       m_start_speed = 0.5f;
    float                       m_current_speed = 0.5f;
    float                       m_speed_drag = 0.5f;

	public void init(MessageType message_type, float time_to_live) {
        m_time_to_live = time_to_live;
        m_current_time_to_live = time_to_live;
        m_message_type = message_type;

        m_current_speed = m_start_speed;
    }

    public bool is_alive() {
        return m_current_time_to_live > 0;
    }

    /// <summary>
    /// The countdown is subtracted before the alive check, so on the tick that reaches zero or
    /// below the message does not move.
    /// </summary>
    public void update_gameplay_message(float delta_time) {
        m_current_time_to_live -= delta_time;

        if (!is_alive()) {
            return;
        }
        
        switch (m_message_type)
        {
            case MessageType.MESSAGE_TYPE_BUBBLE:
                // Speed falls linearly and both steps stop once it goes negative, so the bubble
                // halts rather than sinking; with start 0.5 and drag 0.5 it stops after about one
                // second.
                if (!(m_current_speed < 0)) {
                    m_current_speed -= (m_speed_drag * delta_time);
                }

                if (!(m_current_speed < 0)) {
                    // Moving along Vector3.up relative to the main camera's transform makes the
                    // bubble rise toward the top of the screen, whatever the object's own
                    // rotation.
                    transform.Translate(Vector3.up * m_current_speed * delta_time, Camera.main.transform);
                }

                break;
        }
    }

    // Getters & Setters

    public void change_time_to_live(float new_time) {
        // Only the stored lifetime changes here; the running countdown that is_alive reads is
        // untouched until the next init.
        m_time_to_live = new_time;
    }

    public float time_to_live() {
        return m_time_to_live;
    }

    public void change_start_speed(float new_start_speed) {
        m_start_speed = new_start_speed;
        m_current_speed = new_start_speed;
    }

    public float start_speed() {
        return m_start_speed;
    }

    public void change_speed_drag(float new_speed_drag) {
        m_speed_drag = new_speed_drag;
    }

    public float speed_drag() {
        return m_speed_drag;
    }

}

//this script's job is to send collision messages
//back to the race
using UnityEngine;

[System.Serializable]
public class GameplayBall : MonoBehaviour {
    public GameplayRace         m_gameplay_race_script;
    public GameplayMessageMgr   m_gameplay_message_mgr;
    public GameObject           m_side_text_object;

    /// <summary>
    /// The flag is set by the first left or right side target and stays true until reset_ball, so
    /// it also doubles the speed multiplier for a later hole.
    /// </summary>
    bool                        m_hit_side_bonus = false;

    /// <summary>
    /// Does nothing when the race script is unassigned. A side target shows its message and
    /// notifies the race only on the first side hit since the last reset, so touching left then
    /// right gives a single bonus.
    /// </summary>
    public void OnTriggerEnter(Collider other_collider) {
        if (!m_gameplay_race_script) {
            return;
        }

        if (other_collider.gameObject) {
            if (other_collider.gameObject.tag == "LeftSideTarget") {
                if (!m_hit_side_bonus) {
                    m_gameplay_message_mgr.create_message(m_side_text_object, transform.position, 2.0f);
                    m_gameplay_race_script.left_side_target_triggered();
                }

                m_hit_side_bonus = true;
            }

            if (other_collider.gameObject.tag == "RightSideTarget") {
                if (!m_hit_side_bonus) {
                    m_gameplay_message_mgr.create_message(m_side_text_object, transform.position, 2.0f);
                    m_gameplay_race_script.right_side_target_triggered();
                }

                m_hit_side_bonus = true;
            }
        }

        GameplayCollider the_collider;
        
        the_collider = other_collider.gameObject.GetComponent(typeof(GameplayCollider)) as GameplayCollider;

        // A hole carries a GameplayCollider: for example, a ball that touched a side target and
        // then drops into a hole reports a multiplier of 2.0, otherwise 1.0.
        if (the_collider) {
            float speed_multiplier = 1.0f;
            if (m_hit_side_bonus) {
                speed_multiplier = 2.0f;
            }
            
            m_gameplay_race_script.ball_went_in_hole(the_collider.collider_type(), the_collider.bonus_type(), the_collider, speed_multiplier);
        }
        else {
            // With no hole component, only an object named FailSafeCollider starts the ball's
            // return, using the race's RETURN_BALL_TIME.
            if (other_collider.gameObject.name == "FailSafeCollider") {
                m_gameplay_race_script.start_return_ball_to_player(GameplayRace.RETURN_BALL_TIME);
            }
        }
    }

    /// <summary>
    /// Without this call the flag stays true, so every later hole would get the doubled multiplier
    /// and side targets would give no further bonus.
    /// </summary>
    public void reset_ball() {
        m_hit_side_bonus = false;
    }
}

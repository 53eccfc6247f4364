// collider attaches to invisible "holes" in the track

using UnityEngine;

[System.Serializable]
public class GameplayCollider : MonoBehaviour {
    /// <summary>
    /// Picks the walk, trot or run message below and is what the race receives through
    /// collider_type().
    /// </summary>
    public MoveTypes  m_collider_type = MoveTypes.MOVE_NONE;
    /// <summary>
    /// Starts as BONUS_NONE and changes only through change_bonus_type, so no bonus message appears
    /// until that has been called.
    /// </summary>
    private BonusTypes m_bonus_type   = BonusTypes.BONUS_NONE;
    /// <summary>
    /// Set only by init; while it is unset the busy check is skipped and messages appear on every
    /// entry.
    /// </summary>
    private GameplayRace m_gameplay_race;

    public GameplayMessageMgr m_message_mgr;

    // these transforms are placed in specific places to give the messages
    // a reasonable position to be created when they pop off the holes, and they will rise from there
    public Transform   m_message_start_transform;
    public Transform   m_bonus_message_start_transform;

    // prefabs to be instantiated when the balls hits the corresponding colliders
    public GameObject  m_walk_message;
    public GameObject  m_trot_message;
    public GameObject  m_run_message;
    public GameObject  m_bonus_coin_message;
    public GameObject  m_bonus_xp_message;
    public GameObject  m_bonus_speed_message;
    public GameObject  m_bonus_energy_message;

    public void init(GameplayRace gameplay_race) {
        m_gameplay_race = gameplay_race;
    }

    /// <summary>
    /// Needs the message manager and both start transforms, otherwise it logs an error and shows
    /// nothing. It also shows nothing while the race reports the collider as busy.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if (!m_message_mgr) {
            Debug.LogError("Message Manager not setup properly");
            return;
        }

        if (!m_message_start_transform || !m_bonus_message_start_transform) {
            Debug.LogError("m_message_start_position not setup properly");
            return;
        }

        if (this.m_gameplay_race) {
            if (this.m_gameplay_race.collider_busy()) {
                return;
            }
        }

        GameplayBall gameplay_ball;

        gameplay_ball = other.GetComponent(typeof(GameplayBall)) as GameplayBall;
        GameObject the_message;
        the_message = null;

        // Only an entering object with a GameplayBall selects a move message. Any other collider,
        // or a move type other than run, trot or walk, leaves it null, and no move message is
        // created.
        if (gameplay_ball) {
            switch (m_collider_type)
            {
                case MoveTypes.MOVE_RUN:
                    the_message = m_run_message;
                    break;
                case MoveTypes.MOVE_TROT:
                    the_message = m_trot_message;
                    break;
                case MoveTypes.MOVE_WALK:
                    the_message = m_walk_message;
                    break;
                default:
                    break;
            }
        }

        // Move message values: 1.1 seconds of life, starting speed 0.3, drag 0.2. At expiry the
        // speed is 0.3 - 0.2 * 1.1 = 0.08, so it is still rising when removed.
        float message_time_to_live = 1.1f;
        float message_start_speed = 0.3f;
        float message_speed_drag = 0.2f;

        if (the_message) {
            GameplayMessage new_message;
            new_message = m_message_mgr.create_message(the_message, m_message_start_transform.position, message_time_to_live);
            if (new_message) {
                new_message.change_start_speed(message_start_speed);
                new_message.change_speed_drag(message_speed_drag);
            }
        }

        // The bonus branch depends only on the bonus type, not on which object entered.
        if (is_bonus()) {
            GameObject the_bonus_message;
            the_bonus_message = null;

            switch (m_bonus_type)
            {
                case BonusTypes.BONUS_COIN:
                    the_bonus_message = m_bonus_coin_message;
                    break;
                case BonusTypes.BONUS_XP:
                    the_bonus_message = m_bonus_xp_message;
                    break;
                case BonusTypes.BONUS_SPEED:
                    the_bonus_message = m_bonus_speed_message;
                    break;
                case BonusTypes.BONUS_ENERGY:
                    the_bonus_message = m_bonus_energy_message;
                    break;
                default:
                    break;
            }

            // Bonus messages live longer and start faster: at expiry the speed is 0.4 - 0.25 * 1.3
            // = 0.075. They start from their own transform, separate from the move message.
            message_time_to_live = 1.3f;
            message_start_speed = 0.4f;
            message_speed_drag = 0.25f;

            GameplayMessage new_message;
            new_message = m_message_mgr.create_message(the_bonus_message, m_bonus_message_start_transform.position, message_time_to_live);
            if (new_message) {
                new_message.change_start_speed(message_start_speed);
                new_message.change_speed_drag(message_speed_drag);
            }
        }
    }

    // Script functions
    // Getters & Setters

    public MoveTypes collider_type() {
        return m_collider_type;
    }

    public BonusTypes bonus_type() {
        return m_bonus_type;
    }

    /// <summary>
    /// True for any bonus type other than BONUS_NONE.
    /// </summary>
    public bool is_bonus() {
        return (m_bonus_type == BonusTypes.BONUS_NONE) ? false : true;
    }

    public void change_bonus_type(BonusTypes new_bonus_type) {
        m_bonus_type = new_bonus_type;
    }
}

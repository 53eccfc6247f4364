/*
 * Creates pop-up message objects from prefabs, keeps them in a list, advances each one and
 * destroys those whose lifetime has run out. create_message instantiates a prefab and initialises
 * it as a bubble with the given lifetime. update_gameplay_messages has to be called by the owner
 * with the elapsed time, or messages neither move nor expire. It then runs cleanup_messages to
 * drop the expired ones.
 */
using UnityEngine;

[System.Serializable]
public class GameplayMessageMgr : MonoBehaviour {
    private UnityScript.Lang.Array  m_messages;

    public GameplayMessageMgr() {
        // The list is built in the constructor, so it exists even though init does nothing.
        m_messages = new UnityScript.Lang.Array();
    }

    public void init() {
    }

    public GameplayMessage create_message(GameObject message_prefab, Vector3 position, float time_to_live) {
        GameObject the_message;
        the_message = Instantiate(message_prefab, position, message_prefab.transform.rotation) as GameObject;

        GameplayMessage new_message = null;

        if (the_message) {
            new_message = the_message.GetComponent(typeof(GameplayMessage)) as GameplayMessage;
            // The object is listed even when it has no GameplayMessage; the caller then gets null,
            // and cleanup never destroys such an object because it has no script to report expiry.
            if (new_message) new_message.init(MessageType.MESSAGE_TYPE_BUBBLE, time_to_live);
            m_messages.Add(the_message);
        }

        return new_message;
    }

    public void update_gameplay_messages(float delta_time) {
        int i;
        GameObject the_message;
        GameplayMessage message_script;

        for (i = 0; i < m_messages.length; ++i) {
            the_message = m_messages[i] as GameObject;

            if (the_message) {
                message_script = the_message.GetComponent(typeof(GameplayMessage)) as GameplayMessage;

                if (message_script) {
                    message_script.update_gameplay_message(delta_time);
                }
            }
        }

        cleanup_messages();
    }

    public void cleanup_messages() {
        int i;
        GameObject the_message = null;
        GameplayMessage message_script;

        // Walking backward means RemoveAt only shifts entries that were already checked; for
        // example, removing index 2 of 4 leaves index 3 already visited.
        for (i = m_messages.length - 1; i >= 0; --i) {
            the_message = m_messages[i] as GameObject;

            if (the_message) {
                message_script = (the_message.GetComponent(typeof(GameplayMessage)) as GameplayMessage);

                if (message_script && !message_script.is_alive()) {
                    Destroy(the_message);
                    m_messages.RemoveAt(i);
                }
            }
        }
    }
}

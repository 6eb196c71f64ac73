using UnityEngine;

/// <summary>
/// Base of the run's manager: one instance and the run's state, NONE → INITIALIZED → LOBBY → START_INGAME →
/// PLAYING → GAME_END. Each change is sent as the message OnStateChanged(STATE) to every active object of the
/// scene; that is how TomInGameManager, DynamicPlatform, TomFriendController and TomChaseModeManager hear of it.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public enum STATE
    {
        NONE,
        INITIALIZED,
        LOBBY,
        START_INGAME,
        PLAYING,
        GAME_END,
    }

    public static InGameManager Instance { get; protected set; }

    private STATE m_state = STATE.NONE;

    public STATE GetState()
    {
        return m_state;
    }

    public void SetState(STATE state)
    {
        m_state = state;
        foreach (GameObject go in FindObjectsOfType<GameObject>())
        {
            go.SendMessage("OnStateChanged", state, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void StartGame() { }
    public virtual void EndGame() { }
    public virtual void Pause(bool pause) { }
    public virtual void AddScore(float s) { }
}

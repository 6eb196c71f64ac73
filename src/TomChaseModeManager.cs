/*
 * Holds a two-state game mode that flips between normal and chasing on each DequeueNextChasingMode
 * call. It also resets a starting z value when an in-game start state arrives.
 */
using UnityEngine;

public class TomChaseModeManager : MonoBehaviour
{
    private enum GAME_MODE
    {
        NORMAL,
        CHASING
    }

    /// <summary>
    /// Set back to 0 whenever START_INGAME arrives in OnStateChanged.
    /// </summary>
    private float m_currentStartingPlatformNodeZ = 0f;

    /* 추격전 모드를 돌리는 곳. */
    private GAME_MODE m_currentGameMode = GAME_MODE.NORMAL;

    void Start()
    {

    }

    /// <summary>
    /// 추격전 모드 전환
    /// : 전환하여 현재 추격전 모드면, true
    /// </summary>
    public bool DequeueNextChasingMode()
    {
        // Each call flips the mode: from NORMAL the first call returns true and the second returns
        // false.
        switch(m_currentGameMode)
        {
            case GAME_MODE.NORMAL:
                {
                    m_currentGameMode = GAME_MODE.CHASING;
                }
                break;
            case GAME_MODE.CHASING:
                {
                    m_currentGameMode = GAME_MODE.NORMAL;
                }
                break;
        }

        return (m_currentGameMode == GAME_MODE.CHASING);
    }

    private void OnStateChanged(InGameManager.STATE state)
    {
        if (state == InGameManager.STATE.START_INGAME)
        {
            m_currentStartingPlatformNodeZ = 0f;
        }
    }

}

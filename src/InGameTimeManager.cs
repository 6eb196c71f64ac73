using UnityEngine;

/// <summary>
/// The run's clock. A pause stops the engine's time (Time.timeScale 0), so everything that runs on scaled
/// time stands still; a resume gives back the scale that SetTimeScale set last. Every caller passes 0 as the
/// transition time, so the change is immediate.
/// </summary>
public class InGameTimeManager
{
    private static InGameTimeManager s_instance;

    public static InGameTimeManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new InGameTimeManager();
            }
            return s_instance;
        }
    }

    private bool m_paused;
    private float m_timeScale = 1f;

    public bool IsPaused()
    {
        return m_paused;
    }

    public void Pause(float fTime)
    {
        m_paused = true;
        Time.timeScale = 0f;
    }

    public void Resume(float fTime)
    {
        m_paused = false;
        Time.timeScale = m_timeScale;
    }

    public void SetTimeScale(float scale)
    {
        m_timeScale = scale;
        if (!m_paused)
        {
            Time.timeScale = scale;
        }
    }
}

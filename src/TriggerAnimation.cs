/*
 * Picks one trigger animation by probing the Animator for a state built from the object's name and
 * a lead time. It plays that animation once the running player is estimated to arrive within that
 * time, at most once per enable, and despawns the object when it reaches the dump zone.
 */
using UnityEngine;

public class TriggerAnimation : MonoBehaviour
{
    private TomInGameManager ingameManager;

    private TomInGameObject m_InGameObj;

    private Animator m_animator;

    private float m_value = 0f;

    private string m_animName;

    /// <summary>
    /// Reset in OnEnable so a re-enabled object can trigger again.
    /// </summary>
    private bool isPlay = false;

    void Awake()
    {
        m_animator = GetComponentInChildren<Animator>();
        m_InGameObj = GetComponentInChildren<TomInGameObject>();

        SetInfo();
    }

    private void OnEnable()
    {
        isPlay = false;
    }

    private void SetInfo()
    {
        string animName = this.CheckAnimationName();

        // Tries lead times 1.0 to 4.5 in 0.5 steps, and the last state that exists wins; for
        // example i = 2.5 gives floor 2 and TriggerAt2_5_L.
        for (float i = 1f; i < 5f; i += 0.5f)
        {

            var newAnimName = string.Empty;

            int floor = Mathf.FloorToInt(i);
            if ((i - floor) > 0f)
            {
                newAnimName = string.Format("TriggerAt{0}_5_{1}", floor, animName);
            }
            else
            {
                newAnimName = string.Format("TriggerAt{0}_0_{1}", i, animName);
            }

            if (m_animator.HasState(0, Animator.StringToHash(newAnimName)))
            {
                m_value = i;
                m_animName = newAnimName;
            }
        }
    }

    private string CheckAnimationName()
    {
        // For example FL_03(Clone) yields FL, which maps to L; the Replace handles names with no
        // underscore.
        var checkAnimName = name.Split('_')[0].Replace("(Clone)", string.Empty);

        switch (checkAnimName)
        {
            case "FL":
                checkAnimName = "L";
                break;
            case "FR":
                checkAnimName = "R";
                break;
            case "FB":
                checkAnimName = "B";
                break;
            case "FB2":
                checkAnimName = "B2";
                break;
            case "DropB":
                checkAnimName = "D";
                break;
        }

        return checkAnimName;
    }

    private void Update()
    {
        if (ingameManager == null)
        {
            ingameManager = ((TomInGameManager)InGameManager.Instance);
        }

        var targetPos = m_InGameObj.GetPlatformPos();

        if (!isPlay && ingameManager && ingameManager.m_runner.running)
        {
            float time = DynamicPlatform.Instance.GetEstimatedArrivalTimeFromPlayer(targetPos);

            // Fires once the estimated arrival time falls below the chosen lead time.
            if (time < m_value)
            {
                isPlay = true;
                // Speed follows the runner; for example a speedRatio of 2 gives 1.4, kept between
                // 1 and 2.
                m_animator.speed = Mathf.Clamp((ingameManager.m_runner.speedRatio * 0.7f), 1f, 2f);
                m_animator.Play(m_animName, -1, 0f);
            }
        }

        if (DynamicPlatform.Instance.IsInDumpZone(targetPos))
        {
            m_InGameObj.Despawn();
        }
    }
}

/*
 * A computer-driven runner that follows the player. Its distanceGap is eased by a Transistor and
 * steered each fixed step by AutoPlay. AutoPlay reads the object names of the platform row 5 units
 * ahead and chooses a lane, a jump (Up) or a slide (Down). Shaked pulls the friend closer and
 * FixedUpdate then lets it drift back to maxDistance. RunAway widens the gap and deactivates the
 * object, which stops running through OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TomFriendController : TomRunnerController
{
    public Animator m_toyAnimator;

    bool isRunning;

    PlatformBuilder.PlatformObject m_focusedPlatformObject;
    /// <summary>
    /// The resting gap that FixedUpdate keeps restoring.
    /// </summary>
    readonly float maxDistance = 10f;
    /// <summary>
    /// Drives distanceGap; its Update result is copied into distanceGap each fixed step.
    /// </summary>
    Util.Transistor distanceGapUpdater = new Util.Transistor();

    new void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Clearing isRunning stops all FixedUpdate work until SetFriendAndStartRunning is called
    /// again.
    /// </summary>
    void OnDisable()
    {
        isRunning = false;
    }

    void OnStateChanged(InGameManager.STATE state)
    {
        switch (state)
        {
            case InGameManager.STATE.INITIALIZED:
            case InGameManager.STATE.LOBBY:
                {
                    m_toyAnimator.Play("ToyIdle");
                }
                break;
            case InGameManager.STATE.START_INGAME:
                {
                    m_toyAnimator.Play("ToyStartGame");
                }
                break;
            case InGameManager.STATE.GAME_END:
                {
                }
                break;
        }
    }

    public void SetFriendAndStartRunning(float startZ)
    {
        distanceGapUpdater.Move(maxDistance, 1f, Util.Transistor.Mode.LINEAR);
        // distanceGap is assigned directly as well, so the first step already uses maxDistance.
        distanceGap = maxDistance;
        Init();
        platformPos.z = startZ;
        StartRun();
        m_toyAnimator.Play("ToyFly");

        isRunning = true;
    }

    public void RunAway()
    {
        StartCoroutine(RunawayProcess());
    }

    /// <summary>
    /// Sends the gap towards 50, then deactivates the object after one second, which clears
    /// isRunning through OnDisable.
    /// </summary>
    IEnumerator RunawayProcess()
    {
        distanceGapUpdater.Move(50f, 1f, Util.Transistor.Mode.LINEAR);

        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (!isRunning)
            return;

        if (running)
        {
            float gap = gameManager.m_runner.GetPlatformPos().z - platformPos.z;
        }

        base.FixedUpdate();

        // Once no move is running and the gap is below maxDistance, it climbs in steps of 1: from
        // 9.5 it targets 10.5 and then stops.
        if (!distanceGapUpdater.IsTransitioning() && distanceGap < maxDistance)
        {
            distanceGapUpdater.Move(distanceGap + 1f, 1f, Util.Transistor.Mode.LINEAR);
        }

        distanceGap = distanceGapUpdater.Update();

        AutoPlay();
    }

    /// <summary>
    /// Acts once per new platform row: picks a target lane from the row's object names, then takes
    /// one side step towards it if no side move is running.
    /// </summary>
    void AutoPlay()
    {
        var isSideMoving = m_sideMoveData.IsTransitioning();
        // A point offset from the body along gravity by sphereRadius plus stepOffset, used as the
        // start of the side probes.
        var sphereBottom = transform.position + gravity * (sphereRadius + stepOffset);

        // Looks 5 units ahead of the friend's own z.
        PlatformBuilder.PlatformObject current = DynamicPlatform.Instance.GetPlatformObject(platformPos.z + 5f);

        if (m_focusedPlatformObject != current && current != null)
        {
            m_focusedPlatformObject = current;

            // The cast to int truncates toward zero, and the lane is read from m_objectsName at
            // lane + 1.
            int lane = (int)platformPos.x;
            for (int i = 0; i < m_focusedPlatformObject.m_objectsName.Length; i++)
            {
                if (m_focusedPlatformObject.m_objectsName[i] == "L")
                {
                    int j = i - 1;
                    // Each "L" entry within one lane of the current choice pulls the lane to it.
                    // Because lane changes inside the loop, later "L" entries are compared against
                    // the updated value. For example, lane 0 with "L" at index 2 becomes lane 1.
                    if (Mathf.Abs(j - lane) <= 1)
                    {
                        lane = i - 1;
                    }
                }
            }

            string objectName = m_focusedPlatformObject.m_objectsName[lane + 1];
            string prefix = objectName;

            if (!
                string.IsNullOrEmpty(prefix))
            {
                // Only the text before the first '_' picks the action; a null or empty name keeps
                // its value and falls to default.
                prefix = objectName.Split('_')[0];
            }

            switch (prefix)
            {
                case "B":
                case "B2":
                case "BS":
                case "SB":
                case "FN":
                case "DropB":
                    {
                        // Dodges only while standing on a non-slope foothold and not already
                        // side-moving. If the right is clear, it goes right when the left is
                        // blocked or Util.CheckProbability(50f) passes, otherwise left; if the
                        // right is blocked, it goes left.
                        if (m_footholdObject != null && m_footholdObject.m_type != TYPE.Slope && !isSideMoving)
                        {
                            var rightHit = CheckCollision(sphereBottom, sphereBottom + transform.right * 5f, 0f);
                            if (rightHit.collider == null)
                            {
                                RaycastHit hit = CheckCollision(sphereBottom, sphereBottom - transform.right * 5f, 0f);
                                if (hit.collider != null || Util.CheckProbability(50f))
                                {
                                    lane++;
                                }
                                else lane--;
                            }
                            else lane--;
                        }
                    }
                    break;
                // Goes right if 5 units to the right are clear, otherwise left, without the
                // foothold checks.
                case "P":
                    {
                        RaycastHit hit = CheckCollision(sphereBottom, sphereBottom + transform.right * 5f, 0f);

                        if (hit.collider == null)
                            lane++;
                        else lane--;
                    }
                    break;
                case "JO":
                case "FL":
                case "FR":
                case "FB":
                case "LB":
                    {
                        // 무조건 위로
                        Up();
                    }
                    break;
                case "SO":
                case "SO2":
                case "Slope":
                    {
                        // 무조건 밑으로
                        Down();
                    }
                    break;
                default:
                    break;
            }

            // lane above targetX means a step Right and below it means a step Left, so lane++
            // moves right.
            float targetX = m_sideMoveData.GetTargetX();

            if (!isSideMoving)
            {
                // Steps one lane at a time toward that lane, and only when no side move is already
                // running.
                if (targetX > lane)
                {
                    Left();
                }
                else if (targetX < lane)
                {
                    Right();
                }
            }
        }
    }

    public void Shaked()
    {
        // Cuts the gap by 7 with a floor of 0.2: 10 becomes 3 and 5 becomes 0.2. FixedUpdate then
        // climbs it back to maxDistance.
        distanceGapUpdater.Move(Mathf.Max(0.2f, distanceGap - 7f), 0.1f, Util.Transistor.Mode.X2);
        PlayAnimation("Shaked", 0.2f);
    }
}

/*
 * Moves the camera base to follow a runner each time UpdateCameraBase is called. The lateral
 * offset scales with the runner's platform x, and the height eases toward a target chosen by jump
 * state. It looks at a point ahead of the in-game center, and a tunnel view type is chosen when
 * the runner is in a tunnel or on a bridge. Init must run first to set the center and look offset
 * from the target.
 */
using UnityEngine;
using System;

public class TomInGameCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one returned.
    /// </summary>
    public static TomInGameCamera Instance;

    public Transform m_cameraBase;
    private float cameraY;
    private float cameraX;

    public TomRunnerController m_target;

    Vector3 cameraTargetOffset;
    Vector3 currentCameraTargetOffset;

    Vector3 ingameCenter;
    Quaternion ingameRot;

    float tunnelViewTimer;

    int viewType;

    void Awake()
    {
        Instance = this;
    }

    public void SetInGameCenter(Vector3 c, Quaternion rot)
    {
        ingameRot = rot;
        ingameCenter = c;
    }

    public Vector3 GetInGameCenter()
    {
        return ingameCenter;
    }

    public Quaternion GetInGameRotation()
    {
        return ingameRot;
    }

    public void UpdateCameraBase()
    {
        float deltaTime = Time.deltaTime;

        var pos = m_target.GetPlatformPos();

        //방향키 입력에 따른 카메라Platform X축 이동
        var x = pos.x;
        // The final lateral offset is x · 0.8 · 3.3: x = 1 puts the camera 2.64 units along the
        // runner's right.
        cameraX = x*0.8f;

        // The height holds in any case not matched below, such as a SPECIAL jump or going down
        // while the camera is not above the runner.
        float targetY = cameraY;
        float moveSpeed = 5f;

        TomRunnerController.JUMPTYPE jumpType = m_target.GetJumpType();

        // 점프중
        if (!m_target.isGoingDown)
        {
            if (m_target.isGrounded)
            {
                // 땅에서
                moveSpeed = 10f;
                targetY = pos.y;
            }
            else if (jumpType == TomRunnerController.JUMPTYPE.POGO)
            {
                // 스프링
                moveSpeed = 100f;
                targetY = pos.y - TomRunnerController.sphereRadius;
            }
            else if (m_target.m_movingType == TomRunnerController.MOVING_TYPE.WALK)
            {
                moveSpeed = 100f;
                targetY = pos.y - TomRunnerController.sphereRadius;
            }
            else if (jumpType == TomRunnerController.JUMPTYPE.SHOES)
            {
                // 점핑슈즈
                targetY = pos.y - TomRunnerController.sphereRadius;
            }
            else if (m_target.GetJumpType() != TomRunnerController.JUMPTYPE.SPECIAL)
            {
                // 옆블럭위로 이동중..
                moveSpeed = 100f;
                targetY = pos.y - TomRunnerController.sphereRadius;
            }
        }
        // 떨어지는중
        else if (cameraY > pos.y)
        {
            moveSpeed = 100f;
            targetY = pos.y;
        }

        // Step per call is deltaTime · moveSpeed · speedRatio: at 0.02 s, speed 5 and ratio 1, the
        // camera moves 0.1 units.
        cameraY = Mathf.MoveTowards(cameraY, targetY, deltaTime * moveSpeed * m_target.speedRatio);
        

        // cameraY keeps easing even when the base is not moved.
        if (m_cameraBase != null && m_target.running)
        {
            var root = m_target.transform;

            // The height is applied along the target's GetGravity() vector instead of world up.
            var cameraPos = ingameCenter + root.right * cameraX * 3.3f + cameraY * m_target.GetGravity();

            m_cameraBase.position = cameraPos;

            // With both offsets set to forward · 100 by Init, the look point is 100 units ahead of
            // ingameCenter along the runner's forward.
            currentCameraTargetOffset = Vector3.MoveTowards(currentCameraTargetOffset, cameraTargetOffset, 10f);

            var targetlookAt = ingameCenter + root.forward * currentCameraTargetOffset.z + root.up * currentCameraTargetOffset.y + root.right * currentCameraTargetOffset.x;

            m_cameraBase.rotation = Quaternion.LookRotation(targetlookAt - cameraPos, root.up);
        }

        // Reads the platform row 10 units ahead of the runner.
        PlatformBuilder.PlatformObject pf = DynamicPlatform.Instance.GetPlatformObject(pos.z+10f);
        PlatformNode node = m_target.GetPlatform();

        // 툭별한 연출 
        if (node != null)
        {
            bool isInTunnel = node.name == "tunnel_mini";
            bool normalJump = m_target.m_movingType == TomRunnerController.MOVING_TYPE.WALK || jumpType == TomRunnerController.JUMPTYPE.POGO;
            // True when any object name in that row contains "Bridge".
            bool crossingBridge = pf != null && pf.m_objectsName != null && Array.Find(pf.m_objectsName, delegate (string objectName) { return objectName != null && (objectName.Contains("Bridge")); }) != null;

            // Bridge view applies only on the ground and not during a walk move or pogo jump.
            bool updateTunnelView = !normalJump && m_target.isOnTheGround && crossingBridge;

            int last = viewType;

            // x above 0.5 gives the right view (3), below −0.5 the left view (1), and anything
            // else the center view (2). It applies only below the shoes jump height.
            if ((updateTunnelView || isInTunnel) && pos.y < TomInGameConfig.config.shoesJumpHeight)
            {
                if (x > 0.5f)
                {
                    viewType = 3;
                }
                else if (x < -0.5f)
                {
                    viewType = 1;
                }
                else
                {
                    viewType = 2;
                }

                // The view is held for 0.1 s after the condition ends, so brief gaps do not drop
                // back to view 0.
                tunnelViewTimer = 0.1f;
            }
            else
            {
                if (tunnelViewTimer > 0)
                {
                    tunnelViewTimer -= deltaTime;

                    if (tunnelViewTimer <= 0)
                    {
                        viewType = 0;
                    }
                }
                else
                {
                    viewType = 0;
                }
            }

            // View 1 maps to LeftTunnelView, 2 to TunnelView, 3 to RightTunnelView and 0 to
            // CameraRun.
            if (last != viewType)
            {
                string aniName;
                switch (viewType)
                {
                    case 1:
                        aniName = "LeftTunnelView";
                        break;
                    case 2:
                        aniName = "TunnelView";
                        break;
                    case 3:
                        aniName = "RightTunnelView";
                        break;
                    default:
                        aniName = "CameraRun";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Snaps the base to the target, resets the lateral offset and timer, and takes the target's
    /// pose as the in-game center.
    /// </summary>
    public void Init()
    {
        if (m_cameraBase != null)
        {
            m_cameraBase.position = m_target.transform.position;
            m_cameraBase.rotation = Quaternion.identity;
        }

        cameraX = 0;
        tunnelViewTimer = 0;

        cameraTargetOffset = currentCameraTargetOffset = Vector3.forward * 100f;

        SetInGameCenter(m_target.transform.position, m_target.transform.rotation);
    }
}

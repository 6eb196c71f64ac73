/*
 * Keeps a moving window of track platforms around the runner, spawning pieces ahead and despawning
 * those that leave the range, and maps lane coordinates onto the curved track. Platforms sit in
 * platformList from oldest to newest. Each one is linked to the previous one and built by
 * m_builder from where the latest one ends. Init flushes everything, resets the builder and then
 * calls UpdatePlayerPosition once so the opening stretch exists. Later calls keep the window
 * filled and store the player position used by the arrival-time and dump-zone queries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;

public class DynamicPlatform : MonoBehaviour
{
    public enum PatternType
    {
        None,
        Start,
        VeryEasy,
        Easy,
        Normal,
        Hard,
    }
    // 좌우 line 개수
    public static int lineCount = 3;
    /// <summary>
    /// Integer division: with lineCount 3 this is 3 / 2 = 1, so lanes run from -1 to 1. It is
    /// computed once at type initialization, so changing lineCount later does not move these
    /// bounds.
    /// </summary>
    public static float maxLineX = DynamicPlatform.lineCount / 2;
    public static float minLineX = -maxLineX;
    /// <summary>
    /// World distance between neighbouring lanes; Convert multiplies a lane x by it.
    /// </summary>
    public const float letralLineWidth = 3.3f;
    public static DynamicPlatform Instance;
    public PlatformBuilder m_builder;
    public PatternType m_PatternType = PatternType.None;
    public PatternType m_PrevPatternType = PatternType.None;
    float cameraFar = 130f;
    float cameraFogStart = 70f;

    public SpawnPool defaultPool
    {
        get { return PoolManager.Pools["Default"]; }
    }

    /// <summary>
    /// Fog ends exactly at the far clip plane, so distant geometry is fully fogged where it gets
    /// clipped.
    /// </summary>
    void Start()
    {
        ingameManager.m_mainCamera.farClipPlane = cameraFar;
        RenderSettings.fogEndDistance = cameraFar;
        RenderSettings.fogStartDistance = cameraFogStart;
    }

    void OnEnable()
    {
        Instance = this;
    }

    List<PlatformNode> platformList = new List<PlatformNode>();

    Vector3 m_playerPos;
    public void UpdatePlayerPosition(Vector3 pos)
    {
        // Window from 40 units behind the player to cameraFar ahead; at pos z = 0 it spans z -40
        // to 130.
        var region = new PlatformNode.Bounds();
        region.SetMinMax(pos - Vector3.forward * 40f,
                         pos + Vector3.forward * cameraFar);


        List<PlatformNode> dispose = new List<PlatformNode>(); ;

        // Starts as a zero-size box at the window centre and grows to cover every node that is
        // kept.
        PlatformNode.Bounds bound = new PlatformNode.Bounds(region.center, 0f);

        foreach (var node in platformList)
        {
            if (region.Intersects(node) == false)
                dispose.Add(node);
            else
                bound.Encapsulate(node);
        }

        // Removal runs after the first loop because DisposePlatform removes from platformList,
        // which cannot change while it is being enumerated.
        foreach (var node in dispose)
        {
            DisposePlatform(node);
        }

        {
            bool newNodeAttached = false;

            // Pinning the back edge to the window means only the forward side can fail Contains,
            // so new pieces are only ever added ahead.
            bound.min = region.min;

            // Each new piece starts at the latest piece's end; with an empty list TheLatest is
            // null and the first piece starts at the origin.
            while ((bound.Contains(region) == false))
            {
                var node = AttachNewPlatform(TheLatest());
                bound.Encapsulate(node);
                newNodeAttached = true;
            }

            if (newNodeAttached)
            {
                if (Util.CheckProbability(10f))
                {
                    Transform balloon = defaultPool.Spawn("Balloon");
                    PlatformNode node = TheLatest();
                    Vector3 balloonPos = node.GetMax();
                    // The int overloads of Random.Range exclude the upper bound, so the height is
                    // 10 to 19 and x is -5 to 4.
                    balloonPos.y = UnityEngine.Random.Range(10, 20);
                    balloonPos.x = UnityEngine.Random.Range(-5, 5);
                    balloon.parent = node.transform;
                    TomInGameObject.UpdateTransform(balloon, balloonPos, true);
                }
            }
            m_playerPos = pos;
        }
    }


    /// <summary>
    /// Picks difficulty from elapsed game time against configured thresholds; before
    /// easyPatternTime nothing changes, so the Start value set by Init stays.
    /// </summary>
    public void CheckPattern()
    {
        if (ingameManager.m_StartGameTime >= TomInGameConfig.config.easyPatternTime && ingameManager.m_StartGameTime < TomInGameConfig.config.normalPatternTime)
        {
            m_PatternType = PatternType.Easy;
        }
        else if (ingameManager.m_StartGameTime >= TomInGameConfig.config.normalPatternTime && ingameManager.m_StartGameTime < TomInGameConfig.config.hardPatternTime)
        {
            m_PatternType = PatternType.Normal;
        }
        else if (ingameManager.m_StartGameTime >= TomInGameConfig.config.hardPatternTime)
        {
            m_PatternType = PatternType.Hard;
        }
    }

    /// <summary>
    /// Scans oldest first and returns the first node containing pos, or null if none does.
    /// </summary>
    PlatformNode FindPlatform(Vector3 pos)
    {
        foreach (PlatformNode g in platformList)
        {
            if (g.Contains(pos))
                return g;
        }

        return null;
    }
    public void Add(PlatformNode n)
    {
        platformList.Add(n);
    }

    public Transform AddItem(tangent.tomrun.data.PatternItemData pItemData, Vector3 pPos, TomInGameObject.TYPE type, Transform p = null)
    {
        return m_builder.AddItem(pItemData, pPos, type, p, false);
    }

    public PlatformBuilder.PlatformObject GetPlatformObject(float z)
    {
        return m_builder.GetPlatformObject(z);
    }

    PlatformNode AttachNewPlatform(PlatformNode previous)
    {
        // Pieces are contiguous: each starts at the previous node's end, or at the origin when
        // there is none.
        PlatformNode node = m_builder.NewPlatform(previous == null ? Vector3.zero : previous.GetMax());
        node.transform.parent = transform;

        node.Link(previous);

        return node;
    }

    TomInGameManager ingameManager
    {
        get
        {
            return InGameManager.Instance as TomInGameManager;
        }
    }



    /// <summary>
    /// Distance along z divided by runner speed: a point 20 units ahead at speed 10 gives 2, and
    /// points behind the player give negative values.
    /// </summary>
    public float GetEstimatedArrivalTimeFromPlayer(Vector3 pos)
    {
        return (pos.z - m_playerPos.z)
            / ingameManager.m_runner.moveSpeed;
    }

    /// <summary>
    /// True only for points that lie off every platform and behind the last recorded player
    /// position.
    /// </summary>
    public bool IsInDumpZone(Vector3 pos)
    {
        return (FindPlatform(pos) == null) && (pos.z < m_playerPos.z);
    }

    void FlushPools()
    {
        foreach (var node in platformList)
        {
            node.Despawn();
        }

        platformList.Clear();
    }

    public PlatformNode TheLatest()
    {
        return platformList.Count > 0 ? platformList[platformList.Count - 1] : null;
    }

    public PlatformNode TheOldest()
    {
        return platformList.Count > 0 ? platformList[0] : null;
    }

    void DisposePlatform(PlatformNode g)
    {
        // The builder gets the node's end z before the node is removed from the list and
        // despawned.
        m_builder.Dispose(g.GetMax().z);
        platformList.Remove(g);
        g.Despawn();
    }

    public void Init(bool ingameStart)
    {
        m_PatternType = PatternType.Start;
        // 실행 중이던 코루틴을 전부 멈춥니다.
        StopAllCoroutines();

        // Flushing before m_builder.Init leaves no old node for the first new piece to link to.
        FlushPools();

        m_builder.Init(ingameStart);

        // Builds the opening stretch around the origin, from z -40 to 130.
        UpdatePlayerPosition(Vector3.zero);
    }

    /// <summary>
    /// INITIALIZED and LOBBY both reset with false; only START_INGAME passes true.
    /// </summary>
    void OnStateChanged(InGameManager.STATE state)
    {
        switch (state)
        {
            case InGameManager.STATE.INITIALIZED:
                Init(false);
                break;
            case InGameManager.STATE.LOBBY:
            case InGameManager.STATE.START_INGAME:
                Init(state == InGameManager.STATE.START_INGAME);
                break;
        }
    }

    public PlatformNode GetNode(Vector3 pos)
    {
        // Newest first: where two nodes meet, the later one holds the point, so PlacePattern goes on to it
        // instead of waiting at the end of the older one.
        for (int i = platformList.Count - 1; i >= 0; i--)
        {
            PlatformNode node = platformList[i];
            if (node.Contains(pos))
                return node;
        }

        return null;
    }

    /// <summary>
    /// A lane-space pos (x in lanes, y as height, z as distance along the track) becomes a world
    /// point on the containing node's curve.
    /// </summary>
    public PlatformNode Convert(Vector3 pos, out Vector3 convertedPos, out Vector3 forward, out Vector3 up, out Vector3 right, out Vector3 centerPos)
    {
        PlatformNode node = GetNode(pos);

        if (node != null)
        {
            node.GetTransformedPositionAndTangent(pos, out convertedPos, out forward, out up);
            forward = forward.normalized;
            centerPos = convertedPos;
            right = Vector3.Cross(up, forward);
            // With pos.x = 1 the point sits 3.3 units along right from the centre line, and with
            // -1 the same distance to the left.
            convertedPos += (pos.x * letralLineWidth) * right;
            convertedPos += up * pos.y;
            return node;
        }

        // Off the track, pos is offset by andromeda and given world axes; the null return tells
        // callers no node matched.
        convertedPos = TomInGameObject.andromeda + pos;
        forward = Vector3.forward;
        right = Vector3.right;
        up = Vector3.up;
        centerPos = convertedPos;

        return null;
    }

    /// <summary>
    /// Pushes the object, or every bus in its chain, with a random force, then despawns it in the
    /// same frame before the single yield.
    /// </summary>
    IEnumerator Blowup(Transform obj, Vector3 dir)
    {
        TomInGameObject g = obj.GetComponent<TomInGameObject>();

        if (g != null)
        {
            g.StartDestroying();

            // insideUnitCircle is a Vector2, so the force's z component is zero.
            Vector3 speed = UnityEngine.Random.insideUnitCircle;

            g.AddForce(speed);
        }
        else
        {
            Bus bus = Bus.CheckIfBus(obj);
            if (bus != null)
            {
                while (bus != null)
                {
                    bus.StartDestroying();
                    Vector3 speed = UnityEngine.Random.insideUnitCircle;

                    bus.AddForce(speed);
                    bus = bus.GetNext();
                }
            }
        }
        if (g != null)
        {
            g.Despawn();
        }
        else
        {
            Bus bus = Bus.CheckIfBus(obj);
            if (bus != null)
            {
                // Only the bus found from obj is despawned here, though every linked bus above was
                // set destroying.
                bus.Despawn();
            }
        }
        yield return 0;
        yield break;
    }

    /// <summary>
    /// Affects every collider in the sphere that resolves to a TomInGameObject whose GameObject is
    /// not on the Ground layer.
    /// </summary>
    public void Blowup(Vector3 pos, float radius, float force, float despawnTime = 0f)
    {
        bool hasJetDroid = false;
        Collider[] colliders = Physics.OverlapSphere(pos, radius);
        foreach (Collider c in colliders)
        {
            TomInGameObject go = TomInGameObject.GetTomInGameObject(c);
            if(go && go.gameObject.layer != LayerMask.NameToLayer("Ground"))
            {
                // 젯드로이드의 경우
                Bus bus = Bus.CheckIfBus(c.transform);
                if (bus != null)
                {
                    bus.StartDestroying();
                }

                hasJetDroid = true;
                go.AddForceAtPosition(force, pos, 0.001f);
                // Despawn is requested after despawnTime, which is 0 unless the caller passes one.
                go.Despawn(despawnTime);
                c.isTrigger = true; // 투사체가 다른 곳과 충돌하지 않도록 함.
            }
        }

    }
}

using UnityEngine;

/// <summary>
/// Anything placed on the track: platform pieces, items, obstacles, buses and the runners. Its place is kept in
/// platform coordinates (x = lane, -1 to 1; y = height above the track; z = distance along it) and turned into
/// a world position by DynamicPlatform.Convert. Pieces come from and go back to the "Default" pool. No physics
/// engine runs, so a pushed object moves itself: AddForce gives it a velocity that gravity then bends.
/// </summary>
public class TomInGameObject : MonoBehaviour
{
    public enum TYPE
    {
        None,
        Coin,
        BigCoin,
        DoubleScore,
        Jetpack,
        Magnet,
        Shoes,
        RandomBox,
        DailyItem,
        Spring,
        Slope,
        LongBench,
        LongBenchJumpCoin,
        // the bag in a tunnel's open gate that starts the gold pocket
        GoldPocket,
    }

    // where objects off the track are put: far away from everything
    public static Vector3 andromeda = new Vector3(0f, -10000f, 0f);
    private static readonly Vector3 s_gravity = new Vector3(0f, -9.8f, 0f);

    public TYPE m_type;
    public Vector3 platformPos;

    private Vector3 m_velocity;
    private bool m_moving;
    private bool m_destroying;
    private float m_despawnTime = -1f;

    /// <summary>
    /// The object that a collider belongs to: its own TomInGameObject or its nearest parent's.
    /// </summary>
    public static TomInGameObject GetTomInGameObject(Collider c)
    {
        return c == null ? null : c.GetComponentInParent<TomInGameObject>();
    }

    /// <summary>
    /// Puts t at the platform position pos, facing along the track; with yIsUp its up is the track's up, else
    /// the world's. A TomInGameObject on t keeps pos as its platform position.
    /// </summary>
    public static void UpdateTransform(Transform t, Vector3 pos, bool yIsUp)
    {
        Vector3 world, forward, up, right, center;
        DynamicPlatform.Instance.Convert(pos, out world, out forward, out up, out right, out center);
        t.position = world;
        t.rotation = Quaternion.LookRotation(forward, yIsUp ? up : Vector3.up);

        TomInGameObject obj = t.GetComponent<TomInGameObject>();
        if (obj != null)
        {
            obj.platformPos = pos;
        }
    }

    public bool IsDestroying
    {
        get { return m_destroying; }
    }

    public void Update()
    {
        if (m_despawnTime >= 0f && Time.time >= m_despawnTime)
        {
            Despawn();
            return;
        }

        if (m_moving)
        {
            m_velocity += s_gravity * Time.deltaTime;
            transform.position += m_velocity * Time.deltaTime;
        }
    }

    /// <summary>
    /// The pool reuses objects, so a spawned one starts still, whole and solid again.
    /// </summary>
    public void OnSpawned()
    {
        m_velocity = Vector3.zero;
        m_moving = false;
        m_destroying = false;
        m_despawnTime = -1f;
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
        {
            c.enabled = true;
        }
    }

    public Vector3 GetPlatformPos()
    {
        return platformPos;
    }

    public void AddForce(Vector3 force)
    {
        m_velocity += force;
        m_moving = true;
    }

    /// <summary>
    /// Pushes the object away from pos with the given strength, lifted by upwards.
    /// </summary>
    public void AddForceAtPosition(float force, Vector3 pos, float upwards)
    {
        Vector3 dir = transform.position - pos;
        dir.y += upwards;
        AddForce(dir.normalized * force);
    }

    /// <summary>
    /// The object is being blown or crushed away: it no longer stops a runner.
    /// </summary>
    public void StartDestroying()
    {
        m_destroying = true;
    }

    /// <summary>
    /// Back to the pool, with the pooled objects placed on this one (the builder parents items to their platform
    /// node), children first; its own parts are not pooled, so the pool passes over them.
    /// </summary>
    public void Despawn()
    {
        m_despawnTime = -1f;
        TomInGameObject[] placed = GetComponentsInChildren<TomInGameObject>(true);
        for (int i = placed.Length - 1; i >= 0; i--)
        {
            DynamicPlatform.Instance.defaultPool.Despawn(placed[i].transform);
        }
    }

    public void Despawn(float delay)
    {
        m_despawnTime = Time.time + delay;
    }
}

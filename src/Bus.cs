using UnityEngine;

/// <summary>
/// A bus, a parked car or a raft in a lane, placed by PlatformBuilder. Cars that follow closely in one lane are
/// linked into a train. A car with a driving speed (dir 1 or 2; 0 stands still) drives towards the runner
/// while a run is on.
/// </summary>
public class Bus : TomInGameObject
{
    public static float carLength = 10f;
    public static float carHeight = 3f;

    // track units per second of a car with dir 1
    private const float driveSpeed = 5f;

    private Vector3 m_targetPos;
    private float m_dir;
    private string m_busType;
    private Bus m_next;

    public static Bus CheckIfBus(Transform t)
    {
        return t == null ? null : t.GetComponentInParent<Bus>();
    }

    public void Init(Vector3 pos, float dir, string busType, bool hasBanner)
    {
        m_targetPos = pos;
        m_dir = dir;
        m_busType = busType;
        m_next = null;
        UpdateTransform(transform, pos, true);
    }

    /// <summary>
    /// This car follows prev in one train.
    /// </summary>
    public void Link(Bus prev)
    {
        prev.m_next = this;
    }

    public Bus GetNext()
    {
        return m_next;
    }

    public Vector3 GetTargetPosition()
    {
        return m_targetPos;
    }

    public string GetBusType()
    {
        return m_busType;
    }

    /// <summary>
    /// A row of coins along the roof, one every coin gap; with randomHeight the row floats a little higher.
    /// </summary>
    public void AddRoofCoins(bool randomHeight)
    {
        float y = carHeight + 1f + (randomHeight ? Random.Range(0f, 1f) : 0f);
        for (float offset = -carLength * 0.5f; offset <= carLength * 0.5f; offset += PlatformBuilder.coinGap)
        {
            Transform c = DynamicPlatform.Instance.defaultPool.Spawn("Coin");
            c.parent = transform;
            c.localPosition = new Vector3(0f, y, offset);
        }
    }

    new void Update()
    {
        base.Update();

        if (m_dir > 0f && !IsDestroying && InGameManager.Instance.GetState() == InGameManager.STATE.PLAYING)
        {
            platformPos.z -= m_dir * driveSpeed * Time.deltaTime;
            UpdateTransform(transform, platformPos, true);
        }
    }
}

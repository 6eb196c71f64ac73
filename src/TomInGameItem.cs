/*
 * Controls a spawned pickup item: it spins when it is a coin, flies toward a target once
 * magnetized, and shrinks away before despawning. Spawned items are kept in the static m_items
 * list, added by OnSpawned and removed by OnDespawned. Disappear starts the shrink, after which
 * Update calls Despawn. OnDespawned resets the scale, the magnet target and the timer so the
 * object can be reused in its fresh state.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomInGameItem : TomInGameObject
{
    static public List<TomInGameItem> m_items = new List<TomInGameItem>();
    private float animationOffset;
    private int groupID;

    private Transform effect;
    private Transform m_magnetizedTarget;
    private float m_magnetizedTime;
    private Vector3 m_magnetizedTargetOffset;
    /// <summary>
    /// 0 means the item is active; any other value is the remaining shrink progress, from 1 down to
    /// 0.
    /// </summary>
    private float disappearTimer = 0.0f;

    #region MonoBehavior Methods
    private bool isRotating
    {
        get
        {
            if (m_type == TYPE.Coin)
            {
                return true;
            }

            return false;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (disappearTimer != 0.0f)
        {
            // Drops 10 units per second, so the shrink from 1 to 0 takes about 0.1 s.
            disappearTimer -= Time.deltaTime * 10;
            if (disappearTimer < 0)
            {
                Despawn();
            }
            else
            {
                this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, disappearTimer);
            }
        }
        else
        {
            if (m_magnetizedTarget != null)
            {
                Vector3 target = m_magnetizedTarget.TransformPoint(m_magnetizedTargetOffset);

                // The lerp factor reaches 1 half a second after magnetizing, so by then the item
                // sits on the moving target point.
                transform.position = Vector3.Lerp(transform.position, target, (Time.time - m_magnetizedTime) / 0.5f);
            }

            if (isRotating)
            {
                float i = Time.time;

                // Keep only the fractional part of the time (0~1)
                i -= (int)i;

                transform.localRotation = Quaternion.Euler(0, Mathf.SmoothStep(0, 360, i) + animationOffset, 0);
            }
        }
    }
    #endregion

    #region general methods
    public bool IsActiveItem
    {
        get
        {
            return disappearTimer == 0.0f;
        }
    }

    private bool hasLightEffect
    {
        get
        {
            if (m_type == TYPE.Shoes
               || m_type == TYPE.Magnet
               || m_type == TYPE.RandomBox
               || m_type == TYPE.Jetpack
               )
            {
                return true;
            }

            return false;
        }
    }

    public void Init(float aniOffset)
    {
        animationOffset = aniOffset;
    }

    public void OnSpawned()
    {
        base.OnSpawned();

        m_items.Add(this);
    }

    public void OnDespawned()
    {
        transform.localScale = Vector3.one;
		m_items.Remove (this);
        m_magnetizedTarget = null;
        disappearTimer = 0;
        if (effect)
        {
            EffectManager.Instance.Despawn(effect.gameObject, 0.0f);
        }
        if (hasLightEffect)
        {
        }
    }

    //eat target with magnetize effect
    public void SetMagnetized(Transform target, Vector3 offset)
    {
        // Restarts the half-second approach only when the target changes, so calling this again
        // every frame with the same target does not reset it.
        if (m_magnetizedTarget != target)
        {
            m_magnetizedTime = Time.time;
            m_magnetizedTarget = target;
            m_magnetizedTargetOffset = offset;
        }
    }

    #endregion

    #region effect ordering
    public void Disappear()
    {
        disappearTimer = 1.0f;
    }
    #endregion
}

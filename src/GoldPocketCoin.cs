/*
 * Animates one pooled gold pocket coin: it spins every frame and flies along a path chosen by its
 * state, then ends in Despawn. For Tap it follows a cubic Bezier picked at random from the given
 * list. For End it arcs from its start toward the effect parent. Despawn plays an explosion under
 * the effect parent, returns the coin to the pool, credits coins and runs the callback.
 */
using tangent.tomrun.sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldPocketCoin : MonoBehaviour
{
    public Transform m_tran;
    List<GoldPocketController.Bezier> m_BezierPoints;
    Transform m_effectParent;
    System.Action m_callBack;
    GoldPocketController.State m_state;

    /// <summary>
    /// bezierPoints must hold at least one entry for Tap, since Pos indexes it. For None the coin
    /// only spins and starts no flight.
    /// </summary>
    public void Drop(GoldPocketController.State state, Transform effectParent, System.Action callback, List<GoldPocketController.Bezier> bezierPoints = null)
    {
        m_BezierPoints = bezierPoints;
        m_effectParent = effectParent;
        m_callBack = callback;
        m_tran.localPosition = Vector3.zero;
        StartCoroutine(Rot());
        m_state = state;
        switch (state)
        {
            case GoldPocketController.State.Tap:
                StartCoroutine(Pos());
                break;
            case GoldPocketController.State.End:
                StartCoroutine(EndPos());
                break;
        }
    }

    public void End(Transform effectParent, System.Action callback)
    {
        m_effectParent = effectParent;
        m_callBack = callback;
        m_tran.localPosition = Vector3.zero;
        StartCoroutine(Rot());
        StartCoroutine(EndPos());
    }


    IEnumerator Rot()
    {
        while (true)
        {
            m_tran.Rotate(Vector3.up * 10);
            yield return null;
        }
    }

    IEnumerator Pos()
    {
        // Random.Range with ints excludes the upper bound, so index always names an existing
        // entry; points[3] is treated as the curve's end.
        int index = Random.Range(0, m_BezierPoints.Count);

        float time = 0f;
        while (InGameManager.Instance.GetState() == InGameManager.STATE.PLAYING)
        {
            m_tran.position = Util.CalculateBezierCurve(time += Time.deltaTime, m_BezierPoints[index].points);
            // A squared distance of 0.1 means the coin despawns once it is within about 0.32 units
            // of the end point.
            if ((m_tran.localPosition - m_BezierPoints[index].points[3].localPosition).sqrMagnitude <= 0.1f)
                Despawn();
            yield return new WaitForEndOfFrame();
        }
        Despawn();
    }

    IEnumerator EndPos()
    {
        // The control point lies anywhere within 10 units of the origin, so each coin bends on its
        // own arc. startPos is zero because both callers reset the position first.
        Vector3 arc = Random.insideUnitSphere * 10;
        Vector3 startPos = m_tran.localPosition;

        float time = 0f;
        while (InGameManager.Instance.GetState() == InGameManager.STATE.PLAYING)
        {
            // The target is read each frame, so the arc follows the effect parent if it moves.
            m_tran.localPosition = Util.CalculateQuadraticBezierCurve(time += Time.deltaTime, startPos, arc, m_effectParent.localPosition);
            if ((m_tran.localPosition - m_effectParent.localPosition).sqrMagnitude <= 0.1f)
                Despawn();
            yield return new WaitForEndOfFrame();
        }
        Despawn();
    }

    IEnumerator DespawnTimer()
    {
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > 3f)
                Despawn();
            yield return null;
        }
    }

    void Despawn()
    {
        Transform explosion = EffectManager.Instance.effectPool.Spawn("FX_GoldPocket_Coin_Explosion");
        explosion.SetParent(m_effectParent);
        explosion.localPosition = Vector3.zero;
        EffectManager.Instance.Despawn(explosion.gameObject, 1.5f);
        DynamicPlatform.Instance.defaultPool.Despawn(m_tran);
        // End coins credit 5% of the configured pocket total, truncated: a total of 1000 gives 50
        // each. Other coins credit one coin through ObtainCoin.
        if (m_state == GoldPocketController.State.End)
            tangent.tomrun.ui.game.GameUIManager.Instance.ObtainGoldPocketCoin((int)(TomInGameConfig.config.goldPocketCoin * 0.05f));
        else
            tangent.tomrun.ui.game.GameUIManager.Instance.ObtainCoin();

        if (m_callBack != null)
            m_callBack();
    }
}

/*
 * Spawns gold pocket coins from a pool and starts each one's flight with the shared Bezier list
 * and effect parent. SetState drives the spawning: Tap drops a coin every dropTime seconds until
 * the state changes or play stops, and End bursts up to 20 coins and then pays the leftover total.
 * Each coin calls CoinSound when it despawns, and quick runs of coins raise the sound's pitch.
 */
using tangent.tomrun.sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldPocketController : MonoBehaviour
{
    public enum State { None, Tap, End }
    public Transform m_effectParent;

    State m_state;

    float coinPitchTimer;
    float coinPitch;

    [System.Serializable]
    public class Bezier
    {
        public Transform[] points;
    }
    public List<Bezier> controlPoints;

    /// <summary>
    /// TapCoin checks m_state on each pass, so setting any other state stops it before its next
    /// drop.
    /// </summary>
    public void SetState(State state)
    {
        m_state = state;
        switch (state)
        {
            case State.Tap:
                StartCoroutine(TapCoin());
                break;
            case State.End:
                StartCoroutine(EndCoin());
                break;
        }
    }

    public void CreateTapCoin()
    {
        CreateCoin().GetComponent<GoldPocketCoin>().Drop(State.Tap, m_effectParent, CoinSound, controlPoints);
    }

    float dropTime = 2f;
    IEnumerator TapCoin()
    {
        while (m_state == State.Tap && InGameManager.Instance.GetState() == InGameManager.STATE.PLAYING)
        {
            CreateCoin().GetComponent<GoldPocketCoin>().Drop(State.Tap, m_effectParent, CoinSound, controlPoints);
            yield return new WaitForSeconds(dropTime);
        }
    }

    int endCoinCount = 4;
    IEnumerator EndCoin()
    {
        for (int i = 0; i < 20; i++)
        {
            if (InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
                break;
            CreateCoin().GetComponent<GoldPocketCoin>().Drop(State.End, m_effectParent, CoinSound);
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        // Twenty coins pay reward each, so left holds the remainder lost to truncation: a total of
        // 1010 gives 50 per coin and leaves 10.
        int reward = (int)(TomInGameConfig.config.goldPocketCoin * 0.05f);
        int left = TomInGameConfig.config.goldPocketCoin - reward * 20;
        tangent.tomrun.ui.game.GameUIManager.Instance.ObtainGoldPocketCoin(left);
    }

    Transform CreateCoin()
    {
        Transform new_coin = DynamicPlatform.Instance.defaultPool.Spawn("GoldPocket_Coin");
        new_coin.SetParent(transform);
        new_coin.localPosition = Vector3.zero;
        new_coin.gameObject.SetActive(true);
        return new_coin;
    }

    void CoinSound()
    {
        // Coins within 0.3 seconds of the previous one raise the pitch by 0.01 each, up to 1.5, so
        // 50 quick coins reach the cap. A longer gap resets the pitch to 1.
        bool isSequence = Time.time - coinPitchTimer < 0.3f;
        coinPitchTimer = Time.time;
        if (isSequence)
            coinPitch = Mathf.Min(coinPitch + 0.01f, 1.5f);
        else
            coinPitch = 1f;
        SoundManager.Instance.PlayEffect(SoundManager.EFFECT.Coin, coinPitch);
    }

    Vector3 gizmosPosition;
}

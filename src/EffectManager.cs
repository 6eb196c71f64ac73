using UnityEngine;
using PathologicalGames;

/// <summary>
/// Holds the pool of visual effects; an effect spawned from it goes back after the given delay.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance { get; private set; }
    public SpawnPool effectPool;

    void Awake()
    {
        Instance = this;
    }

    public void Despawn(GameObject effect, float delay)
    {
        effectPool.Despawn(effect.transform, delay);
    }
}

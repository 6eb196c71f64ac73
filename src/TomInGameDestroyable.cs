/*
 * A breakable in-game object that caches its collider and animator in Awake. It restores them on
 * spawn and, on StartDestroy, plays a crush sound and a Destroy animation before requesting a
 * despawn.
 */
using UnityEngine;

public class TomInGameDestroyable : TomInGameObject
{
    Collider collider;
    Animator animator;
    float destroyTimer;

    // Use this for initialization
    void Awake()
    {
        collider = gameObject.GetComponent<Collider>();
        animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Re-enables the collider and returns to Idle so a reused instance starts whole.
    /// </summary>
    public void OnSpawned()
    {
        collider.enabled = true;
        animator.Play("Idle");
    }

    public void OnDespawned()
    {

    }

    /// <summary>
    /// The Destroy animation plays while Despawn is requested with a delay of 2.
    /// </summary>
    public void StartDestroy()
    {
        tangent.tomrun.sound.SoundManager.Instance.PlayEffect(tangent.tomrun.sound.SoundManager.EFFECT.BoxCrush);

        animator.Play("Destroy");
        Despawn(2f);
    }
}

/*
 * At play time, turns each direct child into a pooled prefab template in the "Default" pool.
 * Platform nodes are first posed and baked to static meshes, and each template is then
 * deactivated.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class PlatformPoolRegister : MonoBehaviour {

    void Awake()
    {
        if (Application.isPlaying)
        {
            foreach (Transform t in transform)
            {
                var p = t.GetComponent<PlatformNode>();
                if (p != null)
                {
                    // Setup poses the bones before Bake captures them into static meshes.
                    p.Setup();
                    p.Bake();
                }

                PoolManager.Pools["Default"].CreatePrefabPool(new PrefabPool(t));

                // Deactivated so the template itself is never part of the live scene.
                t.gameObject.SetActive(false);
            }
        }
    }
}

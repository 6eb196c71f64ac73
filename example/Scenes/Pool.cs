// Scene "Main": the children of PlatformPoolRegister, each of which becomes a prefab of the "Default"
// pool: the track segments (PlatformNode paths; the curve with its bones Bone001..Bone064; the tunnel
// entries with their gates), the pattern items, the buses and the raft, the balloon and the gold
// pocket's coin. Art is left out; a collider gives each thing its size.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Names of the track segments, each built as a straight node.
        /// </summary>
        static readonly string[] Segments =
        {
            "start", "forest_ground 1", "forest_ground 2", "forest_ground 3", "cave", "ground_curved",
            "ground_main_bisket 1", "ground_main_bisket 2", "ground_main_bisket 3", "ground_main_Cheese 1", "ground_main_Cheese 2",
            "ground_main_Cheese 3", "ground_main_pinkcake 1", "ground_main_pinkcake 2", "ground_main_pinkcake 3",
            "ground_main_RollCake 1", "ground_main_RollCake 2", "ground_main_RollCake 3", "pudding_ground 1", "pudding_ground 2",
            "pudding_ground 3", "ground_main_type_B", "ground_main_type_B2", "ground_main_type_C", "ground_main_type_C2",
            "tunnel_mini 1", "tunnel_mini",
        };

        /// <summary>
        /// Fills register with the pool's prefabs: the segments first, then the items, the daily
        /// letter holder, the cars, the raft, the balloon and the pocket coin.
        /// </summary>
        static void PoolPrefabs(Transform register)
        {
            foreach (string name in Segments)
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(register, false);
                PlatformNode node = go.AddComponent<PlatformNodeLine>();
                // The cave runs 200 track units; every other segment runs 40.
                float length = name == "cave" ? 200f : 40f;
                // Two control points make a straight path along z: for "start" from (0,0,0) to
                // (0,0,40).
                node.controls = new[] { Vector3.zero, new Vector3(0f, 0f, length) };
                node.normals = new[] { Vector3.up, Vector3.up };
                // The format pads to three digits, so i = 7 gives "Bone007" and i = 64 "Bone064".
                if (name == "ground_curved")
                    for (int i = 1; i <= 64; i++) new GameObject(string.Format("Bone{0:000}", i)).transform.SetParent(go.transform, false);
                // Both "tunnel_mini 1" and "tunnel_mini" get gates.
                if (name.StartsWith("tunnel_mini"))
                {
                    TunnelGatesControler gates = go.AddComponent<TunnelGatesControler>();
                    gates.m_gates = new GameObject[3];
                    for (int i = 0; i < 3; i++)
                    {
                        // Gates are plain obstacles (type None) with a 2.5 × 4 × 1 box.
                        gates.m_gates[i] = Thing("Gate" + i, go.transform, TomInGameObject.TYPE.None, new Vector3(2.5f, 4f, 1f), typeof(TomInGameObject)).gameObject;
                        // One gate per lane: i = 0, 1, 2 gives x offsets of minus one lane width,
                        // 0 and plus one lane width; each is lifted 2 units.
                        gates.m_gates[i].transform.localPosition = new Vector3((i - 1) * DynamicPlatform.letralLineWidth, 2f, 0f);
                    }
                }
            }
            // Enum.Parse throws on a name that is not a TYPE member, so each name here must match
            // one exactly.
            foreach (string name in new[] { "Coin", "Jetpack", "Magnet", "Shoes", "BigCoin", "DoubleScore", "RandomBox", "GoldPocket" })
                Thing(name, register, System.Enum.Parse<TomInGameObject.TYPE>(name), Vector3.one);
            Transform daily = Thing("DailyItem", register, TomInGameObject.TYPE.DailyItem, Vector3.one, typeof(TomInGameItemAlphabet));
            // Letters A to Z, one empty child each, named "Alphabet_A" to "Alphabet_Z".
            for (char c = 'A'; c <= 'Z'; c++) new GameObject("Alphabet_" + c).transform.SetParent(daily, false);
            foreach (string name in new[] { "Bus.Old", "Bus", "BusHead", "BusStatic", "BusStatic2" })
                Thing(name, register, TomInGameObject.TYPE.None, new Vector3(2.5f, Bus.carHeight, Bus.carLength), typeof(Bus));
            // The raft is a Bus with the car's length but only 1 unit of height.
            Thing("Raft", register, TomInGameObject.TYPE.None, new Vector3(2.5f, 1f, Bus.carLength), typeof(Bus));
            // The balloon gets no collider, so it has no size on the track.
            new GameObject("Balloon", typeof(TomInGameObject)).transform.SetParent(register, false);
            GameObject coin = new GameObject("GoldPocket_Coin");
            coin.transform.SetParent(register, false);
            coin.AddComponent<GoldPocketCoin>().m_tran = coin.transform;
        }

        /// <summary>A thing on the track: its component (an item by default) and a box of the given size.</summary>
        static Transform Thing(string name, Transform parent, TomInGameObject.TYPE type, Vector3 size, System.Type component = null)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            ((TomInGameObject)go.AddComponent(component ?? typeof(TomInGameItem))).m_type = type;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            // The box is raised by half its height so it stands on the object's origin: a height
            // of 4 gives a center at 2 and a box spanning 0 to 4.
            box.center = new Vector3(0f, size.y / 2f, 0f);
            return go.transform;
        }
    }
}

/*
 * Base class for a platform segment shaped by a curve through local-space control points.
 * Subclasses supply the curve's position, tangent, normal and length. Setup finds child transforms
 * named Bone001 onward, seeds the control points if needed and calls SetStartTangent through
 * Validate. It then places each bone at evenly spaced curve parameters. Link chains a node onto
 * the end of a previous one and gives it a z-range (bounds) that starts at the previous node's
 * max. GetScaledValue maps a z in that range to the curve parameter t, which the position and
 * tangent queries use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public abstract class PlatformNode : TomInGameObject 
{
    /// <summary>
    /// Local-space curve points; normals is a parallel array indexed the same way, so both must
    /// have the same length.
    /// </summary>
    public Vector3[] controls;
    public Vector3[] normals;
    /// <summary>
    /// Filled by InitBones in name order (Bone001, Bone002, ...) and moved onto the curve by Setup.
    /// </summary>
    protected List<Transform> bones = new List<Transform>();

    /// <summary>
    /// This node's span along the chain's z axis, written by UpdateBounds; Setup only sets it while
    /// its size is 0.
    /// </summary>
    private Bounds bounds = new Bounds();
    /// <summary>
    /// A one-dimensional interval on z; x and y are ignored throughout.
    /// </summary>
    public class Bounds
    {
        public float min;
        public float max;

        public Bounds()
        {
            min = max = 0;
        }

        public Bounds(float center, float size)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }

        public float size
        {
            get { return max - min; }
        }

        public float center
        {
            get { return (min + max) * 0.5f; }
        }

        /// <summary>
        /// Widens this interval to also cover the other node's span, e.g. 0..10 with 5..20 gives
        /// 0..20.
        /// </summary>
        public void Encapsulate(PlatformNode p)
        {
            min = Mathf.Min(min, p.bounds.min);
            max = Mathf.Max(max, p.bounds.max);
        }

        /// <summary>
        /// Only the z components are kept, so m and m2 act as z values.
        /// </summary>
        public void SetMinMax(Vector3 m, Vector3 m2)
        {
            min = m.z;
            max = m2.z;
        }

        /// <summary>
        /// Touching ends count as overlapping: 0..10 and 10..20 intersect because neither strict
        /// comparison holds.
        /// </summary>
        public bool Intersects(PlatformNode p)
        {
            if (min > p.bounds.max || max < p.bounds.min) return false;
            return true;
        }

        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        public bool Contains(Bounds b)
        {
            return (b.min >= min && b.max <= max);
        }

        public bool Contains(Vector3 p)
        {
            return (p.z >= min && p.z <= max);
        }
    }

    protected PlatformNode() { }

	void Start () 
    {
        Setup();
	}

    /// <summary>
    /// Collects bones by exact name, then spreads default control points along the bone chain if
    /// they have not been set.
    /// </summary>
    private void InitBones()
    {
        var childs = GetComponentsInChildren<Transform>();

        bones.Clear();
        // Looks for Bone001 to Bone064 and stops at the first missing name, so Bone001, Bone002,
        // Bone004 yields only two bones.
        for (int c = 0; c < 64; ++c)
        {
            string name = string.Format("Bone{0:000}", c + 1);
            Transform t = Array.Find(childs, delegate(Transform d) { return d.name == name; });
            if (t != null)
            {
                bones.Add(t);
            }
            else break;
        }

        // A node with no control points (a null or empty array) gets two, both at the origin, so
        // the equal-points check below spreads them out.
        if (controls == null || controls.Length == 0)
        {
            controls = new Vector3[2];
            normals = new Vector3[2];
        }

        if (bones.Count > 0)
        {
            // Straight-line distance from the first bone to the last, used as the curve length
            // when seeding points.
            var length = Vector3.Distance(bones[bones.Count - 1].position, bones[0].position);

            // Unity's Vector3 equality tolerates tiny differences; two equal points mean the
            // controls are still unset.
            var initControls = controls[0] == controls[1];

            if (initControls)
            {
                for (int i = 0; i < controls.Length; i++)
                {
                    // Spaces the points evenly along local z from controls[0]; with length 10 and
                    // two points, controls[1] ends at controls[0] + (0, 0, 10).
                    controls[i] = controls[0] + Vector3.forward * i * (length / (controls.Length - 1));
                }
                ResetNormals();
            }
            
        }
    }

    /// <summary>
    /// Writes normals[i] for each control index, so normals must be at least as long as controls.
    /// </summary>
    public void ResetNormals()
    {
        for (int i = 0; i < controls.Length; i++)
        {
            normals[i] = Vector3.up;
        }
    }

    /// <summary>
    /// Calls SetStartTangent with the world axes, letting the subclass rebuild its controls from
    /// controls[0].
    /// </summary>
    void Validate()
    {
        SetStartTangent(Vector3.forward, Vector3.up);
    }

    /// <summary>
    /// Runs InitBones only while no bones are known, so a node without bone children repeats the
    /// search on each call.
    /// </summary>
    public void Setup()
    {
        if (bones.Count == 0)
        {
            InitBones();
        }

        Validate();

        // With three bones, the bones get t = 0, 0.5 and 1.
        for (int i = 0; i < bones.Count; ++i)
        {
            // A single bone sits at the start of the curve; more are spaced evenly from 0 to 1.
            float t = bones.Count > 1 ? (1f / (bones.Count - 1)) * i : 0f;
            Vector3 pos, tangent, normal;
            GetPositionAndTangent(t, out pos, out tangent, out normal);

            if (bones[i] != null)
            {
                bones[i].transform.position = transform.TransformPoint(pos);
                // The bone's z axis follows the curve normal and its y axis is tangent × normal,
                // in world space.
                bones[i].transform.rotation = Quaternion.LookRotation(transform.TransformDirection(normal), transform.TransformDirection(-Vector3.Cross(normal, tangent)));
            }
        }

        // On the first call the bounds run from z = 0 to the curve length; Link overwrites them
        // later.
        if (bounds.size == 0)
            UpdateBounds(Vector3.zero, GetLength());
    }

    /// <summary>
    /// Turns each skinned mesh in the children, inactive ones included, into a static MeshRenderer
    /// and MeshFilter holding a snapshot of its current pose.
    /// </summary>
    public void Bake()
    {
        var childs = GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (var c in childs)
        {
            var mr = c.gameObject.GetComponent<MeshRenderer>();
            // Objects that already carry a MeshRenderer are left as they are.
            if (mr)
                continue;

            var mesh = new Mesh();
            // BakeMesh captures the pose the bones are in right now, so Setup must have placed
            // them first.
            c.BakeMesh(mesh);

            var m = c.gameObject.AddComponent<MeshRenderer>();
            var f = c.gameObject.AddComponent<MeshFilter>();

            f = c.gameObject.GetComponent<MeshFilter>();
            f.mesh = mesh;

            m = c.gameObject.GetComponent<MeshRenderer>();
            m.sharedMaterials = c.sharedMaterials;

            var col = c.GetComponent<MeshCollider>();
            if (col != null)
            {
                col.sharedMesh = mesh;
            }

            // Removes the SkinnedMeshRenderer, leaving only the baked static mesh on the object.
            DestroyImmediate(c);
        }
    }

    /// <summary>
    /// Static batching is skipped when an Animator is found on this object or its children, since
    /// statically batched meshes cannot move.
    /// </summary>
    public void Optimize()
    {
        var animator = gameObject.GetComponentInChildren<Animator>();

        if (animator == null)
        {
            StaticBatchingUtility.Combine(gameObject);
        }
    }

    /// <summary>
    /// Merges the meshes of the children into one mesh on go, with one submesh and material per
    /// source, and deactivates the sources. Each source needs a MeshRenderer.
    /// </summary>
    public static void CombineMeshes(GameObject go)
    {
        var renderer = go.AddComponent<MeshRenderer>();

        MeshFilter[] filters = go.GetComponentsInChildren<MeshFilter>();
        // Added after the children's filters are gathered, so the combined mesh's own filter is not
        // one of its sources.
        var filter = go.AddComponent<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[filters.Length];

        List<Material> materials = new List<Material>();


        for (int i = 0; i < filters.Length; ++i)
        {
            var f = filters[i];
            combine[i].mesh = f.sharedMesh;
            // Moves each child's mesh into go's local space: child local → world → go local.
            combine[i].transform = go.transform.localToWorldMatrix.inverse * f.transform.localToWorldMatrix;
            // The sources are deactivated so only the combined mesh is drawn.
            filters[i].gameObject.active = false;

            {
                // Each child's mesh stays its own submesh, drawn with that child's first material.
                var mats = f.GetComponent<MeshRenderer>().sharedMaterials;
                materials.Add(mats.Length > 0 ? mats[0] : null);
            }
        }

        filter.mesh = new Mesh();
        // false keeps each source as its own submesh, matching the materials list index for index.
        filter.mesh.CombineMeshes(combine, false);

        {
            Material[] m = new Material[materials.Count];
            materials.CopyTo(m);
            renderer.sharedMaterials = m;
            go.active = true;
        }
    }

    /// <summary>
    /// Places this node at the end of prevNode and facing along prevNode's end tangent. It then
    /// rebuilds its controls and sets its z-range to follow prevNode's.
    /// </summary>
    public virtual void Link(PlatformNode prevNode)
    {
        Vector3 pos = Vector3.zero;
        Vector3 forward = Vector3.forward;
        Vector3 up = Vector3.up;
        Vector3 right = Vector3.right;

        if (prevNode != null)
        {
            // These values are the end of prevNode's curve (t = 1) in prevNode's local space; the
            // next lines take them to world space.
            prevNode.GetAttachTransform(out pos, out right, out up, out forward);
            pos = prevNode.transform.TransformPoint(pos);
            forward = prevNode.transform.TransformVector(forward);
            up = prevNode.transform.TransformVector(up);
            transform.position = pos;
        }
        else
        {
            // The first node in a chain sits at its parent's origin and faces world forward.
            transform.localPosition = Vector3.zero;
        }

        transform.rotation = Quaternion.LookRotation(forward, up);
        SetStartTangent(forward, up);
        // If prevNode spans z 0..20 and this curve is 15 long, this node gets 20..35.
        UpdateBounds(prevNode != null ? prevNode.GetMax() : Vector3.zero, GetLength());
    }

    /// <summary>
    /// Unity calls this when the script loads or an inspector value changes, so edits re-pose the
    /// bones.
    /// </summary>
    private void OnValidate()
    {
        Setup();
    }

    /// <summary>
    /// Maps z linearly over the bounds: with bounds 20..35, z = 27.5 gives 0.5. A z outside the
    /// range gives a value below 0 or above 1.
    /// </summary>
    public virtual float GetScaledValue(Vector3 p)
    {
        var min = GetMin();
        var max = GetMax();
        return (p.z - min.z) / (max.z - min.z);
    }

    public abstract void SetStartTangent(Vector3 worldForward, Vector3 worldUp);

    protected abstract float GetLength();
    protected abstract Vector3 CalculatePosition(float t);
    protected abstract Vector3 CalculateTangent(float t);
    protected abstract Vector3 CalculateNormal(float t);

    public void GetPositionAndTangent(Vector3 platformPos, out Vector3 pos, out Vector3 tangent, out Vector3 up)
    {
        GetPositionAndTangent(GetScaledValue(platformPos), out pos, out tangent, out up);
    }

    /// <summary>
    /// OrthoNormalize makes the tangent unit length and turns up into a unit vector perpendicular
    /// to it.
    /// </summary>
    void GetPositionAndTangent(float t, out Vector3 pos, out Vector3 tangent, out Vector3 up)
    {
        pos = CalculatePosition(t);
        tangent = CalculateTangent(t);
        up = CalculateNormal(t);

        Vector3.OrthoNormalize(ref tangent, ref up);
    }

    public float GetTransformedPositionAndTangent(Vector3 platformPos, out Vector3 center, out Vector3 tangent, out Vector3 up)
    {
        float t = GetScaledValue(platformPos);
        GetTransformedPositionAndTangent(t, out center, out tangent, out up);
        return t;
    }    

    /// <summary>
    /// TransformVector applies the node's scale, so the world tangent and up are unit length only
    /// when the scale is 1.
    /// </summary>
    void GetTransformedPositionAndTangent(float t, out Vector3 pos, out Vector3 tangent, out Vector3 up)
    {
        GetPositionAndTangent(t, out pos, out tangent, out up);
        pos = transform.TransformPoint(pos);
        tangent = transform.TransformVector(tangent);
        up = transform.TransformVector(up);
    }

    /// <summary>
    /// The end of the curve in local space; right is up × forward, which is +x for up = +y and
    /// forward = +z.
    /// </summary>
    public void GetAttachTransform(out Vector3 position, out Vector3 right, out Vector3 up, out Vector3 forward)
    {
        GetPositionAndTangent(1f, out position, out forward, out up);
        right = Vector3.Cross(up, forward);
    }

    public bool Contains(Vector3 p)
    {
        return bounds.Contains(p);
    }

    /// <summary>
    /// Returns the lower end as a point on the z axis (x and y are 0).
    /// </summary>
    public Vector3 GetMin()
    {
        return bounds.min * Vector3.forward;
    }

    public Vector3 GetMax()
    {
        return bounds.max * Vector3.forward;
    }

    /// <summary>
    /// Only min.z is used; the span is min.z to min.z + length.
    /// </summary>
    protected void UpdateBounds(Vector3 min, float length)
    {
        Vector3 max = min + Vector3.forward * length;
        bounds.SetMinMax(min, max);
    }
}

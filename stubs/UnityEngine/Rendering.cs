// Stand-in for UnityEngine's rendering types: Camera, Renderer, MeshRenderer, SkinnedMeshRenderer,
// MeshFilter, CombineInstance (and Mesh.CombineMeshes), RenderSettings, StaticBatchingUtility and
// AnimationCurve. Nothing is drawn: they hold the state that the scripts set.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane { get; set; } = 1000f;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        /// <summary>No vertices exist here: the target mesh is left as it is.</summary>
        public void BakeMesh(Mesh mesh)
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // Unity hands out an instance of the shared mesh; a placeholder mesh needs no copy.
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public partial class Mesh
    {
        /// <summary>Placeholder meshes have no vertices: nothing to combine.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
        {
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public static class RenderSettings
    {
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Batching is a drawing optimisation: nothing to do here.</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }

    /// <summary>An inspector-set curve; nothing evaluates it.</summary>
    public class AnimationCurve
    {
    }
}

// Stand-in for UnityEngine.Animator. The controller assets did not come with the scripts: no clips
// play and no state exists (HasState is false); what the scripts set is accepted and left at that.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void Play(string stateName) { }

        public void Play(string stateName, int layer, float normalizedTime) { }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { }

        public void SetBool(string name, bool value) { }

        public void SetInteger(string name, int value) { }

        public bool HasState(int layerIndex, int stateID) => false;

        /// <summary>A stable hash of the name (FNV-1a), the same in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
            {
                h ^= c;
                h *= 16777619;
            }
            return (int)h;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Animation.Play of a named state, from its start at
// full weight, stopping the others of its layer; false when there is no state of that name.
using System.Linq;

namespace UnityEngine
{
    public partial class Animation
    {
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in mStates.Where(s => s.layer == state.layer))
            {
                other.enabled = false;
            }
            state.time = 0f;
            state.weight = 1f;
            state.enabled = true;
            return true;
        }
    }
}

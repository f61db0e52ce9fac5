// Stand-in for the Unity engine (UnityEngine): putting every state of a legacy Animation back to
// its start.
namespace UnityEngine
{
    public partial class Animation
    {
        public void Rewind()
        {
            foreach (AnimationState state in mStates)
            {
                state.time = 0f;
            }
        }
    }
}

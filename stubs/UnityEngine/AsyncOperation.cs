// Stand-in for the Unity engine (UnityEngine): a level load in progress, done once the level is in.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

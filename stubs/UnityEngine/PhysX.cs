// Stand-in for the Unity engine (UnityEngine): the engine's built-in PhysX physics, made to take one
// fixed step at once, its length scaled by the time scale given.
namespace PhysX
{
    public static class PhysX
    {
        public static void DoSimAndSyncTransforms(float timeScale)
        {
            UnityEngine.Physics.Step(UnityEngine.Time.fixedDeltaTime * timeScale);
        }
    }
}

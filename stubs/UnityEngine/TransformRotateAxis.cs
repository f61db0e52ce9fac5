// Stand-in for the Unity engine (UnityEngine): Transform.Rotate about an axis by degrees, the axis
// taken in the transform's own space or in the world's.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public partial class Transform
    {
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.World)
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
            else
            {
                localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            }
        }
    }
}

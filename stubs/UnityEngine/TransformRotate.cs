// Stand-in for the Unity engine (UnityEngine): Transform.Rotate, turning by Euler angles in degrees
// about the transform's own axes.
namespace UnityEngine
{
    public partial class Transform
    {
        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }
    }
}

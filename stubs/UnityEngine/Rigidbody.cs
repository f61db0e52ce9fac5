// Stand-in for the Unity engine (UnityEngine): Rigidbody keeps its state and, each fixed step, moves
// by its velocity under gravity, forces and drag. There is no collision response.
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        Vector3 mAcceleration;
        Vector3? mMoveTo;
        Quaternion? mRotateTo;
        /// <summary>
        /// Only Sleep sets this, and only AddForce (AddExplosionForce included) and WakeUp clear
        /// it. Here a body never falls asleep when it comes to rest and never wakes on contact,
        /// unlike Unity, which does both.
        /// </summary>
        bool mSleeping;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        public Quaternion inertiaTensorRotation = Quaternion.identity;

        public Vector3 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // Moves the body there at the next physics step.
        public void MovePosition(Vector3 target)
        {
            mMoveTo = target;
        }

        public void MoveRotation(Quaternion target)
        {
            mRotateTo = target;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            mSleeping = false;
            switch (mode)
            {
                case ForceMode.Force: mAcceleration += force / mass; break;
                case ForceMode.Acceleration: mAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        // A force away from the point, falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = position - explosionPosition;
            float distance = away.magnitude;
            // With a radius of 0 this stub applies no force at all, unlike Unity, which then
            // applies the full force whatever the distance.
            if (distance < explosionRadius)
            {
                AddForce(away.normalized * explosionForce * (1f - distance / explosionRadius));
            }
        }

        // Back to the centre of its shape; the stand-in's bodies have it at their origin.
        public void ResetCenterOfMass()
        {
            centerOfMass = Vector3.zero;
        }

        public void Sleep()
        {
            mSleeping = true;
            velocity = angularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
            mSleeping = false;
        }

        static Vector3 Free(Vector3 v, RigidbodyConstraints c, int firstAxisFlag)
        {
            return new Vector3(((int)c & firstAxisFlag) != 0 ? 0f : v.x, ((int)c & (firstAxisFlag << 1)) != 0 ? 0f : v.y, ((int)c & (firstAxisFlag << 2)) != 0 ? 0f : v.z);
        }

        internal void Step(float dt)
        {
            if (mMoveTo.HasValue)
            {
                position = mMoveTo.Value;
                mMoveTo = null;
            }
            if (mRotateTo.HasValue)
            {
                rotation = mRotateTo.Value;
                mRotateTo = null;
            }
            if (isKinematic || mSleeping)
            {
                mAcceleration = Vector3.zero;
                return;
            }
            velocity += (mAcceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            mAcceleration = Vector3.zero;
            velocity = Free(velocity, constraints, (int)RigidbodyConstraints.FreezePositionX);
            angularVelocity = Free(angularVelocity, constraints, (int)RigidbodyConstraints.FreezeRotationX);
            position += velocity * dt;
            if (angularVelocity != Vector3.zero)
            {
                rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity.normalized) * rotation;
            }
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): rectangle, box, plane and ray values, computed for real; only members the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        private float mX, mY, mWidth, mHeight;

        public Rect(float x, float y, float width, float height)
        {
            mX = x;
            mY = y;
            mWidth = width;
            mHeight = height;
        }

        public float x { get => mX; set => mX = value; }
        public float y { get => mY; set => mY = value; }
        public float width { get => mWidth; set => mWidth = value; }
        public float height { get => mHeight; set => mHeight = value; }

        public Vector2 center => new Vector2(mX + mWidth * 0.5f, mY + mHeight * 0.5f);
    }

    public struct Bounds
    {
        private Vector3 mCenter;
        private Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            mCenter = center;
            mExtents = size * 0.5f;
        }

        public Vector3 center { get => mCenter; set => mCenter = value; }
        public Vector3 extents { get => mExtents; set => mExtents = value; }
        public Vector3 size { get => mExtents * 2f; set => mExtents = value * 0.5f; }

        // Boxes touching on a face count as intersecting.
        public bool Intersects(Bounds other)
        {
            Vector3 d = mCenter - other.mCenter;
            return MathF.Abs(d.x) <= mExtents.x + other.mExtents.x
                && MathF.Abs(d.y) <= mExtents.y + other.mExtents.y
                && MathF.Abs(d.z) <= mExtents.z + other.mExtents.z;
        }

        // Points on a face count as inside.
        public bool Contains(Vector3 point)
        {
            Vector3 d = point - mCenter;
            return MathF.Abs(d.x) <= mExtents.x && MathF.Abs(d.y) <= mExtents.y && MathF.Abs(d.z) <= mExtents.z;
        }
    }

    // The points p with Dot(normal, p) + distance == 0; normal is unit length.
    public struct Plane
    {
        private Vector3 mNormal;
        private float mDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            mNormal = inNormal.normalized;
            mDistance = -Vector3.Dot(mNormal, inPoint);
        }

        public Vector3 normal { get => mNormal; set => mNormal = value; }
        public float distance { get => mDistance; set => mDistance = value; }

        public Vector3 ClosestPointOnPlane(Vector3 point) =>
            point - mNormal * (Vector3.Dot(mNormal, point) + mDistance);

        public void Translate(Vector3 translation)
        {
            mDistance -= Vector3.Dot(mNormal, translation);
        }
    }

    public struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get => mOrigin; set => mOrigin = value; }
        public Vector3 direction { get => mDirection; set => mDirection = value.normalized; }
    }
}

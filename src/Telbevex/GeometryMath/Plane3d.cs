/*
 * Stores a plane as a point plus the rotated forward, up and right axes, which serve as normal and
 * in-plane axes for ray hits and local coordinates.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
    public struct Plane3d
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector3 upAxis;
        public Vector3 rightAxis;

        public Plane3d(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            normal = rotation * Vector3.forward;
            upAxis = rotation * Vector3.up;
            rightAxis = rotation * Vector3.right;
        }

        public Vector3 rayCast(Ray ray)
        {
            // d solves dot(origin + direction·d − position, normal) = 0; a ray parallel to the
            // plane divides by zero.
            float d = -Vector3.Dot(ray.origin - position, normal) / Vector3.Dot(ray.direction, normal);
            return ray.origin + ray.direction * d;
        }

        public Vector3 globalToLocal(Vector3 globalPosition)
        {
            Vector3 v = globalPosition - position;
            return new Vector3(Vector3.Dot(v, rightAxis), Vector3.Dot(v, upAxis), Vector3.Dot(v, normal));
        }
    }
}

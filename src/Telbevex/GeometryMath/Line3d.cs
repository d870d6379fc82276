using UnityEngine;

namespace Telbevex.GeometryMath
{
    public class Line3d
    {
        // Returns closest point in line to point, line definet as two points it goes through
        public static Vector3 closestPointInLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            Vector3 d = lineEnd - lineStart;
            float lengthSqr = d.sqrMagnitude;
            if (lengthSqr == 0f)
                return lineStart;
            float t = Vector3.Dot(point - lineStart, d) / lengthSqr;
            return lineStart + d * t;
        }

        // Returns closest point in line segment to point, segment line definet as two points that ends it
        public static Vector3 closestPointInSegment(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            Vector3 d = lineEnd - lineStart;
            float lengthSqr = d.sqrMagnitude;
            if (lengthSqr == 0f)
                return lineStart;
            float t = Mathf.Clamp01(Vector3.Dot(point - lineStart, d) / lengthSqr);
            return lineStart + d * t;
        }
    }
}

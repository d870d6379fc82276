/*
 * Joins two SpritePoints as an edge, finds the nearest point on it in sprite coordinates and tests
 * whether a point is one of its ends.
 */
using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
    [Serializable]
    public class Edge
    {
        public SpritePoint point1;
        public SpritePoint point2;
        public Edge(SpritePoint p1, SpritePoint p2)
        {
            point1 = p1;
            point2 = p2;
        }

        public Vector2 GetClosest(Vector2 point)
        {
            Vector2 d = point2.spritePosition - point1.spritePosition;
            float lengthSqr = d.x * d.x + d.y * d.y;
            // Clamping t to 0–1 keeps the result on the segment; a zero-length edge divides by
            // zero.
            float t = Mathf.Clamp01(((point.x - point1.spritePosition.x) * d.x + (point.y - point1.spritePosition.y) * d.y) / lengthSqr);
            return point1.spritePosition + t * d;
        }
        public bool ContainsPoint(SpritePoint p)
        {
            return (point1 == p || point2 == p);
        }



    }
}

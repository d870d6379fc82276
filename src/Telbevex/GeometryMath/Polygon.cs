/*
 * Tests whether a point lies inside a polygon by flipping a flag for each edge crossing the
 * horizontal line through the point to its left; an odd count means inside.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
    public class Polygon
    {
        // Returns true if the specified poly contains the specified point.
        public static bool isBelong(Vector2[] polyPoints, Vector2 point)
        {
            int npoints = polyPoints.Length;
            int j = npoints - 1;
            bool res = false;
            for(int i = 0; i < npoints; i++)
            {
                // The half-open y test counts a vertex on that line once and rejects horizontal
                // edges before the division, so it never divides by zero.
                if (((polyPoints[i].y <= point.y && point.y < polyPoints[j].y) || 
                    (polyPoints[j].y <= point.y && point.y < polyPoints[i].y)) &&
                    (point.x > (polyPoints[j].x - polyPoints[i].x) * (point.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x)
                   )
                    res = !res;
                j = i;
            }
            return res;
        }
    }
}

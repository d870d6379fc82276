/*
 * Maps Vector2.Angle's 0–180 result onto 0–360: a positive cross z gives 360 minus it, so right to
 * up gives 270.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
    public static class Vector2Utillites
    {
        public static float AngleFromTo(Vector2 from, Vector2 to)
        {
            float rez = Vector2.Angle(from, to);
            if (Vector3.Cross(from, to).z > 0)
                rez = 360f - rez;
            return rez;
        }
    }
}

using UnityEngine;
using DG.Tweening;

public class FollowEyes : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Both points are put in world space, whose axes share one scale on any screen shape.
        Vector2 v1 = transform.position;
        Vector2 v2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float f = AngleBetweenTwoPoints(v2, v1);
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, f));
    }
    float AngleBetweenTwoPoints(Vector3 a, Vector3 b)
    {
        // Angle of a relative to b in degrees, e.g. a directly above b gives 90.
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }
}

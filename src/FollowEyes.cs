using UnityEngine;
using DG.Tweening;

public class FollowEyes : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Both points are put in world space, whose axes share one scale on any screen shape.
        Vector2 eyePosition = transform.position;
        Vector2 pointerPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float angle = AngleBetweenTwoPoints(pointerPosition, eyePosition);
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
    float AngleBetweenTwoPoints(Vector3 a, Vector3 b)
    {
        // Angle of a relative to b in degrees, e.g. a directly above b gives 90.
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }
}

// Stand-in for the jelly mesh deformer's PullAndRelease: raises its pull and release events from the pointer; no mesh is bent.
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// While enabled: pressing on this object's collider and dragging the pointer away from the press
/// point raises pullEvent every drag frame; releasing after a pull raises releaseEvent once.
/// </summary>
public class PullAndRelease : MonoBehaviour
{
    public UnityEvent pullEvent = new UnityEvent();
    public UnityEvent releaseEvent = new UnityEvent();

    bool pressed;
    bool pulled;
    Vector3 pressPosition;

    void OnMouseDown()
    {
        if (!enabled)
        {
            return;
        }
        pressed = true;
        pulled = false;
        pressPosition = Input.mousePosition;
    }

    void OnMouseDrag()
    {
        if (!enabled || !pressed)
        {
            return;
        }
        if (pulled || Input.mousePosition != pressPosition)
        {
            pulled = true;
            pullEvent.Invoke();
        }
    }

    void OnMouseUp()
    {
        bool wasPulled = pressed && pulled;
        pressed = false;
        pulled = false;
        if (enabled && wasPulled)
        {
            releaseEvent.Invoke();
        }
    }
}

/*
 * Tracks in a static flag whether the held pointer moved in screen space since the previous frame,
 * for any code to read through MouseIsMoving.
 */
using UnityEngine;

public class DetermineIsMouseMoving : MonoBehaviour
{


    private Vector3 screenPoint;
    private Vector3 offset;
    new private Camera camera;
    private bool mouseIsMoving;


    /// <summary>
    /// Static, so all instances share and overwrite one value. It keeps its last value after the
    /// button is released.
    /// </summary>
    static bool isMouseMoving = false;
    Vector3 currentMousePos;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentMousePos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            // On the press frame both checks pass with the position just stored, so the first held
            // frame always reports not moving.
            if(currentMousePos != Input.mousePosition)
            {
                isMouseMoving = true;
            }
            else
            {
                isMouseMoving = false;
            }

            currentMousePos = Input.mousePosition;
        }
    }


    public static bool MouseIsMoving()
    {
        return isMouseMoving;
    }



    public event System.Action ActionDownEvent, ActionMoveEvent, ActionUpEvent;

}

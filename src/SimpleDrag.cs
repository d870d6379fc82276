/*
 * Lets the player drag a 2D object with the mouse in the z = 4 plane, keeping the grab offset so
 * the object doesn't jump to the cursor, and raises down, move and up events for listeners. An
 * object named Spoon1Parent is handled differently: its position is clamped to a fixed box. While
 * it sits inside the BL/TR corners of area, it plays the mixing sound and fades the jug's borax
 * sprite, then reports completion to the scene manager. Releasing it stops the sound.
 */
using System;
using UnityEngine;

public class SimpleDrag : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    Camera camera;
    /// <summary>
    /// Expected to have children named BL and TR whose positions mark the bottom-left and top-right
    /// corners of the mixing zone.
    /// </summary>
    public GameObject area;
    /// <summary>
    /// Last mouse position handled, so frames without mouse movement leave the object where it is.
    /// </summary>
    Vector3 currentPosition;

    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;

    public bool IsDragWork = true;
    void OnMouseDown()
    {
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        Cursor.visible = true;

        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
    }
    void OnMouseDrag()

    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        Vector3 curSnapPosition = new Vector3(curPosition.x, curPosition.y, 4);

        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }
        if (IsDragWork)
        {
            if (currentPosition != Input.mousePosition)
            {
                currentPosition = Input.mousePosition;
                if (gameObject.name == "Spoon1Parent")
                {
                    // Tests the position from before this frame's move, with strict bounds, so a
                    // point exactly on an edge doesn't count.
                    if (gameObject.transform.position.x > area.transform.Find("BL").transform.position.x)
                    {
                        if (gameObject.transform.position.y > area.transform.Find("BL").transform.position.y)
                        {
                            if (gameObject.transform.position.x < area.transform.Find("TR").transform.position.x)
                            {
                                if (gameObject.transform.position.y < area.transform.Find("TR").transform.position.y)
                                {
                                    GameObject borax = GameObject.Find("JugParent/Borax").gameObject;
                                    SoundManager.instance.PlayMusicInDrag(SoundManager.instance.spoonMixing);
                                    // Each qualifying move lowers alpha by 0.01, so from 1 it
                                    // takes about 80 moves to reach 0.2. After that, every further
                                    // move in the zone calls Spoon1Complted.
                                    if (borax.GetComponent<SpriteRenderer>().color.a > 0.2f)
                                    {
                                        borax.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, borax.GetComponent<SpriteRenderer>().color.a - 0.01f);
                                    }
                                    else
                                    {
                                        GameObject.Find("PSM_Mob_Scene1Manager").GetComponent<PSM_Mob_Scene1Manager>().Spoon1Complted();
                                    }
                                }
                            }
                        }
                    }
                    // The two-argument Vector3 sets z to 0 here, not 4. For example, a target of
                    // (1.2, 0.1) lands at (0.81, 0.36, 0).
                    transform.position = new Vector3(Mathf.Clamp(curSnapPosition.x, -1.45f, 0.81f), Mathf.Clamp(curSnapPosition.y, 0.36f, 2f));
                }

                else
                {
                    transform.position = curSnapPosition;
                }
            }
        }
    }

    void OnMouseUp()
    {
        Cursor.visible = true;
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }

        if (IsDragWork)
        {
            if (gameObject.name == "Spoon1Parent")
            {
                // Stops the shared effect source, ending the mixing clip that PlayMusicInDrag
                // starts only when nothing is already playing.
                SoundManager.instance.StopPlaySingle();
            }
        }
    }
}

/*
 * Drags a 3D object with the mouse in the z = 4 plane. While it moves, a ray is cast from
 * raycastObject, and where that ray hits the collider named targetName, a copy of mask is spawned
 * under maskParent to build up a peeled trail. Each drag frame also tests the object against the
 * BL/TR boxes of the first five completion areas, hiding and counting an area the first time it is
 * entered. When the count equals the list's size, MaskingCompleted resets the counters and sends
 * nextToolEvent to nextTool. ResetPeeling clears the spawned masks and the counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's mouse callbacks fire only for objects with a collider, so one is added if missing.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class SimpleDrag3D : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;

    Camera camera;
    Vector3 currentPosition;


    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;
    public bool IsDragWork = true;

    /// <summary>
    /// Origin of the peeling ray; the ray follows this object's local backward axis.
    /// </summary>
    public GameObject raycastObject;
    public string targetName;

    /// <summary>
    /// Each entry needs children named BL and TR. Entries 0 to 4 are read directly, so the list
    /// must hold at least five.
    /// </summary>
    public List<GameObject> listCompltedAreas = new List<GameObject>();
    public GameObject mask;
    public GameObject maskParent;

    int maskingCount;
    public int totalMask;

    public GameObject nextTool;
    public string nextToolEvent;

    /// <summary>
    /// Number of areas hidden so far; when it reaches the list's Count, MaskingCompleted runs.
    /// </summary>
    int CompltedCount;
    void OnMouseDown()
    {
        // Offset between the object and the cursor's world point at press time. It is added back
        // while dragging so the grab point stays under the cursor.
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
            // The do/while(false) runs exactly once; each break skips the remaining area checks
            // after the first box that contains the object.
            do
            {
                // Uses the position from before this frame's move, with strict bounds, so a point
                // exactly on an edge is outside.
                if (gameObject.transform.position.x > listCompltedAreas[0].transform.Find("BL").transform.position.x)
                {
                    if (gameObject.transform.position.y > listCompltedAreas[0].transform.Find("BL").transform.position.y)
                    {
                        if (gameObject.transform.position.x < listCompltedAreas[0].transform.Find("TR").transform.position.x)
                        {
                            if (gameObject.transform.position.y < listCompltedAreas[0].transform.Find("TR").transform.position.y)
                            {
                                // Only the first entry into an active area is counted. Once an
                                // area is hidden, entering it again just hits the break and adds
                                // nothing.
                                if (listCompltedAreas[0].activeSelf)
                                {
                                    listCompltedAreas[0].SetActive(false);
                                    CompltedCount++;
                                }
                                break;
                            }
                        }
                    }
                }
                if (gameObject.transform.position.x > listCompltedAreas[1].transform.Find("BL").transform.position.x)
                {
                    if (gameObject.transform.position.y > listCompltedAreas[1].transform.Find("BL").transform.position.y)
                    {
                        if (gameObject.transform.position.x < listCompltedAreas[1].transform.Find("TR").transform.position.x)
                        {
                            if (gameObject.transform.position.y < listCompltedAreas[1].transform.Find("TR").transform.position.y)
                            {
                                if (listCompltedAreas[1].activeSelf)
                                {
                                    listCompltedAreas[1].SetActive(false);
                                    CompltedCount++;
                                }
                                break;
                            }
                        }
                    }
                }
                if (gameObject.transform.position.x > listCompltedAreas[2].transform.Find("BL").transform.position.x)
                {
                    if (gameObject.transform.position.y > listCompltedAreas[2].transform.Find("BL").transform.position.y)
                    {
                        if (gameObject.transform.position.x < listCompltedAreas[2].transform.Find("TR").transform.position.x)
                        {
                            if (gameObject.transform.position.y < listCompltedAreas[2].transform.Find("TR").transform.position.y)
                            {
                                if (listCompltedAreas[2].activeSelf)
                                {
                                    listCompltedAreas[2].SetActive(false);
                                    CompltedCount++;
                                }
                                break;
                            }
                        }
                    }
                }
                if (gameObject.transform.position.x > listCompltedAreas[3].transform.Find("BL").transform.position.x)
                {
                    if (gameObject.transform.position.y > listCompltedAreas[3].transform.Find("BL").transform.position.y)
                    {
                        if (gameObject.transform.position.x < listCompltedAreas[3].transform.Find("TR").transform.position.x)
                        {
                            if (gameObject.transform.position.y < listCompltedAreas[3].transform.Find("TR").transform.position.y)
                            {
                                if (listCompltedAreas[3].activeSelf)
                                {
                                    listCompltedAreas[3].SetActive(false);
                                    CompltedCount++;
                                }
                                break;
                            }
                        }
                    }
                }
                if (gameObject.transform.position.x > listCompltedAreas[4].transform.Find("BL").transform.position.x)
                {
                    if (gameObject.transform.position.y > listCompltedAreas[4].transform.Find("BL").transform.position.y)
                    {
                        if (gameObject.transform.position.x < listCompltedAreas[4].transform.Find("TR").transform.position.x)
                        {
                            if (gameObject.transform.position.y < listCompltedAreas[4].transform.Find("TR").transform.position.y)
                            {
                                if (listCompltedAreas[4].activeSelf)
                                {
                                    listCompltedAreas[4].SetActive(false);
                                    CompltedCount++;
                                }
                                break;
                            }
                        }
                    }
                }
            } while (false);


            // This check runs on every drag frame, before the mouse-movement test. For example,
            // with five areas, hiding the fifth makes the count 5 and triggers completion at once.
            if (CompltedCount == listCompltedAreas.Count)
            {
                Debug.Log("Complted");
                MaskingCompleted();
            }

            // The ray is cast and the object moved only when the mouse has moved since the last
            // handled frame, so a still cursor spawns no stacked masks.
            if (currentPosition != Input.mousePosition)
            {



                RaycastHit hit;
                // Forward times -1000 points along the local back axis. With an infinite max
                // distance, only the direction matters.
                if (Physics.Raycast(raycastObject.transform.position, raycastObject.transform.TransformDirection(Vector3.forward) * 1000 * -1, out hit, Mathf.Infinity))
                {
                    Debug.DrawRay(raycastObject.transform.position, raycastObject.transform.TransformDirection(Vector3.forward) * 1000 * -1, Color.yellow);
                    Debug.Log("Did Hit");
                    Debug.Log(hit.collider.name);
                    if (hit.collider.name == targetName)
                    {
                        // The hit's z is flattened to 0 so every mask lies in one plane, whatever
                        // the depth of the surface that was hit.
                        Vector3 circlePos = new Vector3(hit.point.x, hit.point.y, 0);
                        GameObject newMask = Instantiate(mask, circlePos, Quaternion.identity);
                        newMask.transform.SetParent(maskParent.transform);
                    }
                }


                // Stored before the move so the next frame compares against this cursor position.
                currentPosition = Input.mousePosition;

                // Applied after the raycast, so the ray for this frame is cast before the object
                // moves.
                transform.position = curSnapPosition;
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
    }

    /// <summary>
    /// Both counters are zeroed before notifying, so counting starts over from zero. nextToolEvent
    /// names the method that SendMessage invokes on nextTool.
    /// </summary>
    public void MaskingCompleted()
    {
        maskingCount = 0;
        CompltedCount = 0;
        if (nextTool != null)
        {
            nextTool.SendMessage(nextToolEvent);
        }
    }

    public void ResetPeeling()
    {
        maskingCount = 0;
        CompltedCount = 0;
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
        // through the loop and every spawned mask is removed.
        for (int i = 0; i < maskParent.transform.childCount; i++)
        {
            Destroy(maskParent.transform.GetChild(i).gameObject);
        }
    }
}

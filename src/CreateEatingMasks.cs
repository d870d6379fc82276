/*
 * Turns pointer input into mask objects stamped onto a target, in one of three modes chosen by
 * type. Each frame, Update converts the pointer to a world point and raycasts there, or at the
 * tool in PeelingTool mode. On a hit it instantiates the mask prefab at the hit point under
 * maskParent. Eating and Peeling count the masks, and when the count reaches totalMask,
 * MaskingCompleted resets the count and sends nextToolEvent to nextTool by name, which hands
 * control to the next step. PeelingTool stamps masks without counting them, so it never completes
 * through this path.
 */
using DG.Tweening;
using UnityEngine;

public class CreateEatingMasks : MonoBehaviour
{
    public GameObject mask, maskParent, hint;
    public AudioClip efxSounds;

    /// <summary>
    /// previousMousePosition holds the last world point examined, so the same point never stamps
    /// twice in a row.
    /// </summary>
    private Vector3 currentMousePosition, previousMousePosition = Vector3.zero;
    private int maskingCount;
    /// <summary>
    /// Completion needs maskingCount to equal this exactly. The count is at least one when checked,
    /// so a value of zero or less is never reached.
    /// </summary>
    public int totalMask;

    public GameObject tool;

    public LayerMask layerMask;

    public enum Type
    {
        None,
        Eating,
        Peeling,
        PeelingTool
    }

    public Type type;

    private bool isLevelCompleted;


	public GameObject nextTool;

	public string nextToolEvent ;




    // Update is called once per frame
    void Update()
    {
		
        if(!isLevelCompleted)
        {
            // Eating reacts only on the press frame, so each click adds at most one mask. The
            // point is compared with the previous click, not the previous frame.
            if(type == Type.Eating)
            {
                //Eat
                if (Input.GetMouseButtonDown(0))
                {
                    currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (currentMousePosition != previousMousePosition)
                    {
                        // cast a ray, if ray hits target create a mask
                        RaycastHit2D hit = Physics2D.Raycast(currentMousePosition, Vector2.zero);
                        // Only the collider named EatingParent accepts bites. Hits on anything
                        // else, including earlier masks, are ignored.
                        if (hit.collider != null && hit.collider.name == "EatingParent")
                        {
                            // Z is forced to 0 so masks sit on the z = 0 plane whatever depth
                            // ScreenToWorldPoint returned.
                            Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);
                            if (efxSounds)
                            {
                                SoundManager.instance.PlaySingle(efxSounds);
                            }

                            GameObject tempMask = Instantiate(mask, hitPosition, Quaternion.identity);

                            maskingCount += 1;
                            Debug.Log(maskingCount);
                            tempMask.transform.SetParent(maskParent.transform);
                                
                            // Example: with totalMask 5, the fifth accepted click calls
                            // MaskingCompleted and resets the count to 0.
                            if(maskingCount == totalMask)
                            {
                                Debug.Log("Masking Complted");
                                MaskingCompleted();
                            }
                        }
                    }

                    previousMousePosition = currentMousePosition;
                }
            }
            //Peeling
            else if (type == Type.Peeling)
            {
                // Peeling checks on every frame the button is held, so a drag stamps one mask per
                // frame in which the pointer moved. Any collider under the pointer accepts the
                // mask.
                if (Input.GetMouseButton(0))
                {
                    currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (currentMousePosition != previousMousePosition)
                    {
                        // cast a ray, if ray hits target create a mask
                        RaycastHit2D hit = Physics2D.Raycast(currentMousePosition, Vector2.zero);
                        if (hit.collider != null && hit.collider != false)
                        {
                            Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);
                            if (efxSounds)
                            {
                                SoundManager.instance.PlaySingle(efxSounds);
                            }

                            if(hint)
                            {
                                hint.GetComponent<HandHint>().HideSwipeHint();
                            }

                            GameObject tempMask = Instantiate(mask, hitPosition, Quaternion.identity);

                            maskingCount += 1;
                            tempMask.transform.SetParent(maskParent.transform);

                            if (maskingCount == totalMask)
                            {
                                Debug.Log("Masking Complted");
                                MaskingCompleted();
                            }
                        }
                    }

                    previousMousePosition = currentMousePosition;

                }
            }
            //Peeling Tool
            else if (type == Type.PeelingTool)
            {
                if (Input.GetMouseButton(0))
                {
                    currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (currentMousePosition != previousMousePosition)
                    {
                        // cast a ray, if ray hits target create a mask
                        RaycastHit2D hit = Physics2D.Raycast(tool.transform.position, Vector2.zero);
                        if (hit.collider != null && hit.collider != false)
                        {
                            Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);

                            tool.transform.position = hitPosition;

                            if (efxSounds)
                            {
                                SoundManager.instance.PlayMusicInDrag(efxSounds);
                            }

                            if (hint)
                            {
                                hint.GetComponent<HandHint>().HideSwipeHint();
                            }

                            GameObject tempMask = Instantiate(mask, hitPosition, Quaternion.identity);                        
                            tempMask.transform.SetParent(maskParent.transform);

                        }
                    }

                    previousMousePosition = currentMousePosition;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Stops the drag sound on release, whether or not a mask was stamped this
                    // frame.
                    SoundManager.instance.StopPlaySingle();
                }
                
            }
        }
    }

    /// <summary>
    /// Public, so it can be called from outside as well as from Update. Zeroing the count lets the
    /// same component count a fresh round.
    /// </summary>
    public void MaskingCompleted()
    {

        maskingCount = 0;
		// Start next tool

        if (nextTool != null)
        {
            // SendMessage calls the method named nextToolEvent on every component of nextTool.
            nextTool.SendMessage(nextToolEvent);
        }

        if (type == Type.Eating)
        {
            // In Eating mode this uses hint without the null check the Update branches make, so
            // hint must be assigned.
            hint.SetActive(false);
        }
        else if (type == Type.Peeling)
        {

        }
    }

}

/*
 * Stamps peel masks along the pointer or a tool while the button is held, like the eating variant
 * but without an Eating mode. Peeling mode counts masks until it reaches totalMask and then calls
 * MaskingCompleted. That stops the sound and messages nextTool. PeelingTool mode stamps masks
 * without counting them. ResetPeeling undoes a round by destroying every stamped mask under
 * maskParent and zeroing the count, so peeling can start over.
 */
using DG.Tweening;
using UnityEngine;

public class CreatePeelingMasks : MonoBehaviour
{
    public GameObject mask, maskParent, handHint;
    public AudioClip efxSounds;

    private Vector3 currentMousePosition, previousMousePosition = Vector3.zero;
    private int maskingCount;
    public int totalMask;

    public GameObject tool;

    public enum Type
    {
        None,
        Peeling,
        PeelingTool
    }

    public Type type;

    private bool isLevelCompleted;


	public GameObject nextTool;

	public string nextToolEvent ;



    private void Update()
    {
        //Peeling
        if (type == Type.Peeling)
        {
            if (Input.GetMouseButton(0))
            {
                currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                if (currentMousePosition != previousMousePosition)
                {
                    // cast a ray, if ray hits target create a mask
                    RaycastHit2D hit = Physics2D.Raycast(currentMousePosition, Vector2.zero);
                    if (hit.collider != null && hit.collider != false)
                    {
                        Debug.Log(hit.collider.name);

                        // Instantiated copies get "(Clone)" appended to the prefab name, so this
                        // skips points already covered by a mask. The return leaves Update for the
                        // whole frame, so previousMousePosition and the release and press checks
                        // below are also skipped on that frame.
                        if (hit.collider.name.Equals(mask.name + "(Clone)"))
                        {
                            return;

                        }
                        Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);
                        if (efxSounds)
                        {
                            // Peeling uses PlaySingleAtEnd and PeelingTool uses PlaySingle. Both
                            // sounds are stopped on release or on completion.
                            SoundManager.instance.PlaySingleAtEnd(efxSounds);
                        }

                        if (handHint)
                        {
                            handHint.GetComponent<HandHint>().HideSwipeHint();
                        }

                        GameObject tempMask = Instantiate(mask, hitPosition, Quaternion.identity);

                        // Only stamps on uncovered points are counted. With totalMask 40, forty
                        // stamps that each missed an existing mask complete the peel.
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
                        Debug.Log(hit.collider.name);

                        Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);

                        if (efxSounds)
                        {
                            SoundManager.instance.PlaySingle(efxSounds);
                        }

                        if (handHint)
                        {
                            handHint.GetComponent<HandHint>().HideSwipeHint();
                        }

                        GameObject tempMask = Instantiate(mask, hitPosition, Quaternion.identity);                        
                        tempMask.transform.SetParent(maskParent.transform);
                        
                    }
                }

                previousMousePosition = currentMousePosition;
            }
        }

        // Release handling runs in every mode, so the sound stops whenever the button goes up.
        if (Input.GetMouseButtonUp(0))
        {
            Debug.Log("mouse up");
            if (efxSounds)
            {
                SoundManager.instance.StopPlaySingle();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (handHint)
            {
                handHint.GetComponent<HandHint>().HideSwipeHint();
            }

        }
    }

    public void MaskingCompleted()
    {
        // Stops the sound first, because the button may still be held when the last mask lands.
        SoundManager.instance.StopPlaySingle();
     
        maskingCount = 0;
		// Start next tool

        if (nextTool != null)
        {
            nextTool.SendMessage(nextToolEvent);
        }

        else if (type == Type.Peeling)
        {

        }
    }

    /// <summary>
    /// Destroy is deferred until after the current frame's update. childCount therefore stays fixed
    /// while the loop walks forward, and every child is removed.
    /// </summary>
    public void ResetPeeling()
    {
        maskingCount = 0;

        for(int i = 0; i < maskParent.transform.childCount;i++)
        {
            Destroy(maskParent.transform.GetChild(i).gameObject);
        }
    }

}

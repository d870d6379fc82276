/*
 * Stirring handler that lets the player drag a spoon inside the area bounded by the BL and TR
 * transforms. While the spoon is moved over the bowl rectangle, it plays the first material's
 * Animator and jelly effect along with a looping drag sound, and it pauses them when the spoon is
 * outside the bowl or the pointer stops moving. The animation trigger fires once per arming, and
 * InitiateObject re-arms it and repositions the spoon.
 */
using DG.Tweening;
using System;
using UnityEngine;
[RequireComponent(typeof(BoxCollider2D))]
public class DragForSpoon : MonoBehaviour
{
    private Vector3 offset;
    private Vector3 currentPosition;
    [Space(5)]
    [Header("Bowl Positions")]
    public GameObject bowlPostionParent;


    private Transform bowlBL;
    private Transform bowlBR;
    private Transform bowlTR;
    private Transform bowlTL;
    /// <summary>
    /// Drag limits for the spoon itself, separate from the bowl corners used for the inside test.
    /// </summary>
    public Transform TR;
    public Transform BL;

    public GameObject[] materialInBowl;

    public Vector3 toolUpBowlPos;
    public bool IsDragWork = true;

    public string trigger;



    /// <summary>
    /// Guards the Animator trigger so it is set once, on the first in-bowl movement after each
    /// InitiateObject.
    /// </summary>
    bool triggered = true;
    [Space(5)]
    public AudioClip audioClip;

    public delegate void InitDelegate();
    public InitDelegate initDelegate;

    public event Action ActionDownEvent, ActionMoveEvent, ActionUpEvent;

    void Awake()
    {
        bowlBL = bowlPostionParent.transform.Find("BL");
        bowlBR = bowlPostionParent.transform.Find("BR");
        bowlTR = bowlPostionParent.transform.Find("TR");
        bowlTL = bowlPostionParent.transform.Find("TL");
    }

    void OnMouseDown()
    {
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        Cursor.visible = true;


        if (ActionDownEvent != null)
            ActionDownEvent();


    }

    void OnMouseDrag()
    {
        var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        var newPos = new Vector3(curPosition.x, curPosition.y, 4f);


        if (ActionMoveEvent != null)
            ActionMoveEvent();


        if (IsDragWork)
        {


            // Animation runs only on frames where the pointer has moved, so holding still mid-drag
            // freezes the stirring.
            if (currentPosition != Input.mousePosition)
            {
                currentPosition = Input.mousePosition;

                // Tested against the spoon's position before this frame's move is applied, so the
                // result lags one drag frame.
                bool isInBowl = gameObject.transform.position.x > bowlBL.transform.position.x
                    && gameObject.transform.position.y > bowlBL.transform.position.y
                    && gameObject.transform.position.x < bowlTR.transform.position.x
                    && gameObject.transform.position.y < bowlTR.transform.position.y;

                if (isInBowl)
                {
                    materialInBowl[0].GetComponent<Animator>().speed = 1f;
                    materialInBowl[0].GetComponent<_2dxFX_Jelly>().enabled = true;
                    if(triggered)
                    {
                        materialInBowl[0].GetComponent<Animator>().SetTrigger(trigger);
                        triggered = false;
                    }

                    if (audioClip)
                        SoundManager.instance.PlayMusicInDrag(audioClip);
                }
                else
                {
                    materialInBowl[0].GetComponent<Animator>().speed = 0;
                    materialInBowl[0].GetComponent<_2dxFX_Jelly>().enabled = false;

                    if (audioClip)
                        SoundManager.instance.StopPlaySingle();
                }

                // Example: with BL at x -2 and TR at x 3, a target x of 5 becomes 3; the computed
                // depth of 4 is dropped and z is set to 0.
                var clampedX = Mathf.Clamp(newPos.x, BL.position.x, TR.position.x);
                var clampedY = Mathf.Clamp(newPos.y, BL.position.y, TR.position.y);
                transform.position = new Vector3(clampedX, clampedY, 0);
            }
            else
            {
                materialInBowl[0].GetComponent<_2dxFX_Jelly>().enabled = false;
                materialInBowl[0].GetComponent<Animator>().speed = 0;
            }

        }
    }

    void OnMouseUp()
    {
        Cursor.visible = true;


        if (ActionUpEvent != null)
            ActionUpEvent();

     

        // Pauses the stirring animation and effect on release, so they never keep running while
        // the spoon is not held.
        if (materialInBowl[0].GetComponent<Animator>())
        {
            materialInBowl[0].GetComponent<Animator>().speed = 0;
            materialInBowl[0].GetComponent<_2dxFX_Jelly>().enabled = false;


        }



        if (audioClip)
            SoundManager.instance.StopPlaySingle();

    }

    /// <summary>
    /// Puts the spoon back at its start position, unlocks dragging and re-arms the trigger before
    /// notifying any initDelegate subscriber.
    /// </summary>
    public void InitiateObject()
    {
        gameObject.transform.DOLocalMove(toolUpBowlPos, 0.5f);
        IsDragWork = true;
        triggered = true;
        if (initDelegate != null)
            initDelegate();
    }
}

/*
 * Drags a single-target tool such as a packet. Once it is dropped inside the rectangle between the
 * area's BL and TR children, it runs a tween chain: move to targetPosition, rotate, play a
 * Type-specific effect, move or grow targetMaterial, rotate back, return home and notify nextTool.
 * Each stage starts from the OnComplete of the previous tween, and IsDragWork stays cleared from
 * the drop onward. Unlike the multi-target variant it handles one target, raises ActionUpEvent
 * only after a successful drop, and can fire an extra message just before the move. A
 * "Parent/Shadow" child, if present, is shown while the hint pulses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;



public class DragPacket : MonoBehaviour
{



    public delegate void InitDelegate();
    public InitDelegate initDelegate;

    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;

    [HideInInspector]
    public enum Turn
    {
        AmIFirst,
        AmILast,
        Middle
    };

    [HideInInspector]
    public enum ComPosition
    {
        oldPos=0,
        newPos=1
    };
    public Turn turn = Turn.Middle;
    /// <summary>
    /// Chooses whether TaskDone returns the tool to oldPos or to oldPosNew.
    /// </summary>
    public ComPosition comPosition;

    public enum TYPE
    {
        Type1,
        Type2,
        Type3,
        None
    };

    [HeaderAttribute("Type1 : Packet,Type2 : Salt,Type3 : Bowl")]
    public TYPE Type = TYPE.None;

    private Vector3 screenPoint;
    private Vector3 offset;

    Transform bowlBL, bowlBR, bowlTR, bowlTL;
    /// <summary>
    /// Failed drops always slide back to oldPos; oldPosNew is used only after the task, and only
    /// when comPosition is newPos.
    /// </summary>
    public Vector3 oldPos,oldPosNew;

    public GameObject area; // bowl with bowl pos inside

    public Vector3 targetRotation;
    public Vector3 targetPosition;
    public Vector3 targetScale;

    /// <summary>
    /// When true, the target material slides to targetMaterialPos; otherwise it scales to
    /// targetMaterialScale. Both take targetMaterialScaleTime.
    /// </summary>
    public bool isTrgtMatMove;
    public GameObject targetMaterial;
    public Vector3 targetMaterialScale;
    public float targetMaterialScaleTime;
    public Vector3 targetMaterialPos;

    public bool IsDragWork; // for toggling off when drag stop

    public GameObject nextTool;
    public string nextToolEvent; // mesg passed to next tool

    public GameObject bowlMaterial;
    public Vector3 bowlMaterialMove;

    public Sprite[] toolSprite;

    // PARTICLES & SOUND -----
    public ParticleSystem particles;
    public bool TESTMODE;
    public AudioClip audioClip;
    // -----------------------

    public bool EventJustBeforeDrag;
    /// <summary>
    /// When EventJustBeforeDrag is set, justBeforeDrag_EventName is sent to this object on a
    /// successful drop, before the move to the target begins.
    /// </summary>
    public GameObject justBeforeDrag_EventObj;
    public string justBeforeDrag_EventName;

    void Awake()
    {
        // The drop test reads only BL and TR, so area needs children with those names.
        bowlBL = area.transform.Find("BL");
        bowlBR = area.transform.Find("BR");
        bowlTR = area.transform.Find("TR");
        bowlTL = area.transform.Find("TL");
    }

    void Start()
    {
        // Only the first tool activates itself; the rest wait for a message from the previous
        // tool.
        if (turn == Turn.AmIFirst)
        {
            InitiateObject();
        }
    }

    void OnMouseDown()
    {
        if (!IsDragWork)
            return;

        // Stores the world-space gap between object and pointer, so the grab point stays under the
        // cursor during the drag.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        Cursor.visible = true;

        if (null != ActionDownEvent)
        {
            ActionDownEvent();
        }

        DeActivateTheHint();
    }

    void OnMouseDrag()
    {
        if (!IsDragWork)
            return;

        if (IsDragWork)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            // Depth is forced to 15 on every drag frame.
            var newPos = new Vector3(curPosition.x, curPosition.y, 15);
            transform.position = newPos;


            if (null != ActionMoveEvent)
            {
                ActionMoveEvent();
            }
        }
    }

    void OnMouseUp()
    {
        if (!IsDragWork)
            return;

        Cursor.visible = true;

        // The drop counts only when x and y lie strictly between the world positions of BL and TR.
        // Any failed comparison restarts the hint and returns the tool to oldPos, leaving dragging
        // enabled.
        if (gameObject.transform.position.x > bowlBL.transform.position.x)
        {
            if (gameObject.transform.position.y > bowlBL.transform.position.y)
            {
                if (gameObject.transform.position.x < bowlTR.transform.position.x)
                {
                    if (gameObject.transform.position.y < bowlTR.transform.position.y)
                    {

                        // Cleared first, so further clicks are ignored while the chain runs.
                        IsDragWork = false;

                        DeActivateTheHint();

                        if (EventJustBeforeDrag)
                        {
                            if (justBeforeDrag_EventObj)
                            {
                                justBeforeDrag_EventObj.SendMessage(justBeforeDrag_EventName);
                            }
                        }

                        // targetPosition is local, while the test above used world positions.
                        gameObject.transform.DOLocalMove(targetPosition, 0.5f).OnComplete(() =>
                        {
                            ObjectReachedTargetPosition();
                        });
                    }
                    else
                    {
                        ActivateTheHint();
                        gameObject.transform.DOLocalMove(oldPos, 0.5f);
                    }
                }
                else
                {
                    ActivateTheHint();
                    gameObject.transform.DOLocalMove(oldPos, 0.5f);
                }
            }
            else
            {
                ActivateTheHint();
                gameObject.transform.DOLocalMove(oldPos, 0.5f);
            }

        }
        else
        {
            ActivateTheHint();
            gameObject.transform.DOLocalMove(oldPos, 0.5f);
        }

    }

    void ObjectReachedTargetPosition()
    {
        if (Type == TYPE.None)
        {
            // Only tools with no Type are resized on arrival.
            gameObject.transform.DOScale(targetScale, 0.5f);
        }
        
        gameObject.transform.DOLocalRotate(targetRotation, 0.5f).OnComplete(() =>
        {
            ObjectReachedTargetRotation();
        });
    }

    void ObjectReachedTargetRotation()
    {
        // tweak animation based on tool type

        if (Type == TYPE.Type1)
        {
            StartCoroutine("ChangeSprites");
        }

        else if (Type == TYPE.Type2)
        {
            JumpTheBottle(targetMaterialScaleTime, 3);
        }

        else if (Type == TYPE.Type3)
        {
            if (bowlMaterial)
            {
                // Moves the bowl contents to bowlMaterialMove in local space instead of scaling
                // them.
                bowlMaterial.transform.DOLocalMove(bowlMaterialMove, targetMaterialScaleTime);
            }
        }
        else if (Type == TYPE.None)
        {

        }

        // Raised here, after the rotation, rather than on mouse release, so listeners hear only of
        // completed drops.
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }


        if (isTrgtMatMove)
        {
            // Either branch ends in TargetMaterialScaleCompleted, which continues the chain.
            targetMaterial.transform.DOLocalMove(targetMaterialPos, targetMaterialScaleTime).OnComplete(() =>
            {
                TargetMaterialScaleCompleted();
            });
        }
        else
        {
            targetMaterial.transform.DOScale(targetMaterialScale, targetMaterialScaleTime).OnComplete(() =>
            {
                TargetMaterialScaleCompleted();
            });
        }

        // In test mode no particles or sound start, and none are stopped later.
        if (TESTMODE)
        {

        }
        else
        {
            if (particles != null)
            {
                particles.Play();
            }
            if (audioClip != null)
            {
                SoundManager.instance.PlaySingle(audioClip);
            }
        }

    }

    void TargetMaterialScaleCompleted()
    {
        if (TESTMODE)
        {

        }
        else
        {
            if (particles != null)
            {
                particles.Stop();
            }
            if (audioClip != null)
            {
                SoundManager.instance.StopPlaySingle();
            }
        }

        // Ends the Type1 sprite cycle that ObjectReachedTargetRotation started by name.
        StopCoroutine("ChangeSprites");

        gameObject.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
        {
            TaskDone();
        });
    }

    void TaskDone()
    {
        // An untyped tool stays where the chain left it; typed tools slide home.
        if (Type == TYPE.None)
        {

        }
        else
        {
            if (comPosition == ComPosition.oldPos)
                gameObject.transform.DOLocalMove(oldPos, 0.5f);
            else
            {
                gameObject.transform.DOLocalMove(oldPosNew, 0.5f);
            }
        }

        // The handoff runs for every Type; only AmILast tools skip it.
        if (turn == Turn.Middle || turn == Turn.AmIFirst)
        {

            if (nextTool != null)
            {
                // SendMessage invokes the method named by nextToolEvent on the components of
                // nextTool.
                nextTool.SendMessage(nextToolEvent);
            }

        }
        else if (turn == Turn.AmILast)
        {
        }

    }


    // tween hint tool for tap activate 
    void ActivateTheHint()
    {
        // Finds the shadow child by path and shows it during the pulse.
        if (transform.Find("Parent/Shadow") != null)
            transform.Find("Parent/Shadow").gameObject.SetActive(true);

        // Shares tween id 1 with the other drag scripts, so stopping hints affects them all.
        gameObject.transform.DOPunchScale(new Vector3(.1f, .1f, .1f), .5f, 0, 0)
            .SetLoops(-1, LoopType.Yoyo)
            .SetId(1)
            .SetEase(Ease.Linear)
            .SetRelative(true);
    }

    void DeActivateTheHint()
    {
        // Kills every tween with id 1, then eases the object back to unit scale and hides the
        // shadow.
        DOTween.Kill(1);
        gameObject.transform.DOScale(Vector3.one, 0.25f);

        if (transform.Find("Parent/Shadow") != null)
            transform.Find("Parent/Shadow").gameObject.SetActive(false);
    }


    // start showing hints for the first tool or packet
    public void InitiateObject()
    {
        ActivateTheHint();

        // Dragging is switched on after the hint starts, so the tool can now be grabbed.
        IsDragWork = true;

        if (initDelegate != null)
        {
            initDelegate();
        }
    }


    IEnumerator ChangeSprites()
    {
        // Each sprite shows for 0.25 s. On the last one a new copy of the coroutine starts, so the
        // cycle repeats until it is stopped by name.
        for (int i = 0; i < toolSprite.Length; i++)
        {
            gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = toolSprite[i];
            yield return new WaitForSeconds(0.25f);
            if (i == toolSprite.Length - 1)
            {
                StartCoroutine("ChangeSprites");
            }
        }
    }


    void JumpTheBottle(float time, int loops)
    {
        // Example: targetMaterialScaleTime 3 with 3 loops gives three relative jumps of 1 s each,
        // ending about when the material tween does.
        float dur = time / loops;
        gameObject.transform.DOLocalJump(new Vector3(0, 0.5f, 0), 1, 1, dur).SetRelative(true).SetLoops(loops).SetEase(Ease.Linear);
    }

}

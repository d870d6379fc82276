/*
 * Drags a tool sprite with the mouse and, when it is dropped inside the rectangle spanned by the
 * area's BL and TR children, plays a tween chain that moves, rotates and animates it over one
 * target, grows the matching target material, then rotates it back. The chain runs OnMouseUp →
 * ObjectReachedTargetPosition → ObjectReachedTargetRotation → TargetMaterialScaleCompleted →
 * TaskDone, and each step starts from the previous tween's OnComplete. The shared index picks
 * entries from targetPosition and targetMaterial, so one tool can serve several targets in turn
 * before it hands control to nextTool through SendMessage. IsDragWork gates all mouse input and is
 * cleared while the chain runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;



public class DragMultipleObjs : MonoBehaviour
{
    /// <summary>
    /// Invoked from InitiateObject after the hint starts and dragging is enabled.
    /// </summary>
    public delegate void InitDelegate();
    public InitDelegate initDelegate;

    /// <summary>
    /// Raised on press, on each drag frame and on release. The release event fires before the drop
    /// test, so listeners hear of it whether or not the drop lands.
    /// </summary>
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
    /// <summary>
    /// Only AmIFirst activates itself in Start. AmIFirst and Middle hand off to nextTool after the
    /// last target; AmILast does not.
    /// </summary>
    public Turn turn = Turn.Middle;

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

    /// <summary>
    /// Looked up by child name in Awake. The drop test reads only BL and TR, so area needs children
    /// with those names.
    /// </summary>
    Transform bowlBL, bowlBR, bowlTR, bowlTL;
    public Vector3 oldPos;

    public GameObject area; // bowl with bowl pos inside

    public Vector3 targetRotation;
    /// <summary>
    /// Indexed by index together with targetMaterial, so it needs at least as many entries as
    /// targetMaterial.
    /// </summary>
    public Vector3[] targetPosition;
    public Vector3 targetScale;

    public GameObject[] targetMaterial;
    public Vector3 targetMaterialScale;
    public float targetMaterialScaleTime;
    /// <summary>
    /// Counts finished targets. TaskDone advances it, and it chooses the next targetPosition and
    /// targetMaterial entry.
    /// </summary>
    int index;

    /// <summary>
    /// Set by InitiateObject, and by TaskDone when targets remain. It is cleared on a successful
    /// drop so the tool cannot be grabbed mid-animation.
    /// </summary>
    public bool IsDragWork; // for toggling off when drag stop

    public GameObject nextTool;
    public string nextToolEvent; // mesg passed to next tool

    public GameObject bowlMaterial;
    public Vector3 bowlMaterialScale; // actual final scale for fill bowl

    public Sprite[] toolSprite;

    // PARTICLES & SOUND -----
    public ParticleSystem particles;
    public bool TESTMODE;
    public AudioClip audioClip;
    // -----------------------

    void Awake()
    {
        bowlBL = area.transform.Find("BL");
        bowlBR = area.transform.Find("BR");
        bowlTR = area.transform.Find("TR");
        bowlTL = area.transform.Find("TL");
    }

    void Start()
    {
        if (turn == Turn.AmIFirst)
        {
            // Other tools start inert and wait for a SendMessage from the previous tool.
            InitiateObject();
        }
    }

    void OnMouseDown()
    {
        if (!IsDragWork)
            return;

        // Stores the gap between the object and the pointer's world position, so the object keeps
        // its grab point instead of snapping its centre to the cursor.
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
            // Depth is pinned to 15 whatever the pointer gives, which keeps the dragged tool on a
            // fixed layer.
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

        if (null != ActionUpEvent)
        {
            ActionUpEvent();
        }

        // Uses strict comparisons against the world positions of BL (lower-left) and TR
        // (upper-right): the drop succeeds only if x and y both lie strictly between them. Every
        // failing branch pulses the hint again and slides the tool back to oldPos.
        if (gameObject.transform.position.x > bowlBL.transform.position.x)
        {
            if (gameObject.transform.position.y > bowlBL.transform.position.y)
            {
                if (gameObject.transform.position.x < bowlTR.transform.position.x)
                {
                    if (gameObject.transform.position.y < bowlTR.transform.position.y)
                    {

                        IsDragWork = false;

                        DeActivateTheHint();
                        // Target positions are local coordinates, while the drop test above uses
                        // world positions.
                        gameObject.transform.DOLocalMove(targetPosition[index], 0.5f).OnComplete(() =>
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
            // Only untyped tools are resized on arrival; typed tools keep their scale.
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
            // Started by name so TargetMaterialScaleCompleted can stop it by the same name.
            StartCoroutine("ChangeSprites");
        }

        else if (Type == TYPE.Type2)
        {
            // Three hops, spread across the material's grow time.
            JumpTheBottle(targetMaterialScaleTime, 3);
        }

        else if (Type == TYPE.Type3)
        {
            if (bowlMaterial)
            {
                // SetRelative makes the tween add bowlMaterialScale to the bowl's current scale,
                // so each completed target grows the bowl further.
                bowlMaterial.transform.DOScale(bowlMaterialScale, targetMaterialScaleTime).SetRelative(true);
            }
        }

        else if (Type == TYPE.None)
        {

        }

        // Its OnComplete drives the rest of the chain, so the tool waits here for
        // targetMaterialScaleTime whatever its Type.
        targetMaterial[index].transform.DOScale(targetMaterialScale, targetMaterialScaleTime).OnComplete(() =>
        {
            TargetMaterialScaleCompleted();
        });

        // Test mode skips the particles and sound, both here and where they would be stopped.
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
                // The matching StopPlaySingle call comes in TargetMaterialScaleCompleted.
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

        // Ends the sprite cycle for Type1; for other types nothing is running under that name.
        StopCoroutine("ChangeSprites");

        gameObject.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
        {
            TaskDone();
        });
    }



    void TaskDone()
    {
        // Example with two target materials: the first pass leaves index at 1, which differs from
        // Length, so the tool returns to oldPos and can be dragged again. The second pass makes
        // index 2, which equals Length, so the tool moves to local (50, 50, 0) and signals
        // nextTool.
        index++;

        // An untyped tool still advances index, but it neither returns nor re-enables dragging.
        if (Type == TYPE.None)
        {

        }
        else if (index == targetMaterial.Length)
        {
            gameObject.transform.DOLocalMove(new Vector3(50f, 50f), 0.5f);

            if (turn == Turn.Middle || turn == Turn.AmIFirst)
            {
                if (nextTool != null)
                {
                    // SendMessage calls the method named by nextToolEvent on the components of
                    // nextTool.
                    nextTool.SendMessage(nextToolEvent);
                }
            }
            else if (turn == Turn.AmILast)
            {
            }
        }
        else
        {
            gameObject.transform.DOLocalMove(oldPos, 0.5f);
            IsDragWork = true;
        }

    }


    // tween hint tool for tap activate 
    void ActivateTheHint()
    {
        // Pulse tagged with id 1; DeActivateTheHint kills every tween with that id, so hints on
        // other tools share it.
        gameObject.transform.DOPunchScale(new Vector3(.1f, .1f, .1f), .5f, 0, 0)
             .SetLoops(-1, LoopType.Yoyo)
             .SetId(1)
             .SetEase(Ease.Linear)
             .SetRelative(true);
    }

    void DeActivateTheHint()
    {
        // Kills by id, so every tween tagged 1 stops, not just this object's pulse; the object
        // then eases back to unit scale.
        DOTween.Kill(1);
        gameObject.transform.DOScale(Vector3.one, 0.25f);
    }


    // start showing hints for the first tool or packet
    public void InitiateObject()
    {
        ActivateTheHint();
        // Enabled after the hint starts, so the tool can now be grabbed.
        IsDragWork = true;

        if (initDelegate != null)
        {
            initDelegate();
        }
    }


    IEnumerator ChangeSprites()
    {
        // Shows each sprite for 0.25 s on the first child's SpriteRenderer. On the last sprite it
        // starts a fresh copy, so the sequence loops until StopCoroutine("ChangeSprites") is
        // called.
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
        // Example: a grow time of 1.5 s with 3 loops gives 0.5 s per hop; each hop is relative to
        // where the tween starts.
        float dur = time / loops;
        gameObject.transform.DOLocalJump(new Vector3(0, 0.5f, 0), 1, 1, dur).SetRelative(true).SetLoops(loops).SetEase(Ease.Linear);
    }

}

/*
 * Lets a 2D object be dragged by the mouse. While the mouse keeps moving, it plays an Animator on
 * a separate material object, and freezes that animation when the mouse rests. Awake finds corner
 * children under bowlPostionParent, and the BL and TR corners bound the bowl rectangle. That test
 * runs only on release. Inside the rectangle the object stays put with the material animation
 * frozen; outside, the object tweens back to oldPosInScene. InitiateObject re-enables dragging and
 * calls initDelegate.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public class DragForVelna : MonoBehaviour
{
    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;
    private Vector3 screenPoint;
    private Vector3 offset;

    [Space(5)]
    [Header("Bowl Positions")]
    public GameObject bowlPostionParent;
    Transform bowlBL;
    Transform bowlBR;
    Transform bowlTR;
    Transform bowlTL;
    /// <summary>
    /// Local position, relative to the parent, that the object tweens back to when it is dropped
    /// outside the bowl.
    /// </summary>
    public Vector3 oldPosInScene;

    [Space(5)]
    public GameObject nextTool;
    public string nextToolEvent;
    public Vector3 toolUpBowlPos;

    public GameObject material; // to initiate animation
    public string trigger;      // to trigger animation

    public float minY;  // I m not using it anymore
    public float maxY;  // I m not using it anymore

    [Space(5)]
    public AudioClip audioClip;

    public InitDelegate initDelegate;

    /// <summary>
    /// When false, dragging neither moves the object nor drives the animation, and release skips
    /// the bowl test. The three events still fire either way.
    /// </summary>
    public bool isDragWork = true;

    /// <summary>
    /// OnMouseUp reads bowlBL and bowlTR, so those children must exist, since Find returns null for
    /// a missing one.
    /// </summary>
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

        // fire action down event
        if (ActionDownEvent != null)
            ActionDownEvent();
    }

    void OnMouseDrag()
    {
        var mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        var curentPos = Camera.main.ScreenToWorldPoint(mousePoint) + offset;
        var pos = new Vector3(curentPos.x, curentPos.y, 4);

        // fire action moving event
        if (ActionMoveEvent != null)
            ActionMoveEvent();

        if (isDragWork)
        {
            // Uses curentPos directly, so the depth comes from ScreenToWorldPoint plus the offset
            // rather than a fixed value.
            transform.position = curentPos;

            // While the mouse is moving, the Animator runs at speed 1 and the trigger is set again
            // on each such frame. Otherwise speed 0 holds the animation on its current frame.
            if (DetermineIsMouseMoving.MouseIsMoving())
            {
                // Unity's object test skips the Animator work when material is unassigned or
                // destroyed.
                if (material)
                {
                    material.GetComponent<Animator>().speed = 1;
                    material.GetComponent<Animator>().SetTrigger(trigger);
                }
            }
            else
            {
                if (material)
                    material.GetComponent<Animator>().speed = 0;
            }
        }
    }

    void OnMouseUp()
    {
        Cursor.visible = true;

        // fire action up event
        if (ActionUpEvent != null)
            ActionUpEvent();

        if (isDragWork)
        {

            // This is the same open rectangle as the pipe bag check, tested at the drop point.
            // With BL at (-2,-1) and TR at (2,1), a drop at (0,0.5) stays, while a drop at (0,1)
            // tweens back.
            if (gameObject.transform.position.x > bowlBL.transform.position.x)
            {
                if (gameObject.transform.position.y > bowlBL.transform.position.y)
                {
                    if (gameObject.transform.position.x < bowlTR.transform.position.x)
                    {
                        if (gameObject.transform.position.y < bowlTR.transform.position.y)
                        {
                            Debug.Log("In Area");
                            if (material)
                                material.GetComponent<Animator>().speed = 0;
                        }
                        else
                        {
                            // Each outside branch tweens back over 0.5 s. The material Animator's
                            // speed is left as it was.
                            gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);
                        }
                    }
                    else
                    {
                        gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);
                    }
                }
                else
                {
                    gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);
                }
            }
            else
            {
                gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);
            }
        }
    }

    /// <summary>
    /// Unlike the pipe bag version, this does not move the object. It only re-enables dragging and
    /// notifies initDelegate.
    /// </summary>
    public void InitiateObject()
    {
        isDragWork = true;

        if (initDelegate != null)
        {
            initDelegate();
        }
    }
    public delegate void InitDelegate();
}

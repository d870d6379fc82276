/*
 * Lets a 2D object be dragged with the mouse. It keeps the object at its grab offset and at depth
 * 4, and raises down, move and up events that other scripts can subscribe to. Awake finds corner
 * children under bowlPostionParent. On each drag frame the BL and TR corners decide whether the
 * object sits inside the bowl rectangle. Inside, OnClickPipebagParent runs before the move;
 * outside, the move is followed by pausing the "idPipebagAnim" tween, which release also does.
 * InitiateObject tweens the object to a fixed local position, re-enables dragging and calls the
 * optional initDelegate.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public class DragForPipebag : MonoBehaviour
{
    /// <summary>
    /// World-space gap between the object and the cursor at press time. It is added back on every
    /// drag frame so the object does not jump to the cursor.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Last screen mouse position handled while dragging. A drag frame with an unchanged mouse
    /// position skips both the bowl test and the move.
    /// </summary>
    Vector3 currentPosition;
    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;

    [Space(5)]
    [Header("Bowl Positions")]
    public GameObject bowlPostionParent;
    Transform bowlBL;
    Transform bowlBR;
    Transform bowlTR;
    Transform bowlTL;
    /// <summary>
    /// Only when this is true does OnMouseUpStopPipebagAnim stop the SoundManager sound.
    /// </summary>
    bool pipebagMouseDown;
    public OnCompleteMaterialScaleUp onCompleteMaterialScaleUp;

    [Space(5)]
    public GameObject nextTool;
    public string nextToolEvent;
    public bool isIAmFirst;
    public InitDelegate initDelegate;
    [Space(5)]
    public AudioClip audioClip;
    /// <summary>
    /// When false, OnMouseDrag still raises ActionMoveEvent but leaves the object where it is.
    /// InitiateObject sets it back to true.
    /// </summary>
    public bool IsDragWork = true;

    /// <summary>
    /// Find returns null for a missing child. OnMouseDrag reads bowlBL and bowlTR, so those two
    /// children must exist under bowlPostionParent.
    /// </summary>
    void Awake()
    {
        // get bowl positions
        bowlBL = bowlPostionParent.transform.Find("BL");
        bowlBR = bowlPostionParent.transform.Find("BR");
        bowlTR = bowlPostionParent.transform.Find("TR");
        bowlTL = bowlPostionParent.transform.Find("TL");
    }

    /// <summary>
    /// The offset is stored before ActionDownEvent fires, so subscribers see it already set.
    /// </summary>
    void OnMouseDown()
    {
        // grab position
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
        // The depth is forced to 4 whatever the camera conversion gives, so the bag keeps that
        // depth while dragged.
        var pos = new Vector3(curentPos.x, curentPos.y, 4);

        // fire action moving event
        if (ActionMoveEvent != null)
            ActionMoveEvent();
        
        if (IsDragWork)
        {
            if (currentPosition != Input.mousePosition)
            {
                currentPosition = Input.mousePosition;
                // The nested tests require BL.x < x < TR.x and BL.y < y < TR.y, using the position
                // from before this frame's move. With BL at (-2,-1) and TR at (2,1), a bag at
                // (0,0) is inside, while one at (3,0) or exactly at x = 2 is outside.
                if (gameObject.transform.position.x > bowlBL.transform.position.x)
                {
                    if (gameObject.transform.position.y > bowlBL.transform.position.y)
                    {
                        if (gameObject.transform.position.x < bowlTR.transform.position.x)
                        {
                            if (gameObject.transform.position.y < bowlTR.transform.position.y)
                            {
                                OnClickPipebagParent();
                                transform.position = pos;
                            }
                            else
                            {
                                transform.position = pos;
                                // Every outside branch moves the bag first and then pauses the
                                // animation tween.
                                OnMouseUpStopPipebagAnim();
                            }
                        }
                        else
                        {
                            transform.position = pos;
                            OnMouseUpStopPipebagAnim();
                        }
                    }
                    else
                    {
                        transform.position = pos;
                        OnMouseUpStopPipebagAnim();
                    }
                }
                else
                {
                    transform.position = pos;
                    OnMouseUpStopPipebagAnim();
                }
            }

        }

    }

    void OnMouseUp()
    {
        Cursor.visible = true;

        // fire action up event
        if (ActionUpEvent != null)
            ActionUpEvent();

        // Release pauses the tween whether or not the bag is over the bowl.
        OnMouseUpStopPipebagAnim();
    }

    // move pipe bag inside bag
    public void InitiateObject()
    {
        // Tweens to local (-1.5,0,0) relative to the parent over 0.5 s. IsDragWork and
        // initDelegate are set straight away, not when the tween ends.
        gameObject.transform.DOLocalMove(new Vector3(-1.5f, 0, 0), 0.5f);

        IsDragWork = true;

        if (initDelegate!=null)
        {
            initDelegate();
        }
    }
    public delegate void InitDelegate();

    public void OnClickPipebagParent()
    {
        
    }

    public void OnMouseUpStopPipebagAnim() // on mouse up stop default animation
    {
        if (pipebagMouseDown)
        {
            SoundManager.instance.StopPlaySingle();
        }

        // Pauses by string id, so only tweens given that id are affected. This runs on every
        // outside drag frame and on each release.
        DG.Tweening.DOTween.Pause("idPipebagAnim");
    }

    public delegate void OnCompleteMaterialScaleUp();

}

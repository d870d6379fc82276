/*
 * Lets a tray be dragged. When it is released inside the rectangle between the BL and TR children
 * of bowlPostionParent, it tweens to toopupPos, toopupScale and toopupRotation, then sends
 * nextToolEvent to nextTool with the tray as the argument. Press and release events always fire,
 * but movement and the drop test happen only while IsDragWork is true, and a successful drop
 * clears it. Failed drops slide back to oldPos and restart the pulsing hint.
 */
using UnityEngine;
using DG.Tweening;

public class DragTray : MonoBehaviour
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

    public Turn turn = Turn.Middle;

    private Vector3 screenPoint;
    private Vector3 offset;
    Camera camera;

    /// <summary>
    /// Starts true, unlike the other drag scripts, so the tray can be dragged even before
    /// InitiateObject runs.
    /// </summary>
    public bool IsDragWork = true;


    Transform bowlBL, bowlBR, bowlTR, bowlTL;

    [Header("Bowl Positions")]
    public GameObject bowlPostionParent; // bowl with bowl pos inside



    // tween hint tool for tap activate 
    void ActivateTheHint()
    {
        gameObject.transform.DOPunchScale(new Vector3(.1f, .1f, .1f), .5f, 0, 0)
            .SetLoops(-1, LoopType.Yoyo)
            .SetId(1)
            .SetEase(Ease.Linear)
            .SetRelative(true);
    }

    void DeActivateTheHint()
    {
        DOTween.Kill(1);
        gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
    }



    public Vector3 oldPos;

    // toopup position
    public Vector3 toopupPos;
    public Vector3 toopupScale;
    public Vector3 toopupRotation;

    public GameObject nextTool;
    public string nextToolEvent; // mesg passed to next tool


    void Awake()
    {
    }

    void Start()
    {
        if (turn == Turn.AmIFirst)
        {
            InitiateObject();
        }
    }

    /// <summary>
    /// Screen position of the pointer at the last frame that moved the tray, used to skip drag
    /// frames where the pointer has not changed.
    /// </summary>
    Vector3 currentPosition;

    void OnMouseDown()
    {
        // The offset keeps the tray's grab point under the pointer.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        Cursor.visible = true;

        if (null != ActionDownEvent)
        {
            ActionDownEvent();
        }
        Debug.Log(gameObject.name);
    }

    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // Depth is fixed at 4.
        var newPos = new Vector3(curPosition.x, curPosition.y, 4);

        // Raised on every drag frame, even when dragging is disabled or the pointer is still.
        if (null != ActionMoveEvent)
        {
            ActionMoveEvent();
        }


        // to detect drag, otherwise it triggers on touch down
        if (IsDragWork)
        {
            // The hint is stopped on each frame with movement, not on press.
            if (currentPosition != Input.mousePosition)
            {
                currentPosition = Input.mousePosition;
                DeActivateTheHint();
                transform.position = newPos;
            }
        }

    }

    void OnMouseUp()
    {

        Cursor.visible = true;

        // Raised on every release, before the IsDragWork check and regardless of its value.
        if (null != ActionUpEvent)
        {
            ActionUpEvent();
        }

        if (IsDragWork)
        {
            // Strict bounds: x and y must lie between the world positions of BL and TR. The
            // children are found by name on each release.
            if (gameObject.transform.position.x > bowlPostionParent.transform.Find("BL").transform.position.x)
            {
                if (gameObject.transform.position.y > bowlPostionParent.transform.Find("BL").transform.position.y)
                {
                    if (gameObject.transform.position.x < bowlPostionParent.transform.Find("TR").transform.position.x)
                    {
                        if (gameObject.transform.position.y < bowlPostionParent.transform.Find("TR").transform.position.y)
                        {
                            IsDragWork = false;
                            Debug.Log("InArea");

                            // Scale, rotation and move run together for 0.5 s; only the move's
                            // completion triggers TaskCompleted.
                            gameObject.transform.DOScale(toopupScale, 0.5f);
                            gameObject.transform.DOLocalRotate(toopupRotation, 0.5f);
                            gameObject.transform.DOLocalMove(toopupPos, 0.5f).OnComplete(() =>
                            {
                                TaskCompleted();
                            });


                            DeActivateTheHint();
                        }
                        else
                        {
                            gameObject.transform.DOLocalMove(oldPos, 0.5f);
                            ActivateTheHint();
                        }
                    }
                    else
                    {
                        gameObject.transform.DOLocalMove(oldPos, 0.5f);
                        ActivateTheHint();
                    }
                }
                else
                {
                    gameObject.transform.DOLocalMove(oldPos, 0.5f);
                    ActivateTheHint();
                }
            }
            else
            {
                gameObject.transform.DOLocalMove(oldPos, 0.5f);
                ActivateTheHint();
            }
        }

    }


    public void InitiateObject()
    {
        ActivateTheHint();

        IsDragWork = true;

        if (initDelegate != null)
        {
            initDelegate();
        }
    }

    void TaskCompleted()
    {
        if (nextTool != null)
        {
            // Passes the tray itself as the message argument. Unlike the other drag scripts, there
            // is no turn check here.
            nextTool.SendMessage(nextToolEvent, gameObject);
        }
    }
}

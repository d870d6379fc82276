/*
 * Drives a two-stage drag of one object between two rectangular target areas. First the player
 * drops it inside area1. It then scales and moves to toopupPos and messages nextTool with
 * firstTaskCompleteEvent. Next the player drops it inside area2, after which it returns to oldPos
 * and sends secondTaskCompleteEvent. A miss sends the object back to where the current stage began
 * and restarts the looping punch-scale hint. IsDragWork gates both dragging and drop checks, and
 * taskNumCompleted selects the stage.
 */
using UnityEngine;
using DG.Tweening;

public class DragDual : MonoBehaviour 
{

	private Vector3 screenPoint;
	private Vector3 offset;
	new private Camera camera;
    private Vector3 currentPosition;

    public Vector3 oldPos, toopupPos, toopupScale;
    public GameObject nextTool;
    public string firstTaskCompleteEvent;
    public string secondTaskCompleteEvent;

    [Header("Bowl Positions") ]
    public GameObject area1Parent;
    public GameObject area2Parent;
    /// <summary>
    /// Only the BL and TR corners are used, as the lower and upper bounds of each area.
    /// </summary>
    private Transform bowlBL, bowlBR, bowlTR, bowlTL, bowlBL2, bowlBR2, bowlTR2, bowlTL2;

   public delegate void InitDelegate();
    public InitDelegate initDelegate;

    private int taskNumCompleted=0;
    public bool IsDragWork = true;

    private void Awake()
    {
        bowlBL = area1Parent.transform.Find("BL");
        bowlBR = area1Parent.transform.Find("BR");
        bowlTR = area1Parent.transform.Find("TR");
        bowlTL = area1Parent.transform.Find("TL");

        bowlBL2 = area2Parent.transform.Find("BL");
        bowlBR2 = area2Parent.transform.Find("BR");
        bowlTR2 = area2Parent.transform.Find("TR");
        bowlTL2 = area2Parent.transform.Find("TL");
    }
    void OnMouseDown()
	{
        // The offset keeps the grab point under the pointer, so the object does not jump to centre
        // itself on the cursor.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        Cursor.visible = true;

        if (ActionDownEvent != null)
            ActionDownEvent();

        Debug.Log(this.gameObject.name);

    }

	void OnMouseDrag()
	{
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // Z is fixed at 4 while dragging.
        Vector3 newPos = new Vector3(curPosition.x, curPosition.y, 4f);

        if (ActionMoveEvent != null)
            ActionMoveEvent();

        if (IsDragWork)
        {
            // currentPosition holds the last screen pointer position. The object moves and the
            // hint stops only on frames where the pointer actually moved.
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

        if (ActionUpEvent != null)
            ActionUpEvent();

        if (IsDragWork)
        {
            if(taskNumCompleted == 0)
            {
                // The bounds are strict. With BL at (-2, -1) and TR at (2, 1), a drop at (1.5,
                // 0.5) counts but a drop at (2, 0) does not.
                if (gameObject.transform.position.x > bowlBL.transform.position.x && gameObject.transform.position.y > bowlBL.transform.position.y
                  && gameObject.transform.position.x < bowlTR.transform.position.x && gameObject.transform.position.y < bowlTR.transform.position.y)
                {
                    // Dragging stays off until the tween finishes and FirstTaskCompleted turns it
                    // back on, so the object cannot be grabbed mid-move.
                    IsDragWork = false;

                    Debug.Log("InArea");

                    gameObject.transform.DOScale(toopupScale, 0.5f);
                    gameObject.transform.DOLocalMove(toopupPos, 0.5f).OnComplete(() => {
                        FirstTaskCompleted();

                    });

                    DeActivateTheHint();

                }
                else
                {
                    gameObject.transform.DOLocalMove(oldPos, 0.5f);
                    ActivateTheHint();

                }

            }
            else if(taskNumCompleted == 1)
            {
                if (gameObject.transform.position.x > bowlBL2.transform.position.x && gameObject.transform.position.y > bowlBL2.transform.position.y
                  && gameObject.transform.position.x < bowlTR2.transform.position.x && gameObject.transform.position.y < bowlTR2.transform.position.y)
                {
                    IsDragWork = false;

                    Debug.Log("InArea");

                    gameObject.transform.DOScale(toopupScale, 0.5f);

                    // A success in the second stage returns the object to oldPos, its starting
                    // point. IsDragWork is not turned back on afterwards, so the object stays put
                    // unless InitiateObject is called.
                    gameObject.transform.DOLocalMove(oldPos, 0.5f).OnComplete(() => {
                        SecondTaskCompleted();

                    });

                    DeActivateTheHint();

                }
                else
                {
                    // A miss in the second stage returns the object to toopupPos, where the first
                    // stage left it.
                    gameObject.transform.DOLocalMove(toopupPos, 0.5f);
                    ActivateTheHint();

                }
            }
        }


    }

    void ActivateTheHint()
    {
        // Id 1 is shared, so DOTween.Kill(1) stops this hint on every DragDual at once.
        transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 0, 0f).SetLoops(-1, LoopType.Yoyo).SetId(1).SetEase(Ease.Linear).SetRelative();

    }

    void DeActivateTheHint()
    {
        DOTween.Kill(1);

        // Killing leaves the scale mid-punch, so it is tweened back to one.
        transform.DOScale(Vector3.one, 0.25f);
    }

    /// <summary>
    /// Starts the hint and enables dragging, then runs any registered initDelegate callbacks.
    /// </summary>
    public void InitiateObject()
    {
        ActivateTheHint();
        IsDragWork = true;


        if (initDelegate != null)
        {
            initDelegate();
        }

    }

    void FirstTaskCompleted()
    {
        IsDragWork = true;
        taskNumCompleted = 1;
        if (nextTool != null)
        {
            // The dragged object is passed as the message argument, so the receiver can tell which
            // object finished.
            nextTool.SendMessage(firstTaskCompleteEvent,this.gameObject);
        }
    }
    void SecondTaskCompleted()
    {
        if (nextTool != null)
        {
            nextTool.SendMessage(secondTaskCompleteEvent, this.gameObject);
        }
    }
    public event System.Action ActionDownEvent, ActionMoveEvent, ActionUpEvent;
}

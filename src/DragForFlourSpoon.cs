/*
 * Drag-and-drop handler for a spoon that is dropped over a bowl and then runs one chained tween
 * sequence per drop: it lifts, tilts and empties, rights itself and returns home. On release,
 * OnMouseUp tests the spoon against the rectangle spanned by the bowl's "BL" and "TR" children; a
 * hit starts TiltObj, and a miss tweens the spoon back to oldPosInScene. Each step's OnComplete
 * callback starts the next one, ending in CallNext, which advances spoonTurnCount. isDragWork is
 * cleared for the whole sequence and set again only when the spoon has been refilled, so input is
 * ignored meanwhile. After the last step in matPosStepsInBowl, control passes to nextTool through
 * SendMessage.
 */
using DG.Tweening;
using System;
using UnityEngine;
[RequireComponent(typeof(BoxCollider2D))]
public class DragForFlourSpoon : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    private Camera camera;
    public Vector3 oldPosInScene;
    [Space(5)]
    [Header("Bowl Positions")]
    public GameObject bowlPostionParent;


    /// <summary>
    /// Corner markers found by name in Awake; only BL and TR are read, as the lower-left and
    /// upper-right of the drop rectangle.
    /// </summary>
    private Transform bowlBL;
    private Transform bowlBR;
    private Transform bowlTR;
    private Transform bowlTL;

    private Vector3 posUpBowl;

    [Space(5)]
    public bool isIAmFirst;

    public GameObject matInSpoon;
    public Vector3 matScaleInSpoon;
    public GameObject matInBowl;
    public Vector3[] matPosStepsInBowl;
    public GameObject matofSpoonBowl;
    public Vector3[] matPosStepsofSpoonBowl;

    public Vector3 toolUpSpoonPosition;
    public Vector3 toolUpSpoonRotation;

    [Space(5)]
    public ParticleSystem particleSystem;

    [Space(5)]
    public AudioClip audioClip;

    public bool isPlayMusicAndParticles;

    public GameObject nextTool;
    public string nextToolEvent;

    public GameObject handHint;

    /// <summary>
    /// Index of the current pour into both step arrays; it grows by one per completed pour and
    /// returns to 0 only through ResetCount.
    /// </summary>
    private int spoonTurnCount;
         

    public bool isDragWork = true;

    public event Action ActionDownEvent, ActionMoveEvent, ActionUpEvent;

    void Awake()
    {
        bowlBL = bowlPostionParent.transform.Find("BL");
        bowlBR = bowlPostionParent.transform.Find("BR");
        bowlTR = bowlPostionParent.transform.Find("TR");
        bowlTL = bowlPostionParent.transform.Find("TL");
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }
    void Start()
    {      
    }


    void OnMouseDown()
    {
        // Offset from the pointer to the spoon, kept so the spoon does not jump to centre on the
        // cursor while dragged.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        


        Cursor.visible = true;




        if (ActionDownEvent != null)
            ActionDownEvent();

        if (handHint)
            handHint.GetComponent<HandHint>().HideSwipeHint();
    }


    void OnMouseDrag()
    {
        var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // Depth is pinned at 4 regardless of the camera conversion.
        var newPos = new Vector3(curPosition.x, curPosition.y, 4f);

        {
            if (ActionMoveEvent != null)
                ActionMoveEvent();

            // The move event still fires while dragging is locked; only the position update is
            // skipped.
            if (isDragWork)
                transform.position = newPos;

        }

    }

    void OnMouseUp()
    {
        Cursor.visible = true;




        if (ActionUpEvent != null)
            ActionUpEvent();


        if (isDragWork)
        {
            // Drop counts as inside only when strictly between BL and TR on both axes; a spoon
            // exactly on an edge returns home.
            if (gameObject.transform.position.x > bowlBL.transform.position.x)
            {
                if (gameObject.transform.position.y > bowlBL.transform.position.y)
                {
                    if (gameObject.transform.position.x < bowlTR.transform.position.x)
                    {
                        if (gameObject.transform.position.y < bowlTR.transform.position.y)
                        {

                            gameObject.transform.DOLocalMove(toolUpSpoonPosition, 1f).OnComplete(() =>
                            {
                                TiltObj(toolUpSpoonRotation);

                            }); ;
                            // Locks further drags until CallNext refills the spoon, so a second
                            // drop cannot start a parallel sequence.
                            isDragWork = false;
                            if (handHint)
                                handHint.GetComponent<HandHint>().HideSwipeHint();

                            return;
                        }
                    }
                }

            }
            gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);
            if (handHint)
                handHint.GetComponent<HandHint>().ShowSwipeHint();

            return;

        }
    }

    public void TiltObj(Vector3 targetRotation)
    {
        


        // LocalAxisAdd adds the rotation to the current one; TiltBackToNormal later tweens to zero
        // rather than subtracting it, so the spoon ends at zero local rotation.
        gameObject.transform.DOLocalRotate(targetRotation, .5f, RotateMode.LocalAxisAdd).OnComplete(() => { PlayTiltingSound(); bakingInToBowl(); });
    }
    void bakingInToBowl()
    {
        if (isPlayMusicAndParticles)
        {
            if(particleSystem)
            particleSystem.Play();
        }
        // Moves the bowl contents to the position for this pour; with three steps, pours 0, 1 and
        // 2 use entries 0, 1 and 2.
        matInBowl.transform.DOLocalMove(matPosStepsInBowl[spoonTurnCount], 0.5f).OnComplete(TiltBackToNormal);
        matInSpoon.transform.DOScale(Vector3.zero, .5f);
    }

    void TiltBackToNormal()
    {

        if (isPlayMusicAndParticles)
        {
            if(particleSystem)
            particleSystem.Stop();
            SoundManager.instance.StopPlaySingle();
        }


        gameObject.transform.DOLocalRotate(Vector3.zero, .5f).OnComplete(OutOfTheScene);
    }

    void OutOfTheScene()
    {
        gameObject.transform.DOLocalMove(oldPosInScene, 0.5f).OnComplete(CallNext);
    }

    /// <summary>
    /// Example with matPosStepsInBowl of length 3: after the third pour the count becomes 3,
    /// matches the length, and the spoon hands off to nextTool instead of refilling.
    /// </summary>
    void CallNext()
    {
        Debug.Log("4");
        spoonTurnCount++;
        if (spoonTurnCount == matPosStepsInBowl.Length)
        {
            gameObject.transform.DOLocalMove(oldPosInScene, 0.5f);

            if (nextTool)
                nextTool.SendMessage(nextToolEvent);

            return;
        }

        if (handHint)
            handHint.GetComponent<HandHint>().ShowSwipeHint();

        // Uses the already-incremented count, so matPosStepsofSpoonBowl needs an entry for every
        // index below matPosStepsInBowl's length.
        matofSpoonBowl.transform.DOLocalMove(matPosStepsofSpoonBowl[spoonTurnCount], 0.5f);
        // Dragging is re-enabled only once the refill scale tween finishes.
        matInSpoon.transform.DOScale(Vector3.one, .5f).OnComplete(() => { isDragWork = true; });
    }
    public void PlayTiltingSound()
    {
        if (isPlayMusicAndParticles)
            SoundManager.instance.PlaySingle(audioClip);
    }

    /// <summary>
    /// Lets the pour sequence be run again from the first step.
    /// </summary>
    public void ResetCount()
    {
        spoonTurnCount = 0;
    }


}

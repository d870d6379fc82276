/*
 * Lets a knife be dragged once it is enabled, driving a cutting animation on targetMaterial while
 * it is inside the area rectangle. On every release it returns the knife to oldPos. Input is
 * ignored until InitiateObject sets IsDragWork; Start calls it when isInstantiate is set.
 * InitiateObject also starts a looping punch-scale hint with tween id 1, and pressing or releasing
 * pauses that hint and rescales the knife. GetAnimLenghtTime looks up a clip's length by name on
 * any object's Animator.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class DragKnife : MonoBehaviour
{
    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;
    private Vector3 screenPoint;
    private Vector3 offset;

    Transform bowlBL;
    Transform bowlBR;
    Transform bowlTR;
    Transform bowlTL;
    /// <summary>
    /// Local position the knife tweens back to on every release, wherever it was dropped.
    /// </summary>
    public Vector3 oldPos;
    public GameObject area;
    public GameObject targetMaterial;
    public bool isInstantiate;

    public string triggerName;
    [HideInInspector]
    public bool IsDragWork;

    public string[] clipNames;

    public ParticleSystem particles;
    [Space(5)]
    public AudioClip audioClip;

    public InitDelegate initDelegate;

    /// <summary>
    /// area must be assigned, and OnMouseDrag needs its BL and TR children.
    /// </summary>
    private void Awake()
    {
        bowlBL = area.transform.Find("BL");
        bowlBR = area.transform.Find("BR");
        bowlTR = area.transform.Find("TR");
        bowlTL = area.transform.Find("TL");
    }
	
    /// <summary>
    /// Start runs after this object's Awake, so the corner lookups are already done before the hint
    /// starts and initDelegate runs.
    /// </summary>
    private void Start()
    {
        if (isInstantiate)
            InitiateObject();
    }

    void OnMouseDown()
    {
        if (!IsDragWork)
            return;

        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        Cursor.visible = true;

        // fire action down event
        if (ActionDownEvent != null)
            ActionDownEvent();

        // Picking the knife up stops the hint at once.
        DeActivateTheHint();
    }

	void OnMouseDrag()
	{
        if (!IsDragWork)
			return;
        
        if (IsDragWork)
        {
            var mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            var curentPos = Camera.main.ScreenToWorldPoint(mousePoint) + offset;
            // The knife is drawn at a fixed depth of 15 while dragged.
            var pos = new Vector3(curentPos.x, curentPos.y, 15);
            transform.position = pos;

            // fire action moving event
            if (ActionMoveEvent != null)
                ActionMoveEvent();

            // Unlike the pipe bag, the knife moves first and the rectangle test uses the new
            // position. With BL at (-2,-1) and TR at (2,1), a knife at (1,0) starts the cut, while
            // one at (2.5,0) freezes it.
            if (gameObject.transform.position.x > bowlBL.transform.position.x)
            {
                if (gameObject.transform.position.y > bowlBL.transform.position.y)
                {
                    if (gameObject.transform.position.x < bowlTR.transform.position.x)
                    {
                        if (gameObject.transform.position.y < bowlTR.transform.position.y)
                        {
                            // When triggerName is null or empty, being inside changes nothing, so
                            // the Animator keeps whatever speed it last had.
                            if (!string.IsNullOrEmpty(triggerName))
                            {
                                targetMaterial.GetComponent<Animator>().speed = 1;
                                targetMaterial.GetComponent<Animator>().SetTrigger(triggerName);
                            }
                        }
                        else
                            targetMaterial.GetComponent<Animator>().speed = 0;
                    }
                    else
                        targetMaterial.GetComponent<Animator>().speed = 0;
                }
                else
                    targetMaterial.GetComponent<Animator>().speed = 0;
            }
            else
                targetMaterial.GetComponent<Animator>().speed = 0;
        }
    }

	void OnMouseUp()
	{
        if (!IsDragWork)
            return;

        Cursor.visible = true;

        // fire action up event
        if (ActionUpEvent != null)
            ActionUpEvent();

        // Release freezes the cut animation wherever the knife is.
        targetMaterial.GetComponent<Animator>().speed = 0;

        DeActivateTheHint();

        // The knife returns to oldPos over 0.5 s after every release.
        gameObject.transform.DOLocalMove(oldPos, 0.5f);
	}

    void ActivateTheHint()
    {
        // Punches the scale by 0.1 per axis over 0.5 s, with no vibrato or elasticity, and loops
        // forever as a yoyo. Id 1 is what DeActivateTheHint pauses.
        gameObject.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f),0.5f,0,0f).SetId(1).SetLoops(-1, LoopType.Yoyo).SetRelative().SetEase(Ease.Linear);
    } 

    void DeActivateTheHint()
    {
        // DOTween.Pause(1) pauses every tween with id 1, not just this knife's. DOScale then eases
        // the scale back to one over 0.25 s.
        DOTween.Pause(1);
        gameObject.transform.DOScale(Vector3.one, 0.25f);
    }

    public void InitiateObject()
    {
        // Each call starts another hint tween with the same id.
        ActivateTheHint();
        IsDragWork = true;

        if (initDelegate != null)
        {
            initDelegate();
        }
    }
    public delegate void InitDelegate();

    /// <summary>
    /// Scans the clips of the object's runtime controller. It returns the length in seconds of the
    /// last clip whose name equals clipName exactly, or 0 if none match. The object needs an
    /// Animator with a controller assigned.
    /// </summary>
    public float GetAnimLenghtTime(GameObject animator, string clipName)
    {
        float time = 0;
        Animator ac = animator.GetComponent<Animator>();
        var animationClips = ac.runtimeAnimatorController.animationClips;
        foreach (var ani in animationClips)
            if (ani.name.Equals(clipName))
                time = ani.length;
        return time;
    }
}

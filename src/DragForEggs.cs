/*
 * Handles dragging an egg onto a bowl area and playing its crack sequence. A drop inside the
 * rectangle between the bowl's BL and TR children moves the egg to toolUpBowlPos. A coroutine then
 * flashes eggLayers in turn, grows materialInBowl to full scale and sends the egg back to
 * oldPosInScene. CallNext then messages nextTool unless isThisLast is set, and moves the egg away
 * to local (50, 50, 50). An egg with isIAmFirst set starts itself; the others wait for
 * InitiateObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The mouse callbacks below need a collider, and this attribute makes Unity add a BoxCollider2D
/// along with the component.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class DragForEggs : MonoBehaviour 
{

	private Vector3 screenPoint;
	private Vector3 offset;
	public bool isDragWork;


	private int waterComplete, oilComplete;

	[Header("Bowl Positions"),Space(5)]
	public GameObject bowlPostionParent;
	private Transform bowlBL, bowlBR, bowlTR, bowlTL;

	public Vector3 oldPosInScene;
	private Vector3 posUpBowl;

	private int totalTurns = 0;

	public delegate void InitDelegate();
	public InitDelegate initDelegate;

	[Space(5)]
	public GameObject nextTool;
	public string nextToolEvent;
	public bool isIAmFirst;

	public GameObject materialInBowl;
	public Vector3 toolUpBowlPos;


	[Space(5)]
	public GameObject[] eggLayers;
	public bool isThisLast;

	[Space(5)]
	public AudioClip audioClip;

	private void Awake()
	{
		bowlBL = bowlPostionParent.transform.Find ("BL");
		bowlBR = bowlPostionParent.transform.Find ("BR");
		bowlTR = bowlPostionParent.transform.Find ("TR");
		bowlTL = bowlPostionParent.transform.Find ("TL");



	}

	private void Start()
	{
		if (isIAmFirst)
		{
			InitiateObject ();
		}
	}


	void OnMouseDown()
	{
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3( Input.mousePosition.x,  Input.mousePosition.y, 0));
		Cursor.visible = true;

		if (ActionDownEvent != null)
			ActionDownEvent ();
		
		// Grabbing stops the hint only while dragging is enabled.
		if (isDragWork)
		{
			DeActivateTheHint ();
		}

	}
	void OnMouseDrag()
	{
		Vector3 curScreenPoint = new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		Vector3 newPos = new Vector3(curPosition.x, curPosition.y, 4f);

		if (ActionMoveEvent != null)
			ActionMoveEvent ();

		if (isDragWork)
		{
			transform.position = newPos;
		}

	}


	void OnMouseUp()
	{
		Cursor.visible = true;
		if (ActionUpEvent != null)
			ActionUpEvent ();

		if (isDragWork)
		{
			if (gameObject.transform.position.x > bowlBL.transform.position.x && gameObject.transform.position.y > bowlBL.transform.position.y
				&& gameObject.transform.position.x < bowlTR.transform.position.x && gameObject.transform.position.y < bowlTR.transform.position.y) {

				// Dragging is switched off at once, so the egg cannot be grabbed during the
				// one-second move or the crack sequence.
				gameObject.transform.DOLocalMove (toolUpBowlPos, 1f).OnComplete (CrackTheEgg);

				isDragWork = false;
				DeActivateTheHint ();

			} else
			{
				gameObject.transform.DOLocalMove (oldPosInScene, 0.5f);
				ActivateTheHint ();
			}
		}


	}





	void CrackTheEgg()
	{
		StartCoroutine (Co_CrackEgg());
	}

	/// <summary>
	/// Needs at least three eggLayers. Each step hides all layers and shows one, so layers 0, 1 and
	/// 2 appear for 0.2 seconds each, followed by a 0.2 second pause with none shown.
	/// </summary>
	IEnumerator Co_CrackEgg()
	{
		for (int i = 0; i < eggLayers.Length; i++)
		{
			eggLayers [i].SetActive (false);
		}

		eggLayers [0].SetActive (true);

		yield return new WaitForSeconds (0.2f);

		for (int i = 0; i < eggLayers.Length; i++)
		{
			eggLayers [i].SetActive (false);
		}

		eggLayers [1].SetActive (true);

		yield return new WaitForSeconds (0.2f);

		for (int i = 0; i < eggLayers.Length; i++)
		{
			eggLayers [i].SetActive (false);
		}

		eggLayers [2].SetActive (true);

		yield return new WaitForSeconds (0.2f);

		eggLayers [2].SetActive (false);



		yield return new WaitForSeconds (0.2f);

		// The bowl content grows to full scale while the egg heads back, and the two tweens run
		// together.
		materialInBowl.transform.DOScale (Vector3.one, 0.5f);

		OutOfTheScene ();

	}


	void OutOfTheScene()
	{
		gameObject.transform.DOLocalMove (oldPosInScene, 0.5f).OnComplete (CallNext);
	}

	void CallNext()
	{
		if (isThisLast)
		{
		} 
		else
		{
			
			if (nextTool) 
			{
				nextTool.SendMessage (nextToolEvent);
			}
		}
		// Runs whether or not isThisLast is set, moving the finished egg far away in local space.
		gameObject.transform.DOLocalMove (new Vector3( 50f, 50f,50f), 0.5f);
	}

	void ActivateTheHint()
	{
		// The string id "salt" is shared by every DragForEggs, so stopping one hint stops them
		// all.
		transform.DOPunchScale (new Vector3 (0.1f,0.1f,0.1f), 0.5f, 0, 0f).SetLoops (-1, LoopType.Yoyo).SetId ("salt").SetEase (Ease.Linear).SetRelative ();

	}

	void DeActivateTheHint()
	{
		DOTween.Kill ("salt");

		transform.DOScale (Vector3.one, 0.25f);
	}

	/// <summary>
	/// Enables dragging and the hint, then runs any registered initDelegate callbacks. Start calls
	/// it only when isIAmFirst is set.
	/// </summary>
	public void InitiateObject()
	{
		Debug.Log ("InitiateObject");


		ActivateTheHint ();
		isDragWork = true;

		if (initDelegate != null)
		{
			initDelegate ();
		}

	}


	public event System.Action ActionDownEvent, ActionMoveEvent, ActionUpEvent;

}

/*
 * Runs a three-part mixing scene whose sections Task1, Task2 and Task3 slide in and out along
 * local X. Task1 brings tools in one at a time through CallNextTool and then the jug and first
 * spoon. Task2 steps through task2tools with CallNextTask2Tool as the hand wash, shaving foam and
 * white glue steps end, and each of those containers switches from dragging to tapping or holding
 * before it flies off upward. The shaving foam is a hold action: the press and release handlers
 * flip a flag that Update polls, and a tween id lets the pour pause and resume. Each spoon
 * completion reveals the next section's button, and OnClickLoadScene hides the screen behind a
 * loading overlay and an interstitial before loading the coloring scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PSM_Mob_Scene1Manager : MonoBehaviour {

	/// <summary>
	/// Order matters: CallNextTool slides in tools[0], then tools[1], and on its third call brings
	/// in the jug and spoon instead of reading tools[2].
	/// </summary>
	public GameObject[] tools;
	/// <summary>
	/// CallNextTask2Tool increments before it indexes, so it never initiates slot 0; slots 1 to 3
	/// are read as DragTray, slot 4 is skipped, and later slots are read as DragPacket.
	/// </summary>
	public GameObject[] task2tools;
	public GameObject rays;

	/// <summary>
	/// Counts the Task1 tools already brought in; at 2 it stops growing, and every later call
	/// repeats the jug and spoon move.
	/// </summary>
	private int toolIndex;
	private int task2ToolIndex;
	Vector3 shavingCreamPos = new Vector3 (-0.744f, -0.474f, 0f);
	/// <summary>
	/// Local target that Hand-Wash-Layer moves to when the hand wash is tapped.
	/// </summary>
	Vector3 handwashPos = new Vector3(0.167f, -0.888f, 0f);
	Vector3 cornPos = new Vector3 (0f, -0.41f, 0f);
	/// <summary>
	/// Set while the foam is held; Update reads it every frame.
	/// </summary>
	bool isShavingFoamWork;
	/// <summary>
	/// Selects which glue layer the next tap fills: 0, 1 and 2 each fill one layer. Any tap after
	/// the third only raises the count.
	/// </summary>
	int whiteGlueClickCount;

	/// <summary>
	/// Calling CallNextTool here puts the first tool on screen at load. PlayerPrefs.GetInt returns
	/// 0 for a missing key, so the skip button stays hidden unless the flag was stored as 1.
	/// </summary>
	void Start () {
		CallNextTool ();

        if (PlayerPrefs.GetInt("DirectSelectionScene") == 1)
        {
            GameObject.Find("BtnSkip").GetComponent<BtnInOutManager>().BtnInn();
        }
    }


	void Update () {
		// Each frame the flag is set, the particle and sound are restarted; the 5 second tween is
		// started only while none with its id is alive, and pause or play act on it by that id.
		if (isShavingFoamWork == true) 
		{
            GameObject.Find("ShavingFoamParent").transform.GetChild(2).GetComponent<ParticleSystem>().Play();
            SoundManager.instance.PlayMusicInDrag(SoundManager.instance.shavingFoam);
			if (!DOTween.IsTweening("IdShavingCread"))
			GameObject.Find("Shaving-Cream-Layer").transform.DOLocalMove(new Vector3(-0.744f,-0.53f),5f).SetId("IdShavingCread").SetEase(Ease.Linear).OnComplete(() => {

                // Runs once the 5 second pour finishes. OnMouseUpShavingFoam also stops the sound
                // and pauses the finished tween, and ShavingFoamComplted then advances Task2.
                GameObject.Find("ShavingFoamParent").transform.GetChild(2).GetComponent<ParticleSystem>().Stop();
                isShavingFoamWork = false;
				OnMouseUpShavingFoam();
				ShavingFoamComplted(); 
			});
		} 
	}

	/// <summary>
	/// Trace: Start moves tools[0] to x -2.85, initiates it and sets the index to 1. The next call
	/// does the same for tools[1] and sets it to 2. The third call only slides JugParent to x 0 and
	/// Spoon1Parent to y 0.5.
	/// </summary>
	public void CallNextTool(){		
		if (toolIndex == 2) {
			GameObject.Find ("JugParent").transform.DOLocalMoveX(0f,0.5f);
			GameObject.Find ("Spoon1Parent").transform.DOLocalMoveY(0.5f,0.5f);
			return;
		}

		tools[toolIndex].transform.DOLocalMoveX (-2.85f, 0.5f);
		tools[toolIndex].GetComponent<DragPacket> ().InitiateObject();
		toolIndex++;
	}

	/// <summary>
	/// Trace: the first call makes the index 1 and initiates that tray. Calls that reach 2 and 3 do
	/// the same. At 4 it returns before any slide, and from 5 onward it initiates a packet. Every
	/// case except 4 slides the tool to x 3.7.
	/// </summary>
	public void CallNextTask2Tool(){		
		Debug.Log (task2ToolIndex);
		task2ToolIndex++;
		if (task2ToolIndex == 1 || task2ToolIndex == 2 || task2ToolIndex == 3)
		{
			task2tools [task2ToolIndex].GetComponent<DragTray> ().InitiateObject();
		}
		else if (task2ToolIndex == 4) {
			return;
		}
		else {
			task2tools [task2ToolIndex].GetComponent<DragPacket> ().InitiateObject();
		}
		task2tools[task2ToolIndex].transform.DOLocalMoveX (3.7f, 0.5f);
	}

	/// <summary>
	/// Turns the hand wash from a dragged tray into a tapped button by enabling the button
	/// component and destroying its DragTray.
	/// </summary>
	public void InitHandWash(){
		GameObject.Find ("HandWashParent").GetComponent<tk2dButtonMobin>().enabled = true;
		Destroy (GameObject.Find ("HandWashParent").GetComponent<DragTray> ());
		GameObject.Find ("ClickHandHint").GetComponent<HandHint> ().ShowClickHint ();
	}

	/// <summary>
	/// The collider is switched off first so later taps don't repeat the pour. The layer fills over
	/// 0.5 s, the bottle turns upright after 0.5 s and leaves upward after 1 s, while the next
	/// Task2 tool is called at once.
	/// </summary>
	public void OnClickHandWash(GameObject obj){
		obj.GetComponent<BoxCollider> ().enabled = false;		
		SoundManager.instance.PlaySingle(SoundManager.instance.drop);
		GameObject.Find ("Hand-Wash-Layer").transform.DOLocalMove (handwashPos, 0.5f);
		GameObject.Find ("HandWashParent").transform.DORotate (new Vector3 (0f, 0f, 0f), 0.5f).SetDelay (0.5f);
		GameObject.Find ("HandWashParent").transform.DOLocalMoveY (15f, 0.5f).SetDelay (1f);
		GameObject.Find ("HandWashParent/Particle").GetComponent<ParticleSystem> ().Play ();
		GameObject.Find ("ClickHandHint").GetComponent<HandHint> ().HideClickHint ();
		CallNextTask2Tool ();
	}

	/// <summary>
	/// Child 1 is made visible here. Child 2 holds the foam particle that Update and the release
	/// handler start and stop.
	/// </summary>
	public void InitShavingFoam(){
		GameObject.Find ("ShavingFoamParent").transform.GetChild (1).gameObject.SetActive (true);
		Destroy (GameObject.Find ("ShavingFoamParent").GetComponent<DragTray> ());
		Destroy (GameObject.Find ("ShavingFoamParent").GetComponent<BoxCollider> ());
		GameObject.Find ("ClickHandHint").GetComponent<HandHint> ().ShowClickHint ();
	}

	/// <summary>
	/// On the first press no tween with this id exists yet, so Play has nothing to resume and
	/// Update creates it. On later presses this resumes the paused pour.
	/// </summary>
	public void OnMouseDownShavingFoam(){
		
		Debug.Log ("OnMouseDownShavingFoam");
		isShavingFoamWork = true;
		DOTween.Play ("IdShavingCread");

	}

	/// <summary>
	/// Pausing rather than killing the tween lets the next press continue from the current
	/// position, so the 5 s total counts only held time.
	/// </summary>
	public void OnMouseUpShavingFoam(){
		SoundManager.instance.StopPlaySingle();
        GameObject.Find("ShavingFoamParent").transform.GetChild(2).GetComponent<ParticleSystem>().Stop();

        Debug.Log ("OnMouseUpShavingFoam");
		isShavingFoamWork = false;
		DOTween.Pause ("IdShavingCread");
	}

	/// <summary>
	/// Same drag-to-tap switch as InitHandWash, but for the glue bottle and its own hint.
	/// </summary>
	public void InitWhiteGlue(){
		Destroy (GameObject.Find ("WhiteGlueParent").GetComponent<DragTray> ());
		GameObject.Find ("WhiteGlueParent").GetComponent<tk2dButtonMobin> ().enabled = true;
		GameObject.Find ("WhiteGlueHandHint").GetComponent<HandHint> ().ShowClickHint ();
	}

	/// <summary>
	/// Three taps fill three glue layers. The third tap also sends the bottle away: it turns at 0.5
	/// s and rises at 1 s. After that the bowl and spoon slide in at 1.5 s, once the bottle has
	/// cleared.
	/// </summary>
	public void OnClickWhiteGlue(){
		
		if (whiteGlueClickCount == 0) {
			SoundManager.instance.PlaySingle(SoundManager.instance.drop);
			GameObject.Find ("BowlParent/Materials/White-Glue-Layer").transform.DOScale (Vector3.one, .5f);
			GameObject.Find ("WhiteGlueParent/Particle").GetComponent<ParticleSystem> ().Play ();
		}
		else if (whiteGlueClickCount == 1) {
			SoundManager.instance.PlaySingle(SoundManager.instance.drop);
			GameObject.Find ("BowlParent/Materials/White-Glue-Layer (1)").transform.DOScale (Vector3.one, .5f);
			GameObject.Find ("WhiteGlueParent/Particle").GetComponent<ParticleSystem> ().Play ();
		}
		else if (whiteGlueClickCount == 2) {
            SoundManager.instance.PlaySingle(SoundManager.instance.drop);
            GameObject.Find ("WhiteGlueParent/Particle").GetComponent<ParticleSystem> ().Play ();
			GameObject.Find ("BowlParent/Materials/White-Glue-Layer (2)").transform.DOScale (Vector3.one, .5f);
			GameObject.Find ("WhiteGlueParent").transform.DORotate (new Vector3 (0f, 0f, 0f), 0.5f).SetDelay (0.5f);
			GameObject.Find ("WhiteGlueParent").transform.DOLocalMoveY (15f, 0.5f).SetDelay (1f);
			GameObject.Find ("WhiteGlueParent").transform.DOLocalMoveY (15f, 0.5f).SetDelay (1f);
			GameObject.Find ("WhiteGlueHandHint").GetComponent<HandHint>().HideClickHint();

			GameObject.Find ("BowlParent").transform.DOLocalMoveX(0f,0.5f).SetDelay(1.5f);
			GameObject.Find ("SpoonParent").transform.DOLocalMoveX(0f,0.5f).SetDelay(1.5f);
        }

		// The count rises after the branch, so it records taps even after the third.
		whiteGlueClickCount++;
	}

	/// <summary>
	/// Reached only from the completion callback of the shaving tween in Update, after the release
	/// handler has run.
	/// </summary>
	void ShavingFoamComplted(){
        GameObject.Find ("ShavingFoamParent").transform.DORotate (new Vector3 (0f, 0f, 0f), 0.5f).SetDelay (0.5f);
		GameObject.Find ("ShavingFoamParent").transform.DOLocalMoveY (15f, 0.5f).SetDelay (1f);
		GameObject.Find ("ClickHandHint").GetComponent<HandHint> ().HideClickHint ();
		CallNextTask2Tool ();
	}

	/// <summary>
	/// Destroying SimpleDrag stops the first spoon from being dragged again before BtnTask2
	/// appears.
	/// </summary>
	public void Spoon1Complted(){
		
        SoundManager.instance.PlaySingle(SoundManager.instance.yeahSound);
        Debug.Log("Spoon1Complted");
        Destroy(GameObject.Find("Spoon1Parent").GetComponent<SimpleDrag>());
        GameObject.Find("BtnTask2").GetComponent<BtnInOutManager>().BtnInn();
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Ends Task2: the spoon stops dragging and flies off, the loose materials are hidden, and the
    /// jelly effect is removed from the mixing animation.
    /// </summary>
    public void Spoon2Complted()
    {
        Debug.Log("Spoon2Complted");
        SoundManager.instance.PlaySingle(SoundManager.instance.yeahSound);
        GameObject.Find("BtnTask3").GetComponent<BtnInOutManager>().BtnInn();
        Destroy(GameObject.Find("SpoonParent").GetComponent<DragForSpoon>());
        GameObject.Find("SpoonParent").transform.DOLocalMoveY(15f, 0.5f);
        GameObject.Find("Task2/BowlParent/Materials").SetActive(false);
        Destroy(GameObject.Find("Task2/BowlParent/MixingAnim").GetComponent<_2dxFX_Jelly>());
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
    }


    /// <summary>
    /// Task3 slides to x 0 and Task2 slides off to x 15 over the same 0.5 s.
    /// </summary>
    public void OnClickBtnTask3(GameObject obj){
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
		GameObject.Find ("Task3").transform.DOLocalMoveX (0f, 0.5f);
		GameObject.Find ("Task2").transform.DOLocalMoveX (15f, 0.5f);
	}

	/// <summary>
	/// The 1.5 s delay lets earlier tweens finish before the second bowl and spoon slide in.
	/// </summary>
	public void BorexJugComplted(){
		GameObject.Find ("BowlParent2").transform.DOLocalMoveX(0f,0.5f).SetDelay(1.5f);
		GameObject.Find ("SpoonParent2").transform.DOLocalMoveX(0f,0.5f).SetDelay(1.5f);
	}

	/// <summary>
	/// Closes Task3 the same way Spoon2Complted closes Task2. It also reveals BtnNext and the rays.
	/// </summary>
	public void Spoon3Complted(){
        SoundManager.instance.PlaySingle(SoundManager.instance.yeahSound);
        Debug.Log("Spoon3Complted");
        GameObject.Find("BtnNext").GetComponent<BtnInOutManager>().BtnInn();
        Destroy(GameObject.Find("SpoonParent2").GetComponent<DragForSpoon>());
        GameObject.Find("SpoonParent2").transform.DOLocalMoveY(15f, 0.5f);
        GameObject.Find("Task3/BowlParent2/Materials").SetActive(false);
        Destroy(GameObject.Find("Task3/BowlParent2/MixingAnim").GetComponent<_2dxFX_Jelly>());
		rays.SetActive (true);
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
    }

	/// <summary>
	/// Same swap as OnClickBtnTask3, one section earlier.
	/// </summary>
	public void OnClickBtnTask2(GameObject obj){
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BtnInOutManager>().BtnOut();
		GameObject.Find ("Task2").transform.DOLocalMoveX (0f, 0.5f);
		GameObject.Find ("Task1").transform.DOLocalMoveX (15f, 0.5f);
	}

	public void OnClickLoadSelectionScene(GameObject obj){

        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("PSM_Mob_PoopLayers4");
    }

	public void OnClickLoadScene(GameObject obj){

        obj.GetComponent<BtnInOutManager>().BtnOut();
        StartCoroutine(ShowInter());
        
	}
    /// <summary>
    /// Timing: the overlay fades in over 0.1 s, then the interstitial is requested, then the
    /// fade-out starts at 0.5 s. The scene loads at about 1.5 s, while the 1.4 s fade-out is still
    /// running.
    /// </summary>
    IEnumerator ShowInter()
    {
        GameObject loading = Instantiate(Resources.Load("LoadingCanvas/LoadingCanvas") as GameObject);
        loading.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);
        yield return new WaitForSeconds(0.1f);
        AdsHandler.Instance.ShowIntestitialAdmob();
        yield return new WaitForSeconds(0.4f);
        loading.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("PSM_Mob_SlimeColoring2");
    }

}

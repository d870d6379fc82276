/*
 * Runs a coloring scene in four rounds, one for each color. Picking a color in the sidebar hides
 * that button, stores its name in nameOfColor and sets up the drop, particle and final slime look.
 * The bottle is dragged in, then tapped to pour, and the spoon stirs with a trigger chosen by the
 * same name. ColorMixingCompleted counts down colorCount: the first three rounds reset the bowl
 * and bottle and bring the sidebar back, and the fourth shows the finished bowls and the Next
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class PSM_Mob_SlimeColorManager : MonoBehaviour {

	public GameObject bottle;
	public Sprite[] spriteBottles;
	public GameObject bowl;
	/// <summary>
	/// Index 0 is Blue, 1 Purple, 2 Red and 3 Yellow, here, in dropTextures, in spriteFinalSlime
	/// and in triggerColorMixing.
	/// </summary>
	public Sprite[] spriteSlimeDrops;
	public Sprite[] spriteFinalSlime;
	public GameObject slimeDrop;
	public GameObject spoonParent;
	public GameObject sidebar;
	public Texture[] dropTextures;
    public GameObject rays;

	/// <summary>
	/// Local positions that the bowl and bottle slide to when a color is picked.
	/// </summary>
	Vector3 bowlInPos = new Vector3(-3f,0.2f,0f);
	Vector3 bottleInPos = new Vector3(3.5f,0.25f,0f);

	/// <summary>
	/// Animator trigger names given to the spoon, in the same color order as the sprite arrays.
	/// </summary>
	string[] triggerColorMixing = new string[]{"PlayBlue","PlayPurple","PlayRed","PlayYellow"};
	/// <summary>
	/// Set from the picked button's GameObject name; later steps match it against the four color
	/// names.
	/// </summary>
	string nameOfColor;
	/// <summary>
	/// Rounds left. Completions at 4, 3 and 2 reset the bowl and count down, and the completion at
	/// 1 finishes the scene, so four colors are mixed in all.
	/// </summary>
	int colorCount = 4;

	ParticleSystem.MainModule mainModule;
	/// <summary>
	/// Fetched on each pick. Setting its material's mainTexture changes the look of the drops
	/// poured from the bottle.
	/// </summary>
	ParticleSystemRenderer particleSystemRenderer;

	void Start () {
		mainModule = bottle.transform.Find ("DropParticle").GetComponent<ParticleSystem> ().main;
        if (PlayerPrefs.GetInt("DirectSelectionScene") == 1)
        {
            GameObject.Find("BtnSkip").GetComponent<BtnInOutManager>().BtnInn();
        }
    }
	
	void Update () {
		
	}

	/// <summary>
	/// The picked button is hidden so each color can be chosen only once. currentSelectedGameObject
	/// still points at that object after SetActive(false), which is why the name and Image are read
	/// from it afterwards. A name matching none of the four leaves the drop, slime and particle
	/// looks unchanged.
	/// </summary>
	public void OnClickSelectBottle(){
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        EventSystem.current.currentSelectedGameObject.SetActive (false);
		nameOfColor = EventSystem.current.currentSelectedGameObject.gameObject.name;
		sidebar.GetComponent<HorizonBarManager> ().SetOutX ();
		bottle.transform.DOLocalMove (bottleInPos, 0.5f);
		bottle.GetComponent<DragTray> ().InitiateObject ();
		bowl.transform.DOLocalMove (bowlInPos,0.5f);
		GameObject.Find ("HandHintBottle").GetComponent<HandHint> ().ShowSwipeHint ();
		particleSystemRenderer = bottle.transform.Find ("DropParticle").GetComponent<ParticleSystemRenderer> ();

		if (nameOfColor == "Blue") {
			slimeDrop.GetComponent<SpriteRenderer> ().sprite = spriteSlimeDrops[0];
			bowl.transform.Find ("Materials/Mixture/Mixing").GetComponent<SpriteRenderer> ().sprite = spriteFinalSlime[0];
			particleSystemRenderer.material.mainTexture = dropTextures [0];
		} else if (nameOfColor == "Purple") {
			slimeDrop.GetComponent<SpriteRenderer> ().sprite = spriteSlimeDrops[1];
			bowl.transform.Find ("Materials/Mixture/Mixing").GetComponent<SpriteRenderer> ().sprite = spriteFinalSlime[1];
			particleSystemRenderer.material.mainTexture = dropTextures [1];
		} else if (nameOfColor == "Red") {
			slimeDrop.GetComponent<SpriteRenderer> ().sprite = spriteSlimeDrops[2];
			bowl.transform.Find ("Materials/Mixture/Mixing").GetComponent<SpriteRenderer> ().sprite = spriteFinalSlime[2];
			particleSystemRenderer.material.mainTexture = dropTextures [2];
		} else if (nameOfColor == "Yellow") {
			slimeDrop.GetComponent<SpriteRenderer> ().sprite = spriteSlimeDrops[3];
			bowl.transform.Find ("Materials/Mixture/Mixing").GetComponent<SpriteRenderer> ().sprite = spriteFinalSlime[3];
			particleSystemRenderer.material.mainTexture = dropTextures [3];
		}
			
		// The bottle takes the sprite of the button that was picked.
		bottle.GetComponent<SpriteRenderer> ().sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image> ().sprite; 
	}

	/// <summary>
	/// Once the bottle has been dragged into place, it turns into a tap button and the swipe hint
	/// gives way to the click hint.
	/// </summary>
	public void OnCompleteBottle(){

		bottle.GetComponent<tk2dButtonMobin> ().enabled = true;
		GameObject.Find ("HandHintBottle").GetComponent<HandHint> ().HideSwipeHint ();
		GameObject.Find ("HandHintBottleClick").GetComponent<HandHint> ().ShowClickHint ();
	}

	/// <summary>
	/// Tapping twice is blocked by switching off the collider. The drop grows in the bowl, the
	/// bottle turns upright after 0.5 s and rises after 1 s. When it has gone, the bowl centers,
	/// its animator restarts at Idle, and the spoon is prepared with the trigger for the current
	/// color.
	/// </summary>
	public void OnClickColorBottle(GameObject obj){
        SoundManager.instance.PlaySingle(SoundManager.instance.drop);
        obj.GetComponent<BoxCollider> ().enabled = false;
		GameObject.Find ("HandHintBottleClick").GetComponent<HandHint> ().HideClickHint ();
		bowl.transform.Find ("Materials/Drop").DOScale (Vector3.one, .5f);
		bottle.transform.DOLocalRotate (new Vector3 (0f, 0f, 0f), 0.5f).SetDelay (0.5f);
		bottle.transform.Find ("DropParticle").GetComponent<ParticleSystem> ().Play ();
		bottle.transform.DOLocalMoveY (10f, 0.5f).SetDelay (1f).OnComplete(()=>{
			
			bowl.transform.DOLocalMoveX (0f, 0.5f);
			
			bowl.transform.Find ("Materials").GetComponent<Animator> ().enabled = true;
			bowl.transform.Find ("Materials").GetComponent<Animator> ().Play ("Idle");
			spoonParent.GetComponent<DragForSpoon> ().InitiateObject ();
			spoonParent.transform.DOLocalMove(new Vector3(0f,0f,0f),0.5f);
			spoonParent.transform.DOLocalMove (new Vector3 (0f, 0f, 0f), 0.5f);
			if (nameOfColor == "Blue") {
				spoonParent.GetComponent<DragForSpoon> ().trigger = triggerColorMixing [0];
			} else if (nameOfColor == "Purple") {
				spoonParent.GetComponent<DragForSpoon> ().trigger = triggerColorMixing [1];
			} else if (nameOfColor == "Red") {
				spoonParent.GetComponent<DragForSpoon> ().trigger = triggerColorMixing [2];
			} else if (nameOfColor == "Yellow") {
				spoonParent.GetComponent<DragForSpoon> ().trigger = triggerColorMixing [3];
			}

		});
	}

	/// <summary>
	/// Sends the bowl and spoon off screen and stops the spoon dragging and the mixing animation
	/// before the round is judged.
	/// </summary>
	public void ColorMixingCompleted(){

		bowl.transform.DOLocalMoveX (-16f, 0.5f);
		spoonParent.GetComponent<DragForSpoon> ().IsDragWork = false;
		spoonParent.transform.DOLocalMove (new Vector3 (10f, 0f, 0f), 0.5f);
		bowl.transform.Find ("Materials").GetComponent<Animator> ().enabled = false;

		if (colorCount > 1) {
			SoundManager.instance.PlayCheeringSound();
			GameObject.Find ("ParStar (1)").GetComponent<ParticleSystem> ().Play ();
			sidebar.GetComponent<HorizonBarManager> ().SetInX ();
			// Resets for the next round: Mixture becomes opaque, Mixing goes fully transparent,
			// and the drop shrinks to nothing almost at once. The bottle returns to drag mode with
			// its button off and its collider back on.
			bowl.transform.Find ("Materials/Mixture").GetComponent<SpriteRenderer> ().color = new Color(1f,1f,1f,1f);
			bowl.transform.Find ("Materials/Mixture/Mixing").GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
			bowl.transform.Find ("Materials/Drop").transform.DOScale (Vector3.zero, 0.01f);
			bottle.GetComponent<tk2dButtonMobin> ().enabled = false;
			bottle.GetComponent<BoxCollider> ().enabled = true;
			Debug.Log ("Reset");
			colorCount--;
		} else {
			Debug.Log ("Complted");
            SoundManager.instance.PlayCheeringSound();
            rays.SetActive(true);
            GameObject.Find ("ParStar (1)").GetComponent<ParticleSystem> ().Play ();
			GameObject.Find ("BtnNext").GetComponent<BtnInOutManager> ().BtnInn();
			// The four finished bowls jump into place one after another, each 0.25 s after the
			// previous one.
			GameObject.Find ("FinalBowlParent (1)").transform.DOLocalJump (new Vector3 (1f, 1.31f, 0f), 1f, 1, 0.5f);
			GameObject.Find ("FinalBowlParent (2)").transform.DOLocalJump (new Vector3 (-3.78f, 1.31f, 0f), 1f, 1, 0.5f).SetDelay(0.25f);
			GameObject.Find ("FinalBowlParent (3)").transform.DOLocalJump (new Vector3 (3.519998f, -1.53f, 0f), 1f, 1, 0.5f).SetDelay(0.5f);
			GameObject.Find ("FinalBowlParent (4)").transform.DOLocalJump (new Vector3 (-1.26f, -1.53f, 0f), 1f, 1, 0.5f).SetDelay(0.75f);



		}

	}

	/// <summary>
	/// Returns to the selection scene, PSM_Mob_PoopLayers4, without a loading overlay.
	/// </summary>
	public void OnClickLoadSelectionScene(GameObject obj){
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager> ().BtnOut ();
		SceneManager.LoadScene("PSM_Mob_PoopLayers4");
	}

	/// <summary>
	/// Loads the next scene, PSM_Mob_PipebagFilling3, straight after hiding the button.
	/// </summary>
	public void OnClickLoadScene(GameObject obj){
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager> ().BtnOut ();
		SceneManager.LoadScene("PSM_Mob_PipebagFilling3");
	}
}

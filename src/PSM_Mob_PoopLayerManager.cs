/*
 * Runs a layered shape-building activity with a piping bag, then a shape and face picker. Choosing
 * a color dresses the bag, sets the current layer's sprite and slides the bag in. Half a second
 * later the PipebagParent's PipebagManager may take input. When the layer animation reports
 * completion, the bag slides out, poopCount advances and the shared mask moves up to reveal the
 * next layer, until four layers are done. Task buttons then open the color and face bars, whose
 * clicks spawn sprites that replace the previous pick, with the face parented to the current
 * shape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PSM_Mob_PoopLayerManager : MonoBehaviour
{
	public GameObject pipebagParent;
	public Sprite[] spriteMatBluePipebag;
	public Sprite[] spriteMatPurplePipebag;
	public Sprite[] spriteMatRedPipebag;
	public Sprite[] spriteMatYellowPipebag;
	public GameObject pipebagSelectionPanel;

	public GameObject poopMakingParent;
	public GameObject[] poopLayers;
	public GameObject[] poopMaskLayers;
	public Sprite[] poopLayer1Sprites;
	public Sprite[] poopLayer2Sprites;
	public Sprite[] poopLayer3Sprites;
	public Sprite[] poopLayer4Sprites;
	public Sprite[] tipSprites;
	public int poopCount;

	/// <summary>
	/// Bag target positions, one per layer and indexed by poopCount, so the bag sits higher for
	/// each layer; only indices 0 to 3 exist.
	/// </summary>
	Vector3[] pipebagInPos = { new Vector3(-0.08f, 2.01f, 0f), new Vector3(-0.08f, 2.49f, 0f), new Vector3(-0.08f, 2.9f, 0f), new Vector3(-0.08f, 3.51f, 0f) };
	/// <summary>
	/// Off-screen spot the bag slides to between layers.
	/// </summary>
	Vector3 pipebagOutPos = new Vector3(15f, 2.01f, 0f);
	/// <summary>
	/// Mask positions indexed by poopCount; only the first mask object is moved through them, one
	/// step per finished layer.
	/// </summary>
	Vector3[] poopMaskPos = { new Vector3(-0.004f, -0.96f, 0f), new Vector3(-0.004f, -0.45f, 0f), new Vector3(-0.004f, 0.27f, 0f), new Vector3(-0.004f, 0.919f, 0f) };

	public GameObject prefabPoop;
	GameObject oldPoop;
	GameObject oldFace;
	GameObject newPoop;
	public GameObject rays;
	public GameObject shinnigstars;

	/// <summary>
	/// Sorting order shared by shape and face spawns; each spawn increments it first, so the first
	/// spawn gets 17 and every later one draws above all earlier ones.
	/// </summary>
	int order = 16;

	private void Start()
	{
	}

	/// <summary>
	/// The clicked button's name chooses the color, with indices Blue 0, Purple 1, Red 2 and Yellow
	/// 3 for both layer and tip sprites. Each Material child takes the sprite at its own index, so
	/// every color array needs at least as many entries as there are children. A name matching none
	/// of the four leaves the sprites unchanged, but the panel still hides and the bag still moves
	/// in.
	/// </summary>
	public void OnClickSelectPipebag()
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		string objName = EventSystem.current.currentSelectedGameObject.name;
        if (objName == "Blue")
        {
            for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
            {
				pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spriteMatBluePipebag[i];
            }
            SetPoopLayer(0);
			pipebagParent.transform.Find("Tip").GetComponent<SpriteRenderer>().sprite = tipSprites[0];
		}
        else if (objName == "Purple")
        {
			for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
			{
				pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spriteMatPurplePipebag[i];
			}
			SetPoopLayer(1);
			pipebagParent.transform.Find("Tip").GetComponent<SpriteRenderer>().sprite = tipSprites[1];
		}
        else if (objName == "Red")
        {
			for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
			{
				pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spriteMatRedPipebag[i];
			}
			SetPoopLayer(2);
			pipebagParent.transform.Find("Tip").GetComponent<SpriteRenderer>().sprite = tipSprites[2];
		}
        else if (objName == "Yellow")
        {
            for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
			{
				pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spriteMatYellowPipebag[i];
			}
			SetPoopLayer(3);
			pipebagParent.transform.Find("Tip").GetComponent<SpriteRenderer>().sprite = tipSprites[3];
		}
		pipebagSelectionPanel.GetComponent<HorizonBarManager>().SetOutX();
		// The bag moves to the height of the current layer; for example, poopCount 2 sends it to y
		// 2.9.
		pipebagParent.transform.DOLocalMove(pipebagInPos[poopCount], 0.5f);
		StartCoroutine(Co_OnClickSelectPipebag());
	}
	/// <summary>
	/// Waits out the 0.5 s move tween before enabling input, so the bag cannot be used while it is
	/// still sliding in.
	/// </summary>
	IEnumerator Co_OnClickSelectPipebag()
    {
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("PipebagParent").GetComponent<PipebagManager>().isBeginProcess = true;
		GameObject.Find("PipebagParent").transform.Find("Hint").GetComponent<HandHint>().ShowClickHint();
    }
	/// <summary>
	/// Stops the piping sound and hands the remaining steps to a coroutine, because they wait on
	/// tweens.
	/// </summary>
	public void OnCompltedPoopLayerAnim()
    {
		SoundManager.instance.StopPlaySingle();
		StartCoroutine(Co_OnCompltedPoopLayerAnim());
	}
	IEnumerator Co_OnCompltedPoopLayerAnim()
	{
		Debug.Log("1");
		GameObject.Find("PipebagParent").transform.Find("Hint").GetComponent<HandHint>().HideClickHint();
		// Turns off masking for the finished layer, so it stays fully drawn once the mask moves
		// away.
		poopLayers[poopCount].GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
		// Input is blocked before the bag leaves. The animator is reset to Idle and disabled, with
		// its triggers cleared, so the next layer starts clean.
		GameObject.Find("PipebagParent").GetComponent<PipebagManager>().isBeginProcess = false;
		poopMakingParent.GetComponent<Animator>().Play("Idle");
		poopMakingParent.GetComponent<Animator>().enabled = false;
		ResetAllTriggers();
		pipebagParent.transform.DOLocalMove(pipebagOutPos, 0.5f);
		yield return new WaitForSeconds(0.5f);
		poopMaskLayers[0].GetComponent<SpriteMask>().alphaCutoff = 0f;
		// Advances only after the bag is out. Finishing layer 4 takes poopCount from 3 to 4, so
		// the else branch ends the stage and index 4 of the four-entry arrays is never read.
		poopCount++;
		Debug.Log(poopCount);
		if(poopCount < 4)
        {
			SoundManager.instance.PlayCheeringSound();
			poopMaskLayers[0].transform.DOLocalMove(poopMaskPos[poopCount], 0.5f);
			yield return new WaitForSeconds(0.5f);
			// The next layer's renderer is shown only after the mask has reached its new position.
			poopLayers[poopCount].GetComponent<SpriteRenderer>().enabled = true;
			pipebagSelectionPanel.GetComponent<HorizonBarManager>().SetInX();
        }
        else
        {
            PoopLayersComplted();
			SoundManager.instance.PlayCheeringSound();
		}
    }

	public void OnClickLoadSelectionScene(GameObject obj)
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BtnInOutManager>().BtnOut();
		SceneManager.LoadScene("PSM_Mob_PoopLayers4");
    }

	public void OnClickLoadScene(GameObject obj)
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BtnInOutManager>().BtnOut();
		PlayerPrefs.SetInt("DirectSelectionScene", 1);
		GameManager.Instance.SetGameManager();
		SceneManager.LoadScene("PSM_Mob_Selection5");
	}

	/// <summary>
	/// Ends the layer stage: hides the mask, brings in the BtnTask2 button and turns on the rays
	/// and stars effects.
	/// </summary>
	public void PoopLayersComplted()
    {
		poopMaskLayers[0].SetActive(false);
		GameObject.Find("BtnTask2").GetComponent<BtnInOutManager>().BtnInn();
		rays.SetActive(true);
		shinnigstars.SetActive(true);
    }

	/// <summary>
	/// Opens the PoopColors bar; the button's collider is disabled so it cannot be clicked twice.
	/// </summary>
	public void OnClickBtnTask2(GameObject obj)
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BoxCollider>().enabled = false;
		obj.GetComponent<BtnInOutManager>().BtnOut();
		GameObject.Find("PoopColors").GetComponent<HorizonBarManager>().SetInX();
		rays.SetActive(false);
		shinnigstars.SetActive(false);
	}
	/// <summary>
	/// Swaps the color bar out for the PoopFace bar, with the same single-click guard.
	/// </summary>
	public void OnClickBtnTask3(GameObject obj)
	{
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		obj.GetComponent<BoxCollider>().enabled = false;
		obj.GetComponent<BtnInOutManager>().BtnOut();
		GameObject.Find("PoopColors").GetComponent<HorizonBarManager>().SetOutX();
		GameObject.Find("PoopFace").GetComponent<HorizonBarManager>().SetInX();
		rays.SetActive(false);
		shinnigstars.SetActive(false);
	}
	
	/// <summary>
	/// Picks the sprite array by layer and the entry by color. For example, poopCount 1 with
	/// colorNum 2 gives poopLayer2Sprites[2]. A poopCount outside 0 to 3 changes nothing.
	/// </summary>
	void SetPoopLayer(int colorNum)
    {
        if (poopCount == 0)
        {
			poopLayers[poopCount].GetComponent<SpriteRenderer>().sprite = poopLayer1Sprites[colorNum];
        }
        else if (poopCount == 1)
        {
			poopLayers[poopCount].GetComponent<SpriteRenderer>().sprite = poopLayer2Sprites[colorNum];
        }
        else if (poopCount == 2)
        {
			poopLayers[poopCount].GetComponent<SpriteRenderer>().sprite = poopLayer3Sprites[colorNum];
        }
        else if (poopCount == 3)
        {
			poopLayers[poopCount].GetComponent<SpriteRenderer>().sprite = poopLayer4Sprites[colorNum];
		}
    }
	/// <summary>
	/// Clears all four layer triggers, so a trigger set during a finished layer cannot fire on the
	/// next one.
	/// </summary>
	void ResetAllTriggers()
    {
		poopMakingParent.GetComponent<Animator>().ResetTrigger("Layer1");
		poopMakingParent.GetComponent<Animator>().ResetTrigger("Layer2");
		poopMakingParent.GetComponent<Animator>().ResetTrigger("Layer3");
		poopMakingParent.GetComponent<Animator>().ResetTrigger("Layer4");
    }
    #region CLICKMETHOD
    /// <summary>
    /// The clicked button's name must parse as an integer, or int.Parse throws before anything is
    /// spawned; that number is saved as poopIndex. A copy of the button's image starts at the
    /// pointer at a tenth of its size. Over 0.5 s it jumps to local (0, -0.2, 0), spins to 180
    /// degrees and back, and grows to 1.042.
    /// </summary>
    public void OnClickSetPoop()
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		GameObject.Find("BtnTask3").GetComponent<BtnInOutManager>().BtnInn();
		PlayerPrefs.SetInt("poopIndex", int.Parse(EventSystem.current.currentSelectedGameObject.gameObject.name));
		GameObject poop = Instantiate(prefabPoop, Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
		poop.GetComponent<SpriteRenderer>().sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
		poop.transform.SetParent(GameObject.Find("PoopMakingParent").transform);
		newPoop = poop;
		order++;
		poop.GetComponent<SpriteRenderer>().sortingOrder = order;
		poop.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		poop.transform.DOLocalJump(new Vector3(0, -0.2f, 0), 2f, 1, 0.5f, false);
		poop.transform.DOLocalRotate(new Vector3(0, 0, 180), 0.25f).SetDelay(0f);
		poop.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.25f).SetDelay(0.25f);
		// The previous shape is destroyed only once the new one has finished growing, so a shape
		// stays visible throughout the swap.
		poop.transform.DOScale(new Vector3(1042f/1000f, 1042f / 1000f, 1042f / 1000f), 0.5f).OnComplete(() => {
			if (oldPoop)
            {
				Destroy(oldPoop);
            };
			oldPoop = poop;
            rays.SetActive(true);
            shinnigstars.SetActive(true);
        });
	}
	/// <summary>
	/// Uses the same spawn and tween sequence as the shape, but saves faceIndex and brings in
	/// BtnNext. The previous face is replaced once the new one has finished growing.
	/// </summary>
	public void OnClickSetFace()
    {
		SoundManager.instance.PlaySingle(SoundManager.instance.click);
		GameObject.Find("BtnNext").GetComponent<BtnInOutManager>().BtnInn();
		PlayerPrefs.SetInt("faceIndex", int.Parse(EventSystem.current.currentSelectedGameObject.gameObject.name));
		GameObject poop = Instantiate(prefabPoop, Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
		poop.GetComponent<SpriteRenderer>().sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
		// Parented to the newest spawned shape, so the face moves with it and is not destroyed
		// with an older one; a shape must already exist or newPoop is null.
		poop.transform.SetParent(newPoop.transform);
		poop.name = "PoopFace";
		order++;
		poop.GetComponent<SpriteRenderer>().sortingOrder = order;
		poop.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		poop.transform.DOLocalJump(new Vector3(0, -0.2f, 0), 2f, 1, 0.5f, false);
		poop.transform.DOLocalRotate(new Vector3(0, 0, 180), 0.25f).SetDelay(0f);
		poop.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.25f).SetDelay(0.25f);
		poop.transform.DOScale(new Vector3(1042f/1000f ,1042f / 1000f, 1042f / 1000f), 0.5f).OnComplete(() => {
			if (oldFace)
            {
				Destroy(oldFace);
            };
			oldFace = poop;
            rays.SetActive(true);
            shinnigstars.SetActive(true);
        });
	}
    #endregion
}

/*
 * Runs a four-round loop in which a bowl and spoon fill a pipe bag that the player then taps.
 * BowlCompleted moves the bag to the centre, sends the bowl and spoon off and enables the bag's
 * button. OnClickPipeBag shows the filled bag and slides it away. It then either resets everything
 * for the next colour or, after the fourth bag, lines up the four finished bags and shows BtnNext.
 * The private bowlCount is the round counter: ResetBowlAndPipeBag raises it and OnClickPipeBag
 * reads it to decide when to stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PSM_Mob_PipebagFillingManager : MonoBehaviour {
    public GameObject pipebagParent;
    public Sprite spritePipebag1;
    public Sprite spritePipebag2;
    public GameObject spoonParent;
    public Sprite[] spriteSpoonMaterials;
    public Sprite[] spritePipebagRedMaterials;
    public Sprite[] spritePipebagPurpleMaterials;
    public Sprite[] spritePipebagYellowMaterials;
    public GameObject bowlParent;
    public Sprite[] spriteBowlMaterials;
    public GameObject rays;

    /// <summary>
    /// Starts at 0, and ResetBowlAndPipeBag raises it before picking the next colour, so the values
    /// 0 to 3 cover the four bags.
    /// </summary>
    private int bowlCount;
    /// <summary>
    /// Each In position is where an item sits during a round and each Out position is off screen;
    /// the bowl, spoon and pipe bag slide between them with 0.5 s tweens.
    /// </summary>
    Vector3 bowlInPos = new Vector3(3.5f, 0, 0);
    Vector3 bowlOutPos = new Vector3(15.84f, 0, 0);
    Vector3 spoonInPos = new Vector3(4.22f, 0, 0);
    Vector3 spoonOutPos = new Vector3(16.56f, 0, 0);
    Vector3 pipebagInPos = new Vector3(-3.56f, 0, 0);
    Vector3 pipebagOutPos = new Vector3(-15f, 0, 0);
    void Start () {

        GameObject.Find("PipebagHandHint1").GetComponent<HandHint>().ShowSwipeHint();
        // The skip button appears only when the DirectSelectionScene preference is 1; a missing
        // key reads as 0.
        if (PlayerPrefs.GetInt("DirectSelectionScene") == 1)
        {
            GameObject.Find("BtnSkip").GetComponent<BtnInOutManager>().BtnInn();
        }
    }
	/// <summary>
	/// Plays the drop sound and starts the hand-over to the bag; the coroutine waits one frame
	/// before moving anything.
	/// </summary>
	public void BowlCompleted()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.drop);
        StartCoroutine(Co_BowlCompleted());
    }
    IEnumerator Co_BowlCompleted()
    {
        yield return null;
        pipebagParent.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
        bowlParent.transform.DOLocalMove(bowlOutPos, 0.5f);
        spoonParent.transform.DOLocalMove(spoonOutPos, 0.5f);
        GameObject.Find("PipebagHandHint").GetComponent<HandHint>().ShowClickHint();
        GameObject.Find("PipebagHandHint1").GetComponent<HandHint>().HideSwipeHint();
        // The bag's button is switched on only here, so it cannot be tapped while the bowl is
        // still in use.
        GameObject.Find("PipebagParent").GetComponent<tk2dButtonMobin>().enabled = true;
    }
    public void OnClickPipeBag()
    {
        // Disabled at once, so a second tap cannot start another coroutine and advance the round
        // twice.
        GameObject.Find("PipebagParent").GetComponent<tk2dButtonMobin>().enabled = false;
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        SoundManager.instance.PlayCheeringSound();
        StartCoroutine(Co_OnClickPipeBag());
    }
    IEnumerator Co_OnClickPipeBag()
    {
        GameObject.Find("PipebagHandHint").GetComponent<HandHint>().HideClickHint();
        yield return null;
        // The sprite and the mask switch together to spritePipebag2, so the mask's outline follows
        // the filled bag's shape.
        pipebagParent.transform.Find("Pipebag").GetComponent<SpriteRenderer>().sprite = spritePipebag2;
        pipebagParent.transform.Find("Pipebag").GetComponent<SpriteMask>().sprite = spritePipebag2;
        yield return new WaitForSeconds(1);
        pipebagParent.transform.DOLocalMove(pipebagOutPos, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Debug.Log(bowlCount);
        // Worked through: after bags 1, 2 and 3 bowlCount is 0, 1 and 2, so the items are reset
        // and brought back; after bag 4 it is 3 and the finale runs.
        if (bowlCount < 3)
        {
            ResetBowlAndPipeBag();
            // The short wait lets the 0.1 s reset tweens finish before the items slide back in.
            yield return new WaitForSeconds(0.25f);
            bowlParent.transform.DOLocalMove(bowlInPos, 0.5f);
            spoonParent.transform.DOLocalMove(spoonInPos, 0.5f);
            pipebagParent.transform.DOLocalMove(pipebagInPos, 0.5f);
        }
        else
        {
            GameObject.Find("BtnNext").GetComponent<BtnInOutManager>().BtnInn();
            // The four finished bags slide to spread-out X positions, with the second, third and
            // fourth starting 0.25 s, 0.5 s and 1 s after the first.
            GameObject.Find("PipebagParent (1)").transform.DOLocalMoveX((-3.88f), 0.5f);
            GameObject.Find("PipebagParent (2)").transform.DOLocalMoveX((-1.21f), 0.5f).SetDelay(0.25f);
            GameObject.Find("PipebagParent (3)").transform.DOLocalMoveX((1.30f), 0.5f).SetDelay(0.5f);
            GameObject.Find("PipebagParent (4)").transform.DOLocalMoveX((3.91f), 0.5f).SetDelay(1f);
            SoundManager.instance.PlayCheeringSound();
            rays.SetActive(true);
            GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
        }
    }
    /// <summary>
    /// Returns the bag, spoon and bowl to their empty starting state and re-arms the spoon drag and
    /// the swipe hint. It then raises bowlCount and loads the colour for the new round: 1 purple, 2
    /// red, 3 yellow. Each colour array needs one sprite per child of the bag's Material, and
    /// spriteBowlMaterials and spriteSpoonMaterials need entries up to index 3.
    /// </summary>
    public void ResetBowlAndPipeBag()
    {
        GameObject.Find("PipebagParent").GetComponent<tk2dButtonMobin>().enabled = false;
        pipebagParent.transform.Find("Material").transform.DOLocalMove(new Vector3(0, -3.25f, 0), 0.1f);
        pipebagParent.transform.Find("Pipebag").GetComponent<SpriteRenderer>().sprite = spritePipebag1;
        pipebagParent.transform.Find("Pipebag").GetComponent<SpriteMask>().sprite = spritePipebag1;        
        spoonParent.transform.Find("Material").transform.DOScale(new Vector3(1, 1, 1), 0.1f);
        spoonParent.GetComponent<DragForFlourSpoon>().isDragWork = true;
        spoonParent.GetComponent<DragForFlourSpoon>().ResetCount();
        GameObject.Find("PipebagHandHint1").GetComponent<HandHint>().ShowSwipeHint();        
        bowlParent.transform.Find("Materials").transform.DOLocalMove(Vector3.zero, 0.5f);
        // Raised before the checks, so the first call already loads the round-1 sprites.
        bowlCount += 1;
        
        if (bowlCount == 0)
        {

        }
        else if (bowlCount == 1)
        {
            for(int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
            {
                pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spritePipebagPurpleMaterials[i];
            }
            bowlParent.transform.Find("Materials").GetComponent<SpriteRenderer>().sprite = spriteBowlMaterials[bowlCount];
            spoonParent.transform.Find("Material/Material (1)").GetComponent<SpriteRenderer>().sprite = spriteSpoonMaterials[bowlCount];
        }
        else if (bowlCount == 2)
        {
            for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
            {
                pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spritePipebagRedMaterials[i];
            }
            bowlParent.transform.Find("Materials").GetComponent<SpriteRenderer>().sprite = spriteBowlMaterials[bowlCount];
            spoonParent.transform.Find("Material/Material (1)").GetComponent<SpriteRenderer>().sprite = spriteSpoonMaterials[bowlCount];
        }
        else if (bowlCount == 3)
        {
            for (int i = 0; i < pipebagParent.transform.Find("Material").transform.childCount; i++)
            {
                pipebagParent.transform.Find("Material").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spritePipebagYellowMaterials[i];
            }
            bowlParent.transform.Find("Materials").GetComponent<SpriteRenderer>().sprite = spriteBowlMaterials[bowlCount];
            spoonParent.transform.Find("Material/Material (1)").GetComponent<SpriteRenderer>().sprite = spriteSpoonMaterials[bowlCount];
        }
    }
    /// <summary>
    /// Loads the selection scene at once, while OnClickLoadScene below reaches the same scene
    /// through the loading screen and the ad.
    /// </summary>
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
        StartCoroutine(ShowInter());
    }
    /// <summary>
    /// Covers the scene change with a loading canvas from Resources. It fades the canvas in over
    /// 0.1 s, asks AdsHandler for an interstitial, starts a 1.4 s fade-out, and loads
    /// PSM_Mob_PoopLayers4 one second later, about 1.5 s after the tap.
    /// </summary>
    IEnumerator ShowInter()
    {
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingCanvas/LoadingCanvas") as GameObject);
        loadingScreen.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);

        yield return new WaitForSeconds(0.1f);

        AdsHandler.Instance.ShowIntestitialAdmob();

        yield return new WaitForSeconds(0.4f);
        loadingScreen.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("PSM_Mob_PoopLayers4");
    }
}

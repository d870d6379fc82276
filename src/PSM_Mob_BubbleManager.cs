/*
 * Drives the bubble scene. Start dresses the poop, slime, bubble and splash in the sprites picked
 * by GameManager's poopIndex and faceIndex. A flip then shows the poop's back, brings the hands in
 * and opens the first click panel. That click swaps the poop for the slime and, five seconds
 * later, brings in BtnTask2, whose press runs a timed coroutine that stretches the slime into a
 * bubble and brings the needle in. NeedleActivityComplted bursts the bubble, and the two load
 * handlers leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Timers;

public class PSM_Mob_BubbleManager : MonoBehaviour {
    public Sprite[] spritePoops;
    public Sprite[] spritePoopFace;
    public Sprite[] spriteBubbles;
    public Sprite[] sprite2ndLayer;
    public Sprite[] spriteSplashes;
    public GameObject poopActivityParent;
    public GameObject slime;
    public GameObject firstClickPanel;
    public GameObject bubble;
    public GameObject splash;
    public GameObject leftHand;
    public GameObject rightHand;
    public GameObject needle;
    public GameObject rays;
    /// <summary>
    /// These are the targets StartStrechingActivity tweens the hands to; Co_OnClickBtnTask2 later
    /// pushes the hands out to X -12 and 12.
    /// </summary>
    Vector3 leftHandPos = new Vector3(-2.07F, -1.12F, 0);
    Vector3 rightHandPos = new Vector3(2.09F, -1.11F, 0);
    /// <summary>
    /// Every sprite array here is indexed by GameManager's indices, so each one needs an entry at
    /// poopIndex (spritePoopFace at faceIndex), and the slime animation frame reuses poopIndex.
    /// SetGameManager is called before any index is read.
    /// </summary>
    void Start()
    {        
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.sceneBubbles);
        GameManager.Instance.SetGameManager();
        poopActivityParent.transform.Find("PoopParentFront").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];
        poopActivityParent.transform.Find("PoopParentFront/Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];
        poopActivityParent.transform.Find("PoopParentBack").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];
        slime.GetComponent<Anima2D.SpriteMeshAnimation>().frame = GameManager.Instance.poopIndex;
        bubble.GetComponent<SpriteRenderer>().sprite = sprite2ndLayer[GameManager.Instance.poopIndex];
        splash.GetComponent<SpriteRenderer>().sprite = spriteSplashes[GameManager.Instance.poopIndex];
        GameObject.Find("FlipHint").GetComponent<HandHint>().ShowClickHint();
    }
    public void OnClickBtnFirst()
    {
        // Children 0 and 1 of poopActivityParent are hidden by position, so their order in the
        // hierarchy matters.
        poopActivityParent.transform.GetChild(0).gameObject.SetActive(false);
        poopActivityParent.transform.GetChild(1).gameObject.SetActive(false);
        slime.SetActive(true);
        firstClickPanel.SetActive(false);
        // The timer holds BtnTask2 back for five seconds after the slime appears; the button is
        // looked up by name when the timer fires, so it must exist in the scene then.
        TimersManager.SetTimer(this, 5, delegate
        {
            GameObject.Find("BtnTask2").GetComponent<BtnInOutManager>().BtnInn();
        });        
    }
    public void OnClickBtnTask2(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);

        obj.GetComponent<BtnInOutManager>().BtnOut();
        StartCoroutine(Co_OnClickBtnTask2());
    }
    /// <summary>
    /// Each 0.5 s wait matches the 0.5 s tweens, so every step starts after the one before it has
    /// finished.
    /// </summary>
    IEnumerator Co_OnClickBtnTask2()
    {
        GameObject.Find("SlimeActivity").transform.DOLocalMoveY(3.5f, 0.5f);
        // One frame after SlimeActivity starts rising, both stretch bones are moved under
        // SlimeActivity so they stay with the slime instead of following the hands off screen.
        yield return null;
        leftHand.transform.Find("LeftStrechyBone").transform.SetParent(GameObject.Find("SlimeActivity").transform);
        rightHand.transform.Find("RightStrecthBone").transform.SetParent(GameObject.Find("SlimeActivity").transform);
        yield return new WaitForSeconds(0.5f);
        leftHand.transform.DOLocalMoveX(-12, 0.5f);
        rightHand.transform.DOLocalMoveX(12, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The bones are found again by name, which works because reparenting keeps their names.
        GameObject.Find("LeftStrechyBone").transform.DOLocalMoveY(-4.4f, 0.5f);
        GameObject.Find("RightStrecthBone").transform.DOLocalMoveY(-4f, 0.5f);
        SoundManager.instance.PlayIndependentSound(SoundManager.instance.bubbleUpDown);
        slime.transform.DOLocalMoveY(-4f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The slime is swapped for the bubble only after its drop tween has ended.
        slime.SetActive(false);
        bubble.SetActive(true);
        SoundManager.instance.PlayCheeringSound();
        yield return new WaitForSeconds(0.5f);
        needle.transform.DOLocalMove(new Vector3(4.21f, 2.33f, 0), 0.5f);
    }
    /// <summary>
    /// Hides the bubble, shows the splash sprite chosen in Start, lifts the needle off screen to Y
    /// 20, and brings in the ending panel, rays and star particles.
    /// </summary>
    public void NeedleActivityComplted()
    {
        SoundManager.instance.PlayCheeringSound();
        SoundManager.instance.PlayIndependentSound(SoundManager.instance.bubbleblast);
        bubble.SetActive(false);
        splash.SetActive(true);
        needle.transform.DOLocalMoveY(20, 0.5f);
        GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        rays.SetActive(true);
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
    }
    void StartStrechingActivity()
    {
        rightHand.transform.DOLocalMove(rightHandPos, 0.5f);
        leftHand.transform.DOLocalMove(leftHandPos, 0.5f);
        firstClickPanel.SetActive(true);
    }
    /// <summary>
    /// Flips by squashing one face to zero X scale and then growing the other. The front's world X
    /// scale shows which side is up: zero means the back is showing, so the back shrinks and the
    /// front returns; otherwise the front folds, the back opens, and only then does the stretching
    /// step start. The exact comparison holds because the fold tween ends on zero.
    /// </summary>
    public void FlipPoopParent()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        GameObject.Find("FlipHint").GetComponent<HandHint>().HideClickHint();
        poopActivityParent.transform.DOPunchPosition(new Vector3(0, 1.8f, 0), 0.5f, 1, .5f);
        if (poopActivityParent.transform.Find("PoopParentFront").transform.lossyScale.x.Equals(0))
        {
            poopActivityParent.transform.Find("PoopParentBack").transform.DOScale(new Vector3(0, 1, 1), 0.5f).OnComplete(delegate
            {
                poopActivityParent.transform.Find("PoopParentFront").transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            });
        }
        else
        {
            poopActivityParent.transform.Find("PoopParentFront").transform.DOScale(new Vector3(0, 1, 1), 0.5f).OnComplete(delegate
            {
                poopActivityParent.transform.Find("PoopParentBack").transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(delegate
                {
                    Debug.Log("1");
                    StartStrechingActivity();
                });
            });
        }
    }
    /// <summary>
    /// Goes to the poking scene; OnClickLoadSelectionScene below goes to PSM_Mob_PoopLayers4 the
    /// same way.
    /// </summary>
    public void OnClickLoadScene(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);

        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("PSM_Mob_PokingScene");
    }

    public void OnClickLoadSelectionScene(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);

        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("PSM_Mob_PoopLayers4");
    }
}

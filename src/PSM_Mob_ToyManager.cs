/*
 * Runs a toy-reveal scene as a chain of steps. Start fills the front, back and face sprites from
 * GameManager's indices, picks a random toy and shows a flip hint. Flipping squeezes the front to
 * zero width and grows the back, then locks the parent's input and slides the shoe in. Clicking
 * the shoe plays the "Shoe" animation; ToyCompleted then calls OnCompleteShoeActivity, which shows
 * the broken sprite, withdraws the shoe and reveals the toy. Clicking the toy moves it to the
 * centre and, after a delay, brings in the ending panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PSM_Mob_ToyManager : MonoBehaviour
{

    public Sprite[] spritePoops;
    public Sprite[] spritePoopsBreak;
    public Sprite[] spritePoopFace;
    public Sprite[] spriteToys;
    public GameObject toy;
    public GameObject toyActivityParent;
    public GameObject ray;
    public GameObject shoe;



    /// <summary>
    /// The shoe moves between these local positions at the same height: x -4.23 when in, x -18 when
    /// out.
    /// </summary>
    private Vector3 shoeInPos = new Vector3(-4.23f, -1.15f, 0);
    private Vector3 shoeOutPos = new Vector3(-18f, -1.15f, 0);

    private static UnityAction hh;

    // Use this for initialization
    void Start()
    {
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.sceneToy);
        GameManager.Instance.SetGameManager();
        // poopIndex selects the front and back sprites here and the broken sprite later, so
        // spritePoops and spritePoopsBreak must line up by index.
        toyActivityParent.transform.Find("PoopParentFront").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];
        toyActivityParent.transform.Find("PoopParentFront/Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];
        toyActivityParent.transform.Find("PoopParentBack").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];

        // The int overload of Random.Range excludes the maximum, giving 0 to Length-1; spriteToys
        // must hold at least one sprite.
        toy.GetComponent<SpriteRenderer>().sprite = spriteToys[UnityEngine.Random.Range(0, spriteToys.Length)];
        GameObject.Find("FlipHint").GetComponent<HandHint>().ShowClickHint();
    }

    public void FlipPoopParent()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        GameObject.Find("FlipHint").GetComponent<HandHint>().HideClickHint();
        // Bounces the parent 1.8 units up and back over half a second while the flip runs.
        toyActivityParent.transform.DOPunchPosition(new Vector3(0, 1.8f, 0), 0.5f, 1, 0.5f);
        // Only an exact 0, which a finished DOScale leaves behind, counts as the front being
        // hidden; mid-tween the else branch runs.
        if (toyActivityParent.transform.Find("PoopParentFront").transform.lossyScale.x.Equals(0))
        {
            // Each flip squeezes one side to zero width, then grows the other in OnComplete, so
            // the two halves read as one card turning.
            toyActivityParent.transform.Find("PoopParentBack").transform.DOScale(new Vector3(0, 1, 1), 0.5f).OnComplete(() =>
            {
                toyActivityParent.transform.Find("PoopParentFront").transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            });
        }
        else
        {
            toyActivityParent.transform.Find("PoopParentFront").transform.DOScale(new Vector3(0, 1, 1), 0.5f).OnComplete(() =>
            {
                toyActivityParent.transform.Find("PoopParentBack").transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
                {
                    // Input is locked only after the back is fully shown, so the shoe step starts
                    // once the flip has ended.
                    toyActivityParent.GetComponent<tk2dButtonMobin>().enabled = false;
                    toyActivityParent.GetComponent<BoxCollider>().enabled = false;
                    ToyActivity();
                });
            });
        }
    }

    public void ToyActivity()
    {
        shoe.transform.DOLocalMove(shoeInPos, 0.5f);
        // The collider and hint wait 0.5 s, matching the slide-in tween, so the shoe can't be
        // clicked while it is still moving.
        Timers.TimersManager.SetTimer(this, .5f, delegate
        {
            shoe.GetComponent<BoxCollider>().enabled = true;
            GameObject.Find("ShoeHint").GetComponent<HandHint>().ShowClickHint();
        });
    }

    public void OnClickShoe()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        GameObject.Find("ShoeHint").GetComponent<HandHint>().HideClickHint();
        // ToyCompleted.OnCompletdShoe disables this Animator again before calling
        // OnCompleteShoeActivity.
        toyActivityParent.GetComponent<Animator>().enabled = true;
        toyActivityParent.GetComponent<Animator>().Play("Shoe");
    }

    /// <summary>
    /// Reached by SendMessage from ToyCompleted once the shoe step ends.
    /// </summary>
    public void OnCompleteShoeActivity()
    {
        SoundManager.instance.PlayCheeringSound();
        SoundManager.instance.PlayIndependentSound(SoundManager.instance.bubbleblast);
        toyActivityParent.transform.Find("PoopParentBack").GetComponent<SpriteRenderer>().sprite = spritePoopsBreak[GameManager.Instance.poopIndex];
        // Brings the back to full scale in 0.05 s so the broken sprite shows at normal size.
        toyActivityParent.transform.Find("PoopParentBack").DOScale(Vector3.one, 0.05f);
        shoe.transform.DOLocalMove(shoeOutPos, 0.5f);
        toy.GetComponent<SpriteRenderer>().enabled = true;
        toy.GetComponent<BoxCollider>().enabled = true;
        toy.GetComponent<tk2dButtonMobin>().enabled = true;

        GameObject.Find("ToyHint").GetComponent<HandHint>().ShowClickHint();
    }

    public void OnClickToy(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        GameObject.Find("ToyHint").GetComponent<HandHint>().HideClickHint();
        // Collider and button go off first so a second click can't start another coroutine.
        obj.GetComponent<BoxCollider>().enabled = false;
        obj.GetComponent<tk2dButtonMobin>().enabled = false;
        StartCoroutine(Co_OnCompleteShoeActivity());
    }

    /// <summary>
    /// The first wait holds the toy before it moves to the local origin at unit scale with rays on;
    /// the second holds it there before the ending panel, cheer and stars appear.
    /// </summary>
    IEnumerator Co_OnCompleteShoeActivity()
    {
        yield return new WaitForSeconds(1f);
        toy.transform.DOLocalMove(new Vector3(0, 0, 0), .5f);
        toy.transform.DOScale(new Vector3(1f, 1f, 1f), .5f);
        ray.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        SoundManager.instance.PlayCheeringSound();
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
    }

    public void OnClickPlayEnding(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        // Hides the clicked button and brings the ending panel back in after one second.
        Timers.TimersManager.SetTimer(this, 1f, delegate
        {
            GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        });
    }

    public void OnClickLoadScene(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("");
    }
}

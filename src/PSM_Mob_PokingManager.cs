/*
 * Runs the poking scene. Start applies the chosen poop, face and poke sprites. The first flip
 * turns the poop to its back and calls PokingStarted, which hands taps over to PSM_Mob_PokeMake.
 * After five pokes, PookingCompleted shows a relaxed face and BtnTask2, and OnClickPlayEnding
 * flips the poop back and brings in the ending panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Timers;
public class PSM_Mob_PokingManager : MonoBehaviour {
    public Sprite[] spritePoops;
    public Sprite[] spritePoopFace;
    public Sprite[] spritePoke;
    public Sprite relaxingFace;
    public GameObject poopActivityParent;
    public GameObject activity2;
    public GameObject poke;
    public GameObject rays;
    void Start()
    {
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.scenePoking);
        GameManager.Instance.SetGameManager();
        poopActivityParent.transform.Find("PoopParentFront").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];

        poopActivityParent.transform.Find("PoopParentFront/Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];
        poopActivityParent.transform.Find("PoopParentBack").GetComponent<SpriteRenderer>().sprite = spritePoops[GameManager.Instance.poopIndex];
        poke.GetComponent<SpriteRenderer>().sprite = spritePoke[GameManager.Instance.poopIndex];
        GameObject.Find("FlipHint").GetComponent<HandHint>().ShowClickHint();
    }
    /// <summary>
    /// A zero front X scale means the back is showing, so the front is restored; otherwise the
    /// front folds away, the back opens and PokingStarted runs.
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
                    Debug.Log(string.Empty);
                    PokingStarted();
                });
            });
        }
    }
    /// <summary>
    /// Turns off the poop's BoxCollider and tk2d button so further taps no longer flip it, and
    /// enables PokeMake on the back. It also adds a PolygonCollider2D to Pooking so PokeMake's 2D
    /// raycast has a shape to hit. Each call adds another collider.
    /// </summary>
    public void PokingStarted()
    {
        poopActivityParent.GetComponent<BoxCollider>().enabled = false;
        poopActivityParent.GetComponent<tk2dButtonMobin>().enabled = false;
        poopActivityParent.transform.Find("PoopParentBack").GetComponent<PSM_Mob_PokeMake>().enabled = true;
        poopActivityParent.transform.Find("PoopParentBack/Pooking").gameObject.AddComponent<PolygonCollider2D>();        
    }
    /// <summary>
    /// PokeMake calls this on the fifth poke.
    /// </summary>
    public void PookingCompleted()
    {
        SoundManager.instance.PlayCheeringSound();
        poopActivityParent.transform.Find("PoopParentFront/Face").GetComponent<SpriteRenderer>().sprite = relaxingFace;
        GameObject.Find("BtnTask2").GetComponent<BtnInOutManager>().BtnInn();
    }
    public void OnClickPlayEnding(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        // The front is folded away at this point, so the flip takes the first branch and brings
        // the front back without calling PokingStarted again.
        FlipPoopParent();
        poopActivityParent.GetComponent<BoxCollider>().enabled = false;
        poopActivityParent.transform.Find("PoopParentBack").GetComponent<PSM_Mob_PokeMake>().enabled = false;
        rays.SetActive(true);
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
        // The ending panel waits one second, about the length of the two 0.5 s flip tweens.
        TimersManager.SetTimer(this, 1, delegate
        {
            GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        });
    }
    public void OnClickLoadScene(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("PSM_Mob_MainMenu");
    }
}

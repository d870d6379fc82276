/*
 * Runs a jelly-stretching scene. Start hides the banner, starts the music and applies the face
 * sprite and texture picked by GameManager's indices. Pulling shows the first face sprite with a
 * drag sound; releasing cheers and, two seconds later, restores the chosen face and brings in the
 * BtnTask2 button. Clicking that button stops further pulling and shows the ending panel with
 * stars and rays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PSM_Mob_StrechManager : MonoBehaviour
{

    public Texture2D[] spritePoops;
    public Sprite[] SspritePoops;
    public Sprite[] spritePoopFace;
    public GameObject poopActivityParent;
    public Material jellyMaterial;
    public GameObject rays;

    // Use this for initialization
    void Start()
    {
        AdsHandler.Instance.HideBanner();
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.sceneStreching);
        GameManager.Instance.SetGameManager();
        // faceIndex and poopIndex must be valid positions in spritePoopFace and spritePoops, or
        // these lookups throw.
        GameObject.Find("Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];
        // Reading .material gives this renderer its own material instance, so the shared material
        // asset is left unchanged.
        GameObject.Find("JelloPlayer").GetComponent<MeshRenderer>().material.mainTexture = spritePoops[GameManager.Instance.poopIndex];

    }

    public void PullEventJelly()
    {
        // Index 0 is the face shown while pulling, whatever face was chosen.
        GameObject.Find("Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[0];
        SoundManager.instance.PlayMusicInDrag(SoundManager.instance.streching);

    }

    public void ReleaseEventJelly()
    {

        //This function is called when the user releases the jelly from pulling
        SoundManager.instance.PlayCheeringSound();
        SoundManager.instance.PlaySingle(SoundManager.instance.strechingLeave);
        // The two-second delay lets the release sound and cheer play before the face resets and
        // the next button appears.
        Timers.TimersManager.SetTimer(this, 2, delegate
        {
            GameObject.Find("Face").GetComponent<SpriteRenderer>().sprite = spritePoopFace[GameManager.Instance.faceIndex];
            GameObject.Find("BtnTask2").GetComponent<BtnInOutManager>().BtnInn();//Show the next button in the scene

        });
    }

    public void OnClickBtnTask2(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        // Disabling PullAndRelease stops the jelly from being stretched again once the task is
        // done.
        GameObject.Find("JelloPlayer").GetComponent<PullAndRelease>().enabled = false;
        GameObject.Find("EndingPanel").GetComponent<BtnInOutManager>().BtnInn();
        GameObject.Find("ParStar (1)").GetComponent<ParticleSystem>().Play();
        rays.SetActive(true);
    }

    public void Test()
    {
    }
    public void OnClickLoadScene(GameObject obj)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        obj.GetComponent<BtnInOutManager>().BtnOut();
        SceneManager.LoadScene("");
    }

}

/*
 * While isBeginProcess is set, holding the mouse where a 3D raycast from the pointer hits
 * something plays the mixing sound, shows the bag tip and runs the poop-making Animator with the
 * trigger for the current layer. Releasing the mouse stops the sound and the Animator and shows
 * the hint again, but only on the object named PipebagParent.
 */
using UnityEngine;
using DG.Tweening;

public class PipebagManager : MonoBehaviour {
    public GameObject poopMakingParent;
    /// <summary>
    /// Indexed by PSM_Mob_PoopLayerManager.poopCount, so count 0 fires Layer2 and count 1 fires
    /// Layer1; poopCount must stay between 0 and 3.
    /// </summary>
    private string[] triggers = { "Layer2", "Layer1", "Layer3", "Layer4" };
    public bool isBeginProcess;

    void Update () {
        if (isBeginProcess)
        {
            RaycastHit hitData;
            if (Input.GetMouseButton(0))
            {
                if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hitData, 1000f))
                {
                    SoundManager.instance.PlayMusicInDrag(SoundManager.instance.spoonMixing);
                    poopMakingParent.GetComponent<Animator>().enabled = true;
                    transform.Find("Tip").GetComponent<SpriteRenderer>().enabled = true;
                    transform.Find("Tip").GetComponent<_2dxFX_Jelly>().enabled = true;
                    // The trigger is set again on every frame that the held press keeps hitting.
                    poopMakingParent.GetComponent<Animator>().SetTrigger(triggers[GameObject.Find("PSM_Mob_PoopLayerManager").GetComponent<PSM_Mob_PoopLayerManager>().poopCount]);
                    gameObject.transform.Find("Hint").GetComponent<HandHint>().HideClickHint();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if(gameObject.name== "PipebagParent")
                {
                    SoundManager.instance.StopPlaySingle();
                    poopMakingParent.GetComponent<Animator>().enabled = false;
                    poopMakingParent.GetComponent<Animator>().StopPlayback();
                    transform.Find("Tip").GetComponent<SpriteRenderer>().enabled = false;
                    transform.Find("Tip").GetComponent<_2dxFX_Jelly>().enabled = false;
                    gameObject.transform.Find("Hint").GetComponent<HandHint>().ShowClickHint();
                }
            }
        }
    }
}

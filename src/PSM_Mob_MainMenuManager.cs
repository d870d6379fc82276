/*
 * Plays the click sound and loads PSM_Mob_Scene1 when OnClickLoadScene is called.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PSM_Mob_MainMenuManager : MonoBehaviour {
    public void OnClickLoadScene()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        SceneManager.LoadScene("PSM_Mob_Scene1");
    }
}

/*
 * Button click handlers play a click sound through the shared SoundManager and then open the store
 * page, reload the current scene or switch scenes. The home-scene path runs a coroutine that shows
 * a loading canvas, asks AdsHandler for an ad and fades the canvas out before loading the
 * selection scene, so that handler returns before the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public ButtonManager()
    {

    }
    public void OnClickRateUs()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en");
    }

    public void OnClickLoadHomeScene()
    {
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.BG);
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        StartCoroutine(ShowInter());
    }
    IEnumerator ShowInter()
    {
        GameObject loading = Instantiate(Resources.Load("LoadingCanvas/LoadingCanvas") as GameObject);
        loading.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);
        yield return new WaitForSeconds(0.1f);

        AdsHandler.Instance.ShowUnityAd();
        yield return new WaitForSeconds(0.4f);
        loading.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);

        // The waits add up to 0.1 + 0.4 + 1 = 1.5 s, so the load comes before the 1.4 s fade-out
        // that began at 0.5 s would end at 1.9 s.
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene("PSM_Mob_Selection5");

    }
    public void OnClickReplay()
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void OnClickGoToMainMenu()
    {
        SoundManager.instance.PlayBackgroundMusic(SoundManager.instance.BG);
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        SceneManager.LoadScene("PSM_Mob_MainMenu0");
    }
}

/*
 * Shows the selection screen, where two items stay locked until a rewarded video finishes. Unlocks
 * are stored in PlayerPrefs, so Start destroys the lock objects and shows the items on every later
 * visit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class PSM_Mob_SelectionManager : MonoBehaviour
{

    public GameObject meshing;
    public GameObject toy;
    GameObject lockedObj;
    
    // Use this for initialization
    void Start()
    {
        Debug.Log(PlayerPrefs.GetInt("ToyVideo"));
        AdsHandler.Instance.HideBanner();
        if (PlayerPrefs.GetInt("MashingVideoAd") == 1)
        {
            Destroy(GameObject.Find("Mashing VideoAd").gameObject);
            meshing.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ToyVideo") == 1)
        {
            Destroy(GameObject.Find("Toy Video").gameObject);
            toy.SetActive(true);
        }
    }

    /// <summary>
    /// The banner hidden in Start is shown again as the chosen scene loads.
    /// </summary>
    public void OnClickLoadScene(string sceneName)
    {
        SoundManager.instance.PlaySingle(SoundManager.instance.click);
        SceneManager.LoadScene(sceneName);
        AdsHandler.Instance.ShowBanner();
    }

    /// <summary>
    /// The pressed lock is kept for HandleShowResult. If no rewarded video is ready, nothing
    /// happens and the lock stays.
    /// </summary>
    public void ShowRewardedAd(GameObject currLock)
    {
        Debug.Log("1");
        lockedObj = currLock;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished video unlocks anything. The lock's name picks the stored key and the item,
    /// and the lock is destroyed even when its name matches neither.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                

                if (lockedObj.name == "Mashing VideoAd")
                {
                    PlayerPrefs.SetInt("MashingVideoAd", 1);
                    meshing.SetActive(true);
                }
                else if (lockedObj.name == "Toy Video")
                {
                    PlayerPrefs.SetInt("ToyVideo", 1);
                    toy.SetActive(true);
                }
                Destroy(lockedObj);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

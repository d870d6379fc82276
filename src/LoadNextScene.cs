/*
 * When LoadNewLevel is called, waits two seconds, then opens the main menu or the consent scene
 * depending on a stored preference; Start and Update do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void LoadNewLevel()
    {
        StartCoroutine(NextLevel());
    }
    IEnumerator NextLevel()
    {
        yield return new WaitForSeconds(2f);
        // GetInt returns 0 for a key never saved, so a first run goes to the consent scene.
        int gdpr = PlayerPrefs.GetInt("GDPR");
        if (gdpr == 1)
        {
            SceneManager.LoadScene("PSM_Mob_MainMenu0");

        }
        else
        {
            SceneManager.LoadScene("GDPR Consent");
        }

    }

}

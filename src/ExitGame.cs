using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is also the Android back button; Application.Quit has no effect in the
            // editor.
            Application.Quit();
        }
    }
}

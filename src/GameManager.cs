/*
 * Holds two index values in a lazily created singleton, loads them from PlayerPrefs on request,
 * and resets a related PlayerPrefs key.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager
{

    // Static singleton property
    public static GameManager Instance
    {
        get{
            if (instance == null){
                instance = new GameManager();
            }
            return instance;
        }
    }
    private static GameManager instance;

    // Some class member variables
    public int poopIndex = 5;
    public int faceIndex = 7;

    private GameManager() {
        
    }

    public void ResetGameManager(){
        
        PlayerPrefs.SetInt("DirectSelectionScene" , 0);
    }

    public void SetGameManager(){
        // GetInt returns 0 for a missing key, which replaces the defaults 5 and 7.
        poopIndex   = PlayerPrefs.GetInt("poopIndex");
        faceIndex   = PlayerPrefs.GetInt("faceIndex");
    }

}

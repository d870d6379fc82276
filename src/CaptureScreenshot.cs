/*
 * Hides the passed object and every object in objsToHide, captures the whole screen into a texture
 * at the end of a frame, encodes it as PNG and writes it under the persistent data path on a
 * background thread before loading build-index scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Threading;

public class CaptureScreenshot : MonoBehaviour
{
    public GameObject[] objsToHide;
    private int imageIndex;
    private Texture2D texture;

    public void CaptureScreen(GameObject obj)
    {
        obj.SetActive(false);
        for (int i = 0; i < objsToHide.Length; i++)
        {
            objsToHide[i].SetActive(false);
        }
        StartCoroutine(screenShotCoroutine());
    }

    IEnumerator screenShotCoroutine()
    {
        // ReadPixels reads the rendered frame, so the capture has to wait until rendering for this
        // frame has finished.
        yield return new WaitForEndOfFrame();
        // The file name has no index, so each capture overwrites the same file.
        string path = Application.persistentDataPath + "/AlreviaScreenshot_" + ".png";
        Texture2D screenImage = new Texture2D(Screen.width, Screen.height);
        screenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        for (int i = 0; i < 15; i++)
        {
            yield return null;
        }
        screenImage.Apply();
        for (int i = 0; i < 15; i++)
        {
            yield return null;
        }
        //Encode to a PNG
        byte[] imageBytes = screenImage.EncodeToPNG();
        for (int i = 0; i < 15; i++)
        {
            yield return null;
        }
        //Write out the PNG.
        Thread saveImage = new Thread(() => {
            Thread.Sleep(100);
            File.WriteAllBytes(path, imageBytes);
        });
        saveImage.Start();
        // The thread is not joined, so the scene load starts while the file write may still be
        // pending.
        SceneManager.LoadScene(1);


    }
}

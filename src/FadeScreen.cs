using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading screen (the LoadingCanvas prefab): fades its Image in, survives the scene load that
/// follows, then fades out and removes itself. The Image is the first one on this object or
/// below it.
/// </summary>
public class FadeScreen : MonoBehaviour
{
    int fadeNumber;

    public void FadeInLoadingScreen(float time)
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(Fade(0f, 1f, time, false));
    }

    /// <summary>
    /// Fades from the current alpha to clear over time, then destroys the loading screen.
    /// </summary>
    public void FadeOutLoadingScreen(float time)
    {
        Image image = FindImage(transform);
        StartCoroutine(Fade(image != null ? image.color.a : 1f, 0f, time, true));
    }

    IEnumerator Fade(float from, float to, float time, bool removeAtEnd)
    {
        // A newer fade takes over: the older coroutine sees the changed number and stops.
        int number = ++fadeNumber;
        Image image = FindImage(transform);
        float elapsed = 0f;
        while (elapsed < time)
        {
            SetAlpha(image, Mathf.Lerp(from, to, elapsed / time));
            yield return null;
            if (number != fadeNumber)
            {
                yield break;
            }
            elapsed += Time.deltaTime;
        }
        SetAlpha(image, to);
        if (removeAtEnd)
        {
            Destroy(gameObject);
        }
    }

    static void SetAlpha(Image image, float alpha)
    {
        if (image != null)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    static Image FindImage(Transform root)
    {
        Image image = root.GetComponent<Image>();
        for (int i = 0; image == null && i < root.childCount; i++)
        {
            image = FindImage(root.GetChild(i));
        }
        return image;
    }
}

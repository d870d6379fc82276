/*
 * Exposes DontDestroyOnLoad so a given object is kept across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{

    static bool created = false;

    public void DoNotDestroy(GameObject obj)
    {
        DontDestroyOnLoad(obj);
    }
}

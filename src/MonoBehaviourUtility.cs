using UnityEngine;

/// <summary>
/// Helpers for scripts that expose a scene manager through a static cached field.
/// </summary>
public static class MonoBehaviourUtility
{
    /// <summary>
    /// Returns the cached manager, or finds the one in the scene and caches it (null when there is
    /// none).
    /// </summary>
    public static T GetManager<T>(ref T manager) where T : MonoBehaviour
    {
        if (manager == null)
        {
            manager = Object.FindObjectOfType<T>();
        }
        return manager;
    }
}

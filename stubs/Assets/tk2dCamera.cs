// Stand-in for 2D Toolkit's tk2dCamera: only its camera settings are kept; nothing is rendered.
using UnityEngine;

public class tk2dCameraSettings
{
    public float orthographicSize = 1f;
}

/// <summary>Instance is the camera that woke last, else the one found in the scene.</summary>
public class tk2dCamera : MonoBehaviour
{
    static tk2dCamera instance;

    public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();

    public static tk2dCamera Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<tk2dCamera>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }
}

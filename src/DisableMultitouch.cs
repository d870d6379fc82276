using UnityEngine;

public class DisableMultitouch : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This is a global setting. Only the first touch is reported, so extra fingers cannot
        // start a second drag or tap.
        Input.multiTouchEnabled = false;
    }
}

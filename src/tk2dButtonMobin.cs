using UnityEngine;

/// <summary>
/// Tap button on a collider. While enabled, a press and release on it sends messageName to
/// targetObject; pressedMessageName and releasedMessageName (optional) are sent when the press
/// starts and ends, for hold actions. Every message gets this button's object as argument.
/// Disabled, it ignores the pointer.
/// </summary>
public class tk2dButtonMobin : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "";
    public string pressedMessageName = "";
    public string releasedMessageName = "";

    bool isPressed;

    void OnMouseDown()
    {
        // A press that starts while disabled counts for nothing, even if the button is enabled
        // before the release.
        isPressed = enabled;
        if (isPressed)
        {
            Send(pressedMessageName);
        }
    }

    void OnMouseUp()
    {
        if (enabled && isPressed)
        {
            Send(releasedMessageName);
        }
    }

    void OnMouseUpAsButton()
    {
        if (enabled && isPressed)
        {
            Send(messageName);
        }
    }

    void Send(string message)
    {
        if (targetObject != null && !string.IsNullOrEmpty(message))
        {
            targetObject.SendMessage(message, gameObject);
        }
    }
}

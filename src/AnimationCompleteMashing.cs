/*
 * Turns off this object's Animator when its animation ends, then sends the named message to
 * nextTool if one is set.
 */
using UnityEngine;

public class AnimationCompleteMashing : MonoBehaviour
{
	public GameObject nextTool;
	public string nextToolEvent;

    public void OnAnimationCompleted()
    {
        gameObject.GetComponent<Animator>().enabled = false;
        gameObject.GetComponent<Animator>().speed = 0f;
        if (!string.IsNullOrEmpty(nextToolEvent))
        {
			nextTool.SendMessage(nextToolEvent);
        }
    }
}

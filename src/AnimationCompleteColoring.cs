/*
 * On animation end, switches off this object's Animator and sends the named event, if there is
 * one, to the next tool.
 */
using UnityEngine;

public class AnimationCompleteColoring : MonoBehaviour {

	public GameObject nextTool;
	public string nextToolEvent;

	public void OnAnimationCompleted()
	{
        this.gameObject.GetComponent<Animator>().enabled = false;
        this.gameObject.GetComponent<Animator>().speed = 0f;
        if (!string.IsNullOrEmpty(nextToolEvent))
		{
			nextTool.SendMessage (nextToolEvent);
		}
	}


}

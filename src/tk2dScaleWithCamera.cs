/*
 * Sets the tk2d camera's orthographic size every frame, in the editor as well, so the view spans
 * targetWidth / pixelsToUnits world units across at any aspect ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dScaleWithCamera : MonoBehaviour {
	public int targetWidth = 640;
	public float pixelsToUnits = 100;
	
	// Update is called once per frame
	void Update () {
		
		// For example, with targetWidth 640 on a 1280x720 screen this gives a height of 360, so
		// the orthographic size is 1.8.
		int targetHeight = Mathf.RoundToInt((((float)targetWidth/Screen.width)*Screen.height));
		tk2dCamera.Instance.CameraSettings.orthographicSize = (targetHeight/pixelsToUnits)/2;
	}
}

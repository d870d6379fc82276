/*
 * Drives the smashing animation from pointer input. While isBeginProcess is set, holding the
 * button over any 3D collider along this object's forward axis runs the animator and drag sound
 * and hides the hint. Releasing pauses the animator and shows the hint again.
 */
using UnityEngine;

public class PotatoMesherManager : MonoBehaviour
{
	public bool isBeginProcess;
	string trigger = "Mesher1";

	private void Update()
	{
		if (isBeginProcess)
		{
			RaycastHit hit;

			if (Input.GetMouseButton(0) && Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hit, 1000))
			{
				GetComponent<Animator>().enabled = true;
				SoundManager.instance.PlayMusicInDrag(SoundManager.instance.squicy);
				gameObject.transform.Find("HintSmasher").GetComponent<HandHint>().HideClickHint();
				GetComponent<Animator>().SetTrigger(trigger);
			}
			if (Input.GetMouseButtonUp(0))
			{
				GetComponent<Animator>().enabled = false;
				GetComponent<Animator>().StopPlayback();
				SoundManager.instance.StopPlaySingle();
				gameObject.transform.Find("HintSmasher").GetComponent<HandHint>().ShowClickHint();
			}
		}
	}

	/// <summary>
	/// Resets the face to entry 0 of PSM_Mob_PotatoMesher's spritePoopFace, with both objects found
	/// by scene path.
	/// </summary>
	public void ChangeSadFace()
    {
		Debug.Log("ChangeSadFace");
		GameObject.Find("SmasherActivity/PoopParent/Face").GetComponent<SpriteRenderer>().sprite = GameObject.Find("PSM_Mob_PotatoMesher").GetComponent<PSM_Mob_PotatoMesher>().spritePoopFace[0];
	}
}

/*
 * Turns off the toy parent's Animator, then has the object named PSM_Mob_ToyManager run
 * OnCompleteShoeActivity through SendMessage.
 */
using UnityEngine;

public class ToyCompleted : MonoBehaviour
{
    public GameObject toyActivityParent;

    public void OnCompletdShoe()
    {
        toyActivityParent.GetComponent<Animator>().enabled = false;
        GameObject.Find("PSM_Mob_ToyManager").gameObject.SendMessage("OnCompleteShoeActivity");
    }
}

using UnityEngine;

public class HandleAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Looks up objects by name, so renaming "Hand" or "BG (1)" breaks this call.
    /// </summary>
    public void StopHandAnim()
    {
        Debug.Log("StopHandAnim");
        Animator anim = GameObject.Find("Hand").GetComponent<Animator>();
        anim.SetBool("HandAnim", false);
        GameObject.Find("BG (1)").SendMessage("StopAnim");
    }
    // Update is called once per frame
    void Update()
    {

    }
}

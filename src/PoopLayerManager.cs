/*
 * Forwards OnCompltedPoopLayerAnim to the PSM_Mob_PoopLayerManager object found by name.
 */
using UnityEngine;

public class PoopLayerManager : MonoBehaviour {
    public void OnCompltedPoopLayerAnim()
    {
        GameObject.Find("PSM_Mob_PoopLayerManager").GetComponent<PSM_Mob_PoopLayerManager>().OnCompltedPoopLayerAnim();
    }
}

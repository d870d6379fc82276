/*
 * Makes the attached light flicker by giving it a random intensity every 0.1 seconds, then
 * destroys this component after five seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class BlueLightFlicker : MonoBehaviour
{
    Light m_PointLight;

    // Use this for initialization
    void Start()
    {

        m_PointLight = this.gameObject.GetComponent<Light>();
        Timers.TimersManager.SetLoopableTimer(this, 0.1f, ChangeIntensity);
        Timers.TimersManager.SetTimer(this, 5, delegate
        {
            GameObject.Destroy(this);
        });
    }

    void ChangeIntensity()
    {
        // The float overload of Random.Range includes both ends, so intensity falls anywhere from
        // 0 to 3.
        m_PointLight.intensity = Random.Range(0.0f, 3.0f);
    }
}

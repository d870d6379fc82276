/*
 * Gives the attached light a random intensity from 0 to 3 whenever ChangeIntensity is called;
 * nothing here calls it.
 */
using UnityEngine;


[RequireComponent(typeof(Light))]
public class RedLightFlicker : MonoBehaviour
{
    Light m_PointLight;

    // Use this for initialization
    void Start()
    {
        m_PointLight = this.gameObject.GetComponent<Light>();
    }

    public void ChangeIntensity()
    {
        m_PointLight.intensity = Random.Range(0.0f, 3.0f);
    }
}

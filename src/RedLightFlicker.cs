/*
 * Caches the required Light at start, and the public ChangeIntensity sets its intensity to a
 * random float from 0 to 3.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class RedLightFlicker : MonoBehaviour
{
    private Light m_PointLight;

    // Use this for initialization
    void Start()
    {
        m_PointLight = gameObject.GetComponent<Light>();
    }

    public void ChangeIntensity()
    {
        m_PointLight.intensity = Random.Range(0.0f, 3.0f);
    }
}

/*
 * Caches the required Light component at start and can set that light's intensity to a random
 * value from 0 to 3.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class BlueLightFlicker : MonoBehaviour
{
    private Light m_PointLight;

    // Use this for initialization
    void Start()
    {
        m_PointLight = gameObject.GetComponent<Light>();
    }

    private void ChangeIntensity()
    {
        m_PointLight.intensity = Random.Range(0.0f, 3.0f);
    }
}

/*
 * Each frame, sets the light's intensity to a random value within FlickerAmount of its intensity
 * at Start; e.g. 2 ± 0.5 gives 1.5 to 2.5.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
    private Light _light;
    private float _intensity;
    public float FlickerAmount;

    private void Start()
    {
        _light = GetComponent<Light>();
        _intensity = _light.intensity;
    }

    private void Update()
    {
        _light.intensity = Random.Range(_intensity - FlickerAmount, _intensity + FlickerAmount);
    }
}

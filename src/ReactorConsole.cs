/*
 * Single-use console: the first player collision removes one charge from the linked controlled
 * door and turns its light red. After that, Update fades the reactor's emission colour toward red
 * each frame.
 */
using UnityEngine;

public class ReactorConsole : MonoBehaviour
{
    public DoorUnlockControlled TheDoor;
    private Light _light;

    private bool _active = true;
    public GameObject TheReactor;

    private void Start()
    {
        _light = gameObject.GetComponentInChildren<Light>();
    }

    private void Update()
    {
        if (!_active)
            TheReactor.GetComponent<Renderer>().material.SetColor("_EmissionColor",
                Color.Lerp(TheReactor.GetComponent<Renderer>().material.GetColor("_EmissionColor"), Color.red,
                    Time.deltaTime));
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!_active)
            return;
        if (!other.gameObject.CompareTag("Player"))
            return;
        _active = false;
        TheDoor.RemoveCharge();

        _light.color = Color.red;
    }
}

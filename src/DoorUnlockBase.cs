/*
 * Shared door behaviour. Start caches child animators and lights. OpenTheDoor marks the door
 * unlocked, fires the Open trigger, turns the lights green, plays the sound on a closed-to-open
 * change and disables the box collider. CloseTheDoor waits three seconds of scaled time, fires
 * Close and re-enables the collider.
 */
using System.Collections;
using UnityEngine;

public class DoorUnlockBase : MonoBehaviour
{
    protected bool _isLocked = true;
    protected Animator[] _animators;
    protected bool IsOpen;
    private Light[] _lights;
    public AudioClip Sound;

    private void Start()
    {
        _animators = GetComponentsInChildren<Animator>();
        _lights = GetComponentsInChildren<Light>();
    }

    protected void UnlockTheDoor()
    {
        foreach (var l in _lights)
            l.color = Color.green;
    }

    public void OpenTheDoor()
    {
        _isLocked = false;
        foreach (var a in _animators)
            a.SetTrigger("Open");
        UnlockTheDoor();
        // IsOpen guards the sound, so calling OpenTheDoor on an already-open door stays silent.
        if (!IsOpen)
            AudioSource.PlayClipAtPoint(Sound, transform.position, 0.2f);
        IsOpen = true;
        // With the collider off, no trigger entries arrive while the door is open.
        GetComponent<BoxCollider>().enabled = false;
    }

    protected IEnumerator CloseTheDoor()
    {
        // Closing leaves the lights green and _isLocked false.
        yield return new WaitForSeconds(3);
        foreach (var a in _animators)
            a.SetTrigger("Close");

        GetComponent<BoxCollider>().enabled = true;
        IsOpen = false;
    }
}

/*
 * Pickup: when the player enters, it adds a key to the player's PlayerKeys, plays the sound at
 * this spot and destroys itself.
 */
using UnityEngine;

public class KeyTrigger : MonoBehaviour, PlayerCombat.IShootThrough
{
    public AudioClip audio;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        other.GetComponent<PlayerKeys>().AddKey();
        AudioSource.PlayClipAtPoint(audio, transform.position);
        Destroy(gameObject);
    }
}

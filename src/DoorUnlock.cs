/*
 * Player-triggered door that, while locked, asks the player's PlayerKeys to unlock it; once open
 * it schedules closing after three seconds.
 */
using UnityEngine;

public class DoorUnlock : DoorUnlockBase, PlayerCombat.IShootThrough
{
    public AudioClip UnlockSound;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        if (_isLocked)
        {
            // If TryUnlock returns false, the door stays shut and locked; OpenTheDoor clears
            // _isLocked, so later entries skip this check.
            if (!other.GetComponent<PlayerKeys>().TryUnlock())
                return;
            AudioSource.PlayClipAtPoint(UnlockSound, transform.position);
        }

        OpenTheDoor();
        StartCoroutine("CloseTheDoor");
    }
}

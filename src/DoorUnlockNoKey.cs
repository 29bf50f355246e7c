/*
 * Door with no lock check: player contact opens it and schedules it to close three seconds later.
 */
using UnityEngine;

public class DoorUnlockNoKey : DoorUnlockBase, PlayerCombat.IShootThrough
{
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        OpenTheDoor();
        StartCoroutine("CloseTheDoor");
    }
}

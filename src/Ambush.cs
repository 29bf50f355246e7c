/*
 * When the player enters this trigger, the linked door is opened and every listed enemy is told to
 * start attacking.
 */
using UnityEngine;

public class Ambush : MonoBehaviour, PlayerCombat.IShootThrough
{
    public DoorUnlockBase TheDoor;
    public EnemyAttack[] Enemies;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        TheDoor.OpenTheDoor();
        foreach (var e in Enemies)
            e.StartAttack();
    }
}

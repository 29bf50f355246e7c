/*
 * Door held shut until Charges reaches zero. Each RemoveCharge call decrements it and, while
 * _alarmsActive is false, enables the alarm animators and sets the scene's /Alarm audio volume to
 * 0.25. At zero the lights turn green and a dialog message appears. After that, player contact
 * opens the door and closes it three seconds later.
 */
using UnityEngine;

public class DoorUnlockControlled : DoorUnlockBase, PlayerCombat.IShootThrough
{
    private bool _alarmsActive;

    public int Charges;
    public GameObject[] Alarms;

    public void RemoveCharge()
    {
        Charges--;
        if (!_alarmsActive)
        {
            foreach (var o in Alarms)
            {
                o.GetComponent<Animator>().enabled = true;
            }

            GameObject.Find("/Alarm").GetComponent<AudioSource>().volume = 0.25f;
        }

        // Exactly zero is needed; e.g. Charges 2 unlocks on the second call.
        if (Charges == 0)
        {
            UnlockTheDoor();
            GameObject.Find("/UIPackage/TextDialogCanvas").GetComponent<ConsoleView>()
                .Display("It worked! The northern elevator should now be accessible!");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // While charges remain, contact does nothing.
        if (Charges > 0)
            return;
        if (!other.CompareTag("Player"))
            return;
        OpenTheDoor();
        StartCoroutine("CloseTheDoor");
    }
}

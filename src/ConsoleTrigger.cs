/*
 * Shows its text once in the shared dialog console when the player first enters the trigger; later
 * entries do nothing because _active is cleared before Display runs.
 */
using UnityEngine;

public class ConsoleTrigger : MonoBehaviour, PlayerCombat.IShootThrough
{
    [TextArea]
    public string Text;
    private bool _active = true;

    private void OnTriggerEnter(Collider other)
    {
        if (!_active || !other.CompareTag("Player"))
            return;
        _active = false;
        GameObject.Find("/UIPackage/TextDialogCanvas").GetComponent<ConsoleView>().Display(Text);
    }
}

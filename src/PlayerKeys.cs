using UnityEngine;

public class PlayerKeys : MonoBehaviour
{
    public int Keys { get; private set; }

    public void AddKey()
    {
        Keys++;
    }

    /// <summary>
    /// Spends one key; answers false when the player has none.
    /// </summary>
    public bool TryUnlock()
    {
        if (Keys == 0)
            return false;
        Keys--;
        return true;
    }
}

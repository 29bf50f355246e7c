using UnityEngine;

/// <summary>
/// Stops game time while a dialog or menu is open; real-time waits go on.
/// </summary>
public static class Pauser
{
    public static bool IsPaused { get; private set; }

    public static void Pause()
    {
        Time.timeScale = 0;
        IsPaused = true;
    }

    public static void UnPause()
    {
        Time.timeScale = 1;
        IsPaused = false;
    }
}

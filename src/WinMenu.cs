using UnityEngine;

public class WinMenu : MenuBase
{
    /// <summary>
    /// Shows the win menu and pauses the game.
    /// </summary>
    public void Finish()
    {
        Active = true;
        MenuUI.SetActive(true);
        Pauser.Pause();
    }
}

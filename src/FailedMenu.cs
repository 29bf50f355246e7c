/*
 * Failure screen: Fail plays the fail sound at the main camera if one exists, shows the menu with
 * its Fail animation and pauses the game. LoadMenu loads the Menu scene, clears Active and
 * unpauses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FailedMenu : MenuBase
{
    public AudioClip FailSound;

    public void Fail()
    {
        if(Camera.main != null)
            AudioSource.PlayClipAtPoint(FailSound, Camera.main.transform.position);
        Active = true;
        MenuUI.SetActive(true);
        MenuUI.GetComponent<Animator>().SetTrigger("Fail");
        Pauser.Pause();
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
        Active = false;
        Pauser.UnPause();
    }
}

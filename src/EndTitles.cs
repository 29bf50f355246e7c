/*
 * On Start, shows its text through the ConsoleView on the same object. After one real-time second
 * it waits until the game is unpaused, then fades out and loads the Menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndTitles : MonoBehaviour
{
    [TextArea]
    public string Text;

    private IEnumerator Return()
    {
        yield return new WaitForSecondsRealtime(1);
        yield return new WaitUntil(() => !Pauser.IsPaused);
        var fader = GameObject.Find("/Canvas/Fader");
        fader.GetComponent<Animator>().SetTrigger("FadeOut");
        // Waits until the fader image's alpha is within 0.01 of fully opaque.
        yield return new WaitUntil(() => System.Math.Abs(fader.GetComponent<Image>().color.a - 1) < 0.01f);
        SceneManager.LoadScene("Menu");
    }

    private void Start()
    {
        GetComponent<ConsoleView>().Display(Text);
        StartCoroutine(Return());
    }
}

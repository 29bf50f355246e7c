/*
 * Typewriter dialog box: Display clears the text, shows the panel, pauses the game and starts a
 * coroutine that appends one character per wait. The waits are real-time, so they do not depend on
 * Time.timeScale. Update closes the panel on Space, stops the coroutine and unpauses.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ConsoleView : MonoBehaviour
{
    public GameObject TextField;
    public GameObject TmpObject;

    private TextMeshProUGUI _text;
    private Coroutine _coroutine;
    
    private void Awake()
    {
        _text = TmpObject.GetComponent<TextMeshProUGUI>();
    }

    public void Display(string text)
    {
        _text.text = "";
        TextField.SetActive(true);
        Pauser.Pause();
        _coroutine = StartCoroutine(PlayText(text));
    }

    private IEnumerator PlayText(string text)
    {
        foreach (var c in text)
        {
            _text.text += c;
            // A period holds for 0.2 s and any other character for 0.03 s; e.g. "Hi." takes 0.03 +
            // 0.03 + 0.2 = 0.26 s.
            if (c == '.')
                yield return new WaitForSecondsRealtime(0.2f);
            else
                yield return new WaitForSecondsRealtime(0.03f);
        }
    }

    void Update()
    {
        // Space is read only while the panel is shown.
        if (!TextField.activeInHierarchy)
            return;
        if (!Input.GetKeyDown("space"))
            return;
        TextField.SetActive(false);
        StopCoroutine(_coroutine);
        _text.text = "";
        Pauser.UnPause();
    }
}

/*
 * Level-end trigger: when the player enters, it plays the finish sound on this object's
 * AudioSource at 0.14 volume. It then calls Finish on the WinMenu that Start found under
 * /UIPackage/WinCanvas.
 */
using UnityEngine;

public class Finish : MonoBehaviour, PlayerCombat.IShootThrough
{
    public AudioClip soundFinish;
    private AudioSource audioSource;
    private WinMenu _winMenu;

    void Start()
    {
        _winMenu = GameObject.Find("/UIPackage/WinCanvas").GetComponent<WinMenu>();
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            audioSource.PlayOneShot(soundFinish, 0.14f);
            _winMenu.Finish();
        }
    }
}

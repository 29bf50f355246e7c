using System.Collections;
using UnityEngine;

public class PlayerShield : MonoBehaviour
{
    public enum Status
    {
        Inactive,
        Active
    }

    /// <summary>
    /// A child tagged "Shield" with a collider, shown while the shield is up.
    /// </summary>
    public GameObject Shield;
    public float Duration = 5f;

    public Status ShieldStatus { get; private set; }

    private void Update()
    {
        if (ShieldStatus == Status.Active || !Input.GetMouseButtonDown(1))
            return;
        StartCoroutine(Raise());
    }

    private IEnumerator Raise()
    {
        ShieldStatus = Status.Active;
        Shield.SetActive(true);
        yield return new WaitForSeconds(Duration);
        Shield.SetActive(false);
        ShieldStatus = Status.Inactive;
    }
}

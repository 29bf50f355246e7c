/*
 * Follow camera: Start snaps to the target plus DefaultOffset with DefaultRotation. Update then
 * eases toward that point with SmoothDamp, catching up in roughly smoothTime seconds; rotation is
 * not changed afterwards.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public float smoothTime = 0.3F;
    public Transform target;

    /// <summary>
    /// Velocity carried between frames by SmoothDamp.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    public Vector3 DefaultOffset = new Vector3(0.0f, 10.8f, -3.6f);
    public Vector3 DefaultRotation = new Vector3(66.0f, 0, 0);

    // Use this for initialization
    private void Start()
    {
        transform.position = target.position + DefaultOffset;
        transform.eulerAngles = DefaultRotation;
    }

    private void Update()
    {
        transform.position = Vector3.SmoothDamp(transform.position, target.position + DefaultOffset, ref velocity,
            smoothTime);
    }
}

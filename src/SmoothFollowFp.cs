using UnityEngine;

public class SmoothFollowFp : MonoBehaviour
{
    public Transform target;

    private Vector3 _offset;

    private void Start()
    {
        // Offset is captured once at Start and kept from then on.
        _offset = transform.position - target.position;
    }

    private void Update()
    {
        transform.position = target.position + _offset;
    }
}

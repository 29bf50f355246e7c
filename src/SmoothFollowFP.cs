using UnityEngine;

public class SmoothFollowFp : MonoBehaviour
{
    public Transform target;

    private Vector3 _offset;

    private void Start()
    {
        // Offset is captured once at Start but is never applied.
        _offset = transform.position - target.position;
    }

    private void Update()
    {
    }
}

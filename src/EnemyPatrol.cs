/*
 * Walks an enemy through WayPoints in order, looping back to the first. Awake checks the list and
 * applies passive speed and animation speed from RobotType. Update watches the current waypoint;
 * within 0.5 units it starts WaitAtWp. WaitAtWp pauses for WaitTime seconds of scaled time and
 * then sets the next waypoint as the destination.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class EnemyPatrol : MonoBehaviour
{
    public RobotTypeBase RobotType;
    public bool IsEnabled { get; set; } = true;
    [Space(10)]
    [Tooltip("Waypoints where the enemy will patrol in the specified order. Use default cube GameObjects placed in the scene as a waypoints.")]
    public GameObject[] WayPoints;
    [Space(10)]
    [Tooltip("How long will the enemy stay on each waypoint in seconds.")]
    public int WaitTime = 2;
    private const float WayPointRadius = 0.5f;
    private NavMeshAgent _agent;
    private Animator _animator;
    private Rigidbody _rb;
    /// <summary>
    /// Index of the waypoint being approached or waited at.
    /// </summary>
    private int _currentWpIdx = 0;
    private bool _waiting;

    private void Awake()
    {
        CheckErrors();
        _agent = GetComponent<NavMeshAgent>();

        _rb = GetComponent<Rigidbody>();
        _animator = GetComponent<Animator>();

        _agent.speed = RobotType.WalkSpeedPassive();
        _animator.speed = RobotType.AnimationSpeed();
    }

    private void Update()
    {
        if (!IsEnabled)
            return;
        // _waiting keeps to one wait per arrival, since the enemy stays in range while it waits.
        if (Vector3.Distance(transform.position, WayPoints[_currentWpIdx].transform.position) < WayPointRadius && !_waiting)
            StartCoroutine(WaitAtWp());
    }

    private IEnumerator WaitAtWp()
    {
        _waiting = true;
        yield return new WaitForSeconds(WaitTime);
        NextWp();
        _waiting = false;
    }

    private void NextWp()
    {
        // Wraps to 0 after the last; e.g. with 3 waypoints the order is 0, 1, 2, 0.
        _currentWpIdx = _currentWpIdx + 1 >= WayPoints.Length ? 0 : _currentWpIdx + 1;
        _agent.SetDestination(WayPoints[_currentWpIdx].transform.position);
    }

    private void CheckErrors()
    {
        if(WayPoints == null || WayPoints.Length == 0)
            Debug.LogError("Waypoints are null or some of them are not defined!");

        for (int i = 0; i < WayPoints.Length; i++)
        {
            if (WayPoints[i] == null)
                Debug.LogError("Waypoint " + i + " is not defined!");
        }
    }
}

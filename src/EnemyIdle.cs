/*
 * Idle wandering around the spawn point. Awake records the centre, applies passive speed and
 * animation speed from RobotType and picks a first target. GenerateNextPosition picks a random
 * point in a square around the centre, plans a NavMesh path and sets it. Update starts a random
 * wait whenever the enemy is within 0.3 of its target, then a new point is chosen.
 * CancelMovementRoutine abandons a move after three seconds by clearing the path and treating the
 * current position as reached.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using System.Collections;

public class EnemyIdle : MonoBehaviour
{
    public RobotTypeBase RobotType;
    public bool IsEnabled { get; set; } = true;
    [Tooltip("Estimate radius of the idleing area around the enemy starting point. Note: rect is used instead of circle.")]
    public float radius = 4f;
    [Tooltip("Min and Max time in seconds to take next move (final time is randomized between)")]
    public int maxWait = 5;
    [Tooltip("Min and Max time in seconds to take next move (final time is randomized between)")]
    public int minWait = 3;
    
    private Coroutine _routine;
    private bool _isWaiting;
    private Vector3 _target;
    private Vector3 _center;
    private Animator _enemyAnimator;
    private NavMeshAgent _agent;
    private readonly float _waypointRadius = 0.3f;

    private void Awake()
    {
        _center = transform.position;
        _target = transform.position;
        _enemyAnimator = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();

        _agent.speed = RobotType.WalkSpeedPassive();
        _enemyAnimator.speed = RobotType.AnimationSpeed();
        GenerateNextPosition();
    }

    private void Update()
    {
        if (!IsEnabled)
            return;
        if (Vector3.Distance(_target, transform.position) <= _waypointRadius)
        {
            // _isWaiting stops a second wait from starting while the enemy sits at the target.
            if (!_isWaiting)
                StartCoroutine(WaitRandom());
            Animate(false);
        }
        else
            Animate(true);
    }

    private IEnumerator WaitRandom()
    {
        _isWaiting = true;
        // Integer Random.Range excludes the maximum, so the defaults 3 and 5 give a wait of 3 or 4
        // seconds.
        yield return new WaitForSeconds(Random.Range(minWait, maxWait));

        // Once idling is switched off, e.g. by StartAttack, no new point is chosen.
        if (IsEnabled && enabled)
            GenerateNextPosition();
        _isWaiting = false;
    }
    
    private IEnumerator CancelMovementRoutine()
    {
        yield return new WaitForSeconds(3);
        _agent.ResetPath();
        _target = transform.position;
    }

    private void GenerateNextPosition()
    {
        // Offsets are taken from _center rather than the current position, so wandering stays
        // within 2 × radius of the start on each axis; height is the current y.
        var pos = new Vector3(Random.Range(-radius, radius) + _center.x, transform.position.y, Random.Range(-radius, radius) + _center.z);
        var path = new NavMeshPath();
        if (_agent.CalculatePath(pos, path))
        {
            // Long paths are shortened: with more than three corners, the path is replanned to the
            // third corner; e.g. corners A B C D E become a path to C.
            if (path.corners.Length > 3)
                _agent.CalculatePath(path.corners[2], path);
            _agent.SetPath(path);
            // The target is the path's last corner, which need not equal pos.
            _target = path.corners.Last();
            // After three seconds the move is dropped even if unfinished.
            _routine = StartCoroutine("CancelMovementRoutine");
        }
    }

    private void Animate(bool walking)
    {
        if (_enemyAnimator != null)
            _enemyAnimator.SetBool("Walking", walking);
    }
}

/*
 * Chase and contact logic for one enemy. StartAttack switches off the patrol and idle components,
 * sets walking, optionally wakes nearby swarming robots and raises the agent speed. Update then
 * sets the player's position, at the enemy's height, as the NavMesh destination each frame. On
 * touching the player or shield, a non-active shield fails the level. An active shield knocks the
 * enemy back physically, and Stun restores navigation after two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class EnemyAttack : MonoBehaviour
{
    public RobotTypeBase RobotType;

    /// <summary>
    /// False until StartAttack; nothing in this class sets it back to false.
    /// </summary>
    public bool IsEnabled { get; set; }
    
    public AudioClip StartAttackSound;

    private EnemyPatrol _ep;
    private EnemyIdle _ei;
    
    private GameObject _player;
    private Rigidbody _rb;
    private Animator _animator;
    private NavMeshAgent _agent;
    private bool _isStunned;
    private FailedMenu _menuUi;
    private PlayerShield _shield;


    private void Awake()
    {
        _ep = GetComponent<EnemyPatrol>();
        _ei = GetComponent<EnemyIdle>();
        _player = GameObject.FindGameObjectWithTag("Player");
        _rb = GetComponent<Rigidbody>();
        _animator = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
        _shield = _player.GetComponent<PlayerShield>();
        // The ?. leaves _menuUi null when the scene has no FailCanvas.
        _menuUi = GameObject.Find("/UIPackage/FailCanvas")?.GetComponent<FailedMenu>();
        CheckErrors();
    }

    private void Update()
    {
        if (!IsEnabled)
            return;
        if (_isStunned)
            return;
        
        AttackPlayer();
    }

    private IEnumerator Stun()
    {
        yield return new WaitForSeconds(2);
        // If this component was disabled during the stun, e.g. by EnemyHP on death, navigation is
        // not restored.
        if (!enabled)
            yield break;
        _animator.speed = RobotType.AnimationSpeed();
        _rb.isKinematic = true;
        _agent.enabled = true;
        _isStunned = false;
    }

    private void AttackPlayer()
    {
        var pos = _player.transform.position;
        // Flattening the target to the enemy's own height keeps the destination on its level.
        pos.y = transform.position.y;
        _agent.SetDestination(pos);
    }

    private void Swarm()
    {
        var enemies = GameObject.FindGameObjectsWithTag("Hexapod");
        foreach (var go in enemies)
        {
            var enemyAggro = go.GetComponent<EnemyAggro>();
            var enemyAttack = go.GetComponent<EnemyAttack>();
            if(enemyAggro == null || enemyAttack == null)
                continue;
            // Each candidate's own aggro Radius decides the range; e.g. with Radius 10, a robot 8
            // units away qualifies.
            if(!(Vector3.Distance(go.transform.position, transform.position) < enemyAggro.Radius))
                continue;
            // If this enemy finds itself, its IsEnabled is already true, so its StartAttack
            // returns at once.
            if(enemyAttack.RobotType.DoesSwarm())
                enemyAttack.StartAttack();
        }


    }

    public void StartAttack()
    {
        // Returning when already attacking prevents repeated sounds. Together with IsEnabled being
        // set before Swarm, it also stops swarming robots from waking each other endlessly.
        if(IsEnabled)
            return;
        if(_ep != null)
            _ep.IsEnabled = false;
        if(_ei != null)
            _ei.IsEnabled = false;
        IsEnabled = true;
        _animator.SetBool("Walking", true);

        if(RobotType.DoesSwarm())
            Swarm();

        _agent.speed = RobotType.WalkSpeedAggressive();
        AudioSource.PlayClipAtPoint(StartAttackSound, transform.position);
    }

    public void SlowDown()
    {
        // Multiplies the current speed, so it must follow StartAttack; e.g. an aggressive 7.5
        // becomes 4.875.
        _agent.speed *= 0.65f;
    }

    private void CheckErrors()
    {
        if (_player == null)
            Debug.LogError("Missing GameObject in the scene tagged as 'Player'");
    }


    private void OnCollisionEnter(Collision other)
    {
        if (!enabled)
            return;
        if (!other.collider.CompareTag("Player") && !other.collider.CompareTag("Shield"))
            return;
        
        Debug.Log(other.collider.tag);
        // A Shield hit while the shield is not Active still fails the level.
        if (_shield.ShieldStatus != PlayerShield.Status.Active)
        {
            _menuUi.Fail();
            return;
        }

        // Stun: freeze animation and navigation, hand the body to physics, spin it around Y and
        // push it away from the player with a slight lift.
        _isStunned = true;
        _animator.speed = 0;
        _agent.enabled = false;
        _rb.isKinematic = false;
        // Integer Random.Range excludes the upper bound, so the spin impulse ranges from -10 to 9.
        _rb.AddTorque(0, Random.Range(-10, 10), 0, ForceMode.Impulse);
        // Direction away from the player scaled to length 10; y is then replaced with 0.1.
        var dir = (transform.position - _player.transform.position).normalized * 10;
        dir.y = 0.1f;
        _rb.AddForce(dir, ForceMode.Impulse);
        StartCoroutine("Stun");
    }
}

/*
 * Tracks an enemy's hit points, starting from its RobotType. RemoveHp subtracts damage and
 * remembers the hit origin. Update notices HP at or below zero once, plays the kill sound and runs
 * DestructionSequence. That coroutine disables the AI and navigation components and throws the
 * body away from the hit with ApplyKnockBack. After death the animator slows toward zero, and
 * further hits knock the body again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyHP : MonoBehaviour
{
    public AudioClip SoundKill;
    public AudioClip SoundHit;
    public RobotTypeBase RobotType;

    private int _enemyHp;
    private bool _dead;

    private Vector3 _hitOrigin;
    /// <summary>
    /// Impulse magnitude for the push away from the hit.
    /// </summary>
    private const float _speedMultiplier = 12.0f;
    private const float _rotationMultiplier = 5.0f;
    private Rigidbody _rigidbody;
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody>();
        _enemyHp = RobotType.DefaultHp();
    }

    private void ApplyKnockBack()
    {
        _rigidbody.useGravity = true;
        _rigidbody.isKinematic = false;
        var pos = this.transform.position;
        // The body is raised before the direction is taken; e.g. with the origin 3 units behind at
        // ground level, (0,1,3) normalizes to about (0,0.32,0.95). Times 12 and with y set to 0.1,
        // this gives (0,0.1,11.4).
        pos.y += 1;
        transform.position = pos;
        Vector3 dir = (this.transform.position - _hitOrigin).normalized;
        dir *= _speedMultiplier;
        dir.y = 0.1f;
        // Random impulse torque between -5 and 5 on each axis.
        _rigidbody.AddTorque(Random.Range(-_rotationMultiplier, _rotationMultiplier),
            Random.Range(-_rotationMultiplier, _rotationMultiplier), Random.Range(-_rotationMultiplier, _rotationMultiplier),
            ForceMode.Impulse);
        _rigidbody.AddForce(dir, ForceMode.Impulse);
    }

    private IEnumerator DestructionSequence()
    {
        // Expects a child named "Point Light".
        transform.Find("Point Light").gameObject.SetActive(false);
        var ag = GetComponent<EnemyAggro>();
        var circle = ag != null ? ag.circle : null;
        var ea = GetComponent<EnemyAttack>();
        var ep = GetComponent<EnemyPatrol>();
        var ei = GetComponent<EnemyIdle>();
        if (ea != null)
            ea.enabled = false;
        if (ep != null)
            ep.enabled = false;
        if (ei != null)
            ei.enabled = false;
        if (ag != null)
            ag.enabled = false;
        if (circle != null)
            circle.SetActive(false);
        GetComponent<NavMeshAgent>().enabled = false;
        ApplyKnockBack();
        yield return new WaitForSeconds(2);
    }

    private void Update()
    {
        // Lerp by deltaTime removes a fraction of the speed each frame; e.g. at 60 fps, about 1/60
        // of it.
        if (_dead)
            _animator.speed = Mathf.Lerp(_animator.speed, 0, Time.deltaTime);
        // HP can go negative; any value at or below zero triggers death, and _dead makes it run
        // once.
        if (_enemyHp > 0 || _dead)
            return;
        _dead = true;
        AudioSource.PlayClipAtPoint(SoundKill, transform.position, 0.6f);
        StartCoroutine("DestructionSequence");
    }

    public void SetHp(int hp)
    {
        _enemyHp = hp;
    }


    public void RemoveHp(int hp, Vector3 origin)
    {
        AudioSource.PlayClipAtPoint(SoundHit, transform.position);
        _enemyHp -= hp;
        _hitOrigin = origin;
        // Hits after death still subtract HP and re-apply knockback from the new origin.
        if (_dead)
            ApplyKnockBack();
    }
}

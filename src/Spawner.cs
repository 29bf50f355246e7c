/*
 * Once the player enters the trigger, spawns a random robot from Robots at SpawnerObject every 4.8
 * seconds and starts each one attacking at reduced speed.
 */
using UnityEngine;

public class Spawner : MonoBehaviour, PlayerCombat.IShootThrough
{
    public GameObject[] Robots;
    private Coroutine _routine;
    public GameObject SpawnerObject;
    private const float Interval = 4.8f;
    private bool _active;
    /// <summary>
    /// Starting at 3.0 makes the first spawn come 1.8 seconds after activation.
    /// </summary>
    private float _t = 3.0f;

    private void OnTriggerEnter(Collider other)
    {
        if(!other.CompareTag("Player"))
            return;
        _active = true;
    }

    private void Update()
    {
        if (!_active)
            return;
        _t += Time.deltaTime;
        if (_t < Interval)
            return;
        // Subtracting rather than zeroing keeps the leftover time; e.g. _t of 4.85 becomes 0.05.
        _t -= Interval;

        var rnd = new System.Random();
        var g = Instantiate(Robots[rnd.Next(Robots.Length)], SpawnerObject.transform.position, Quaternion.identity);
        g.GetComponent<EnemyAttack>().StartAttack();
        // SlowDown scales the aggressive speed that StartAttack sets, so this order matters.
        g.GetComponent<EnemyAttack>().SlowDown();
    }
}

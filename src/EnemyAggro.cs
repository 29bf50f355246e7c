/*
 * Detects the player for one enemy. Each frame, if enabled and the player is within Radius, it
 * raycasts toward the player while ignoring the Hexapod layer. On hitting the player or a
 * Shield-tagged object it calls EnemyAttack.StartAttack and disables itself. It can optionally
 * build a yellow emissive circle of that radius that tracks the enemy.
 */
using UnityEngine;

public class EnemyAggro : MonoBehaviour
{
    public GameObject circle;
    
    public bool IsEnabled { get; set; } = true;

    public float Radius;
    private GameObject target;
    private EnemyAttack _enemyAttack;
    public bool DrawRangeCircles;

    private void Awake()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        if (DrawRangeCircles)
        {
            // The circle is a separate root object, so Update copies its position instead of
            // parenting it.
            circle = new GameObject();
            circle.name = "RangeIndicator";
            circle.DrawCircle(Radius, 0.02f);
            circle.GetComponent<LineRenderer>().material.color = Color.yellow;
            circle.GetComponent<LineRenderer>().material.EnableKeyword("_EMISSION");
            circle.GetComponent<LineRenderer>().material.SetColor("_EmissionColor", Color.yellow); 
        }
        _enemyAttack = GetComponent<EnemyAttack>();
    }
    
    private void Update()
    {
        if(DrawRangeCircles)
            circle.transform.position = transform.position;
        if (!IsEnabled)
            return;
        if (Vector3.Distance(transform.position, target.transform.position) > Radius) 
            return;
        RaycastHit hit;
        var robotMask = LayerMask.GetMask("Hexapod");
        // Inverting the mask lets the ray hit every layer except Hexapod, so other robots do not
        // block sight.
        robotMask = ~robotMask;
        if (Physics.Raycast(transform.position, target.transform.position - transform.position,
            out hit, Radius, robotMask))
        {
            // Any other hit, such as a wall, means there is no line of sight, and the check
            // repeats next frame.
            if (hit.transform == target.transform || hit.transform.CompareTag("Shield"))
            {
                Debug.Log("Call Start attack");
                _enemyAttack.StartAttack();
                // Turning this off stops the check from repeating after the attack starts.
                IsEnabled = false;
            }
        }
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}

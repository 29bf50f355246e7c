using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    /// <summary>
    /// Marks triggers that shots pass through.
    /// </summary>
    public interface IShootThrough
    {
    }

    public float Range = 20f;
    public int Damage = 25;

    /// <summary>
    /// Shoots along the player's facing: the nearest thing hit that is not IShootThrough takes the
    /// shot, and only a robot is hurt by it.
    /// </summary>
    private void Update()
    {
        if (!Input.GetMouseButtonDown(0))
            return;
        foreach (var hit in Physics.RaycastAll(transform.position, transform.forward, Range))
        {
            if (hit.transform.GetComponent<IShootThrough>() != null)
                continue;
            var hp = hit.transform.GetComponent<EnemyHP>();
            if (hp != null)
                hp.RemoveHp(Damage, transform.position);
            return;
        }
    }
}

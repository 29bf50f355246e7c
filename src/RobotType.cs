/*
 * Robot tuning data stored as ScriptableObject assets: RobotTypeBase declares the values, and two
 * subclasses return fixed numbers. Default robots walk at 2 passive and 5 aggressive, have 100 HP
 * and do not swarm. Fast robots walk at 3 and 7.5, have 50 HP, animate at 10 instead of 8 and
 * swarm.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/DefaultRobot")]
public class DefaultRobotType : RobotTypeBase
{
    public override float WalkSpeedPassive()
    {
        return 2.0f;
    }

    public override float WalkSpeedAggressive()
    {
        return 5.0f;
    }

    public override int DefaultHp()
    {
        return 100;
    }

    public override bool DoesSwarm()
    {
        return false;
    }

    public override float AnimationSpeed()
    {
        return 8.0f;
    }
}

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/FastRobot")]
public class FastRobotType : RobotTypeBase
{
    public override float WalkSpeedPassive()
    {
        return 3f;
    }

    public override float WalkSpeedAggressive()
    {
        return 7.5f;
    }

    public override int DefaultHp()
    {
        return 50;
    }

    public override bool DoesSwarm()
    {
        return true;
    }

    public override float AnimationSpeed()
    {
        return 10f;
    }
}

/// <summary>
/// Read by the enemy idle, patrol, attack and HP components.
/// </summary>
public abstract class RobotTypeBase : ScriptableObject
{
    public abstract float WalkSpeedPassive();
    public abstract float WalkSpeedAggressive();
    public abstract int DefaultHp();
    /// <summary>
    /// True makes EnemyAttack.StartAttack wake nearby robots whose type also returns true.
    /// </summary>
    public abstract bool DoesSwarm();
    public abstract float AnimationSpeed();
}

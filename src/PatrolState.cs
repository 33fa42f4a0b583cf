/*
 * Patrols along objects tagged "PatrolPoint", sorted by name into an indexed line. Entering heads
 * for the point nearest the enemy and picks a direction. Each arrival counts down stepsLeftToTurn
 * and moves one index up or down. Direction may change randomly only after more than one step the
 * same way, and either end of the line forces a turn back. Seeing the player within 6 units at any
 * time, or at any distance when the countdown runs out, switches to DarknessAttackState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PatrolState : State<Enemy>
{
    /// <summary>
    /// Pairs a point with its index and distance; used only to find the nearest point on entry.
    /// </summary>
    private class PatrolPoint
    {
        public int Index { get; set; }
        public GameObject Point { get; set; }
        public float DistanceToEnemy { get; set; }
    }

    private static PatrolState instance;
    private GameObject[] patrolPoints;
    PatrolPoint closestPoint;
    /// <summary>
    /// Index into patrolPoints. toOrderedPoints true means moving to lower indices, and steps
    /// counts consecutive moves in the same direction.
    /// </summary>
    private int currentPoint;
    private bool toOrderedPoints;
    private int stepsLeftToTurn;
    private int steps;

    public static PatrolState Instanse
    {
        get
        {
            if (instance == null)
            {
                new PatrolState();
            }

            return instance;
        }
    }

    private PatrolState()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние патрулирования");
        enemy.SetSpeed(enemy.Settings.SpeedPatrol);

        // String order of names sets the indices, so "Point10" sorts before "Point2".
        patrolPoints = GameObject.FindGameObjectsWithTag("PatrolPoint")
            .OrderBy(point => point.name)
            .ToArray();

        // If no object has the tag, First throws on the empty list.
        closestPoint = GetClosePathPoint(enemy.Position);

        currentPoint = closestPoint.Index;
        // Random direction, except at index 0 (false, moving up) or the last index (true, moving
        // down).
        toOrderedPoints = GetRandomBoolValue(true);
        // The integer Range excludes its maximum, giving 2 or 3 here and 1 or 2 at the later
        // reset.
        stepsLeftToTurn = Random.Range(2, 4);
        steps = 0;

        enemy.SetDestination(closestPoint.Point.transform.position);
    }

    public override void UpdateState(Enemy enemy)
    {
        if (enemy.LookingAtPlayer() == true && enemy.DistanceToPlayer < 6f)
        {
            enemy.StateMachine.ChangeState(DarknessAttackState.Instanse);
            return;
        }

        if (enemy.IsDestination == true)
        {
            // Example: starting at 3, arrivals give 2, 1, then 0. At 0 the look check runs and the
            // count is reset.
            stepsLeftToTurn--;

            if (stepsLeftToTurn > 0)
            {
                enemy.SetDestination(GetNextPosition(enemy));
            }
            else
            {
                if (enemy.LookingAtPlayer() == true)
                {
                    enemy.StateMachine.ChangeState(DarknessAttackState.Instanse);
                    return;
                }

                stepsLeftToTurn = Random.Range(1, 3);

                enemy.SetDestination(GetNextPosition(enemy));
            }
        }
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния патрулирования");

        enemy.animator.SetBool("WalkLeft", false);
        enemy.animator.SetBool("WalkRight", false);
    }

    private PatrolPoint GetClosePathPoint(Vector3 position)
    {
        List<PatrolPoint> patrolPointsData = new List<PatrolPoint>();

        for (int i = 0; i < patrolPoints.Length; i++)
        {
            PatrolPoint patrolPoint = new PatrolPoint()
            {
                Index = i,
                Point = patrolPoints[i],
                DistanceToEnemy = Vector3.Distance(patrolPoints[i].transform.position, position)
            };

            patrolPointsData.Add(patrolPoint);
        }

        return patrolPointsData
            .OrderBy(point => point.DistanceToEnemy)
            .First();
    }

    private bool GetRandomBoolValue(bool flag = false)
    {
        // The ends override everything. With flag false the current direction is kept; with flag
        // true, values 1–5 of 1–10 give a 50% chance.
        if (currentPoint == 0)
        {
            return false;
        }

        if (currentPoint == patrolPoints.Length - 1)
        {
            return true;
        }

        if (flag == false)
        {
            return toOrderedPoints;
        }

        return Random.Range(1, 11) <= 5;
    }

    private Vector3 GetNextPosition(Enemy enemy)
    {
        // A random turn is possible only when steps > 1. From entry, steps goes 0 to 1 to 2 with
        // the direction kept, then the third call may flip; a flip resets steps to 0.
        bool isNextOrdered = GetRandomBoolValue(steps > 1);

        if (isNextOrdered != toOrderedPoints)
        {
            steps = 0;
        }
        else
        {
            steps++;
        }

        toOrderedPoints = isNextOrdered;

        // True steps to the lower index with WalkRight; false steps to the higher index with
        // WalkLeft.
        if (toOrderedPoints == true)
        {
            enemy.animator.SetBool("WalkLeft", false);
            enemy.animator.SetBool("WalkRight", true);
            currentPoint--;
        }
        else
        {
            enemy.animator.SetBool("WalkRight", false);
            enemy.animator.SetBool("WalkLeft", true);
            currentPoint++;
        }

        return patrolPoints[currentPoint].transform.position;
    }
}

/*
 * Keeps at most one live enemy and builds it from a prefab chosen by EnemyKind. Spawn always
 * removes the current enemy first, instantiates the prefab at a point, and gives it settings for
 * the location. Create also puts the new enemy into AlertState at the patrol point farthest from
 * the player, while the cutscene overloads return the enemy without starting any state. Remove
 * destroys the enemy and clears the reference.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyManager", menuName = "Managers/Enemy manager")]
public class EnemyManager : ScriptableObject
{
    private Enemy m_Enemy;

    /// <summary>
    /// Indexed by (int)EnemyKind, so the order must follow Test, Park, Building, Tent and the array
    /// needs four entries.
    /// </summary>
    [Header("Prefab by EnemyKind")] public GameObject[] prefabs;

    public void Create(EnemyKind kind, LocationType location)
    {
        Spawn(kind, FarthestPatrolPoint(), location).StateMachine.ChangeState(AlertState.Instanse);
    }

    public Enemy CreateForCutscene(Transform point, LocationType location)
    {
        return Spawn(GetKind(location), point, location);
    }

    public Enemy CreateForCutscene(EnemyKind kind, LocationType location)
    {
        return Spawn(kind, FarthestPatrolPoint(), location);
    }

    public Enemy GetEnemy()
    {
        return m_Enemy != null ? m_Enemy : null;
    }

    public void Remove()
    {
        if (m_Enemy != null)
        {
            Destroy(m_Enemy.gameObject);
        }

        // The reference is cleared even when there was no enemy, so repeated calls are harmless.
        m_Enemy = null;
    }

    public void SetDestination(Vector3 position)
    {
        m_Enemy.SetDestination(position);
    }

    public void Scream()
    {
        // Plays from the object tagged ClownScream; if none is found the target is null and
        // AudioManager plays it on its own object.
        GameManager.Instance.Audio.Play("ScreamLong", GameObject.FindWithTag("ClownScream"));
    }

    private Enemy Spawn(EnemyKind kind, Transform point, LocationType location)
    {
        Remove();
        // Settings are applied right after Instantiate, before any state can read them.
        m_Enemy = Instantiate(prefabs[(int)kind], point.position, point.rotation).GetComponent<Enemy>();
        m_Enemy.SetSettings(EnemySettings.GetSettings(location));
        return m_Enemy;
    }

    /// <summary>
    /// Building and Tent map to their own kinds; any other location gets the Park enemy.
    /// </summary>
    private static EnemyKind GetKind(LocationType location)
    {
        switch (location)
        {
            case LocationType.Building:
                return EnemyKind.Building;
            case LocationType.Tent:
                return EnemyKind.Tent;
            default:
                return EnemyKind.Park;
        }
    }

    private Transform FarthestPatrolPoint()
    {
        var player = GameManager.Instance.Player.GetPlayer();
        var points = GameObject.FindGameObjectsWithTag("PatrolPoint");
        // Sorts patrol points by distance from the player, farthest first; with no player all
        // distances are 0 and the first point found is used, and with no points First throws.
        return points
            .OrderByDescending(point => player == null ? 0 : Vector3.Distance(point.transform.position, player.transform.position))
            .First().transform;
    }
}

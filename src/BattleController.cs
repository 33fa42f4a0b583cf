/*
 * Runs the tent battle as a loop of two coroutine phases. StartBattle shortens the physics step,
 * collects the patrol points and starts BrightTent. In BrightTent, attacking tents spawn one by
 * one while a projector tracks each, and after the last one DarkTent spawns a single chasing tent
 * and opens a cage. DarkTent returns to BrightTent once that tent stops being killable. A
 * TENT_ATTACK event during the dark phase cancels all coroutines and restarts the bright phase.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleController : MonoBehaviour
{
    int tentLives = 5;
    float timeBrightTent = 30;
    float minDeltaTimeSpawn = 4;
    float minDistanceToPlayer = 10;

    GameObject[] patrolPoints;

    bool quit; 
    /// <summary>
    /// True during BrightTent and false from the start of DarkTent, so PlayerHit restarts only the
    /// dark phase.
    /// </summary>
    bool isFightTentLives = false;
    int maxEnemiesCount;
    /// <summary>
    /// Counts started bright phases, so the first one skips the light toggle and later ones switch
    /// the tent lighting.
    /// </summary>
    int brightTentRounds;

    public GameObject tentBright;
    public GameObject tentDark;
    public CageTrigger cageTrigger1;
    public CageTrigger cageTrigger2;
    public GameObject projector;
    public Color32[] projectorColors;

    public void StartBattle()
    {
        Time.fixedDeltaTime = 0.01f;
        // Points are sorted by name so their order does not depend on scene search order.
        patrolPoints = GameObject.FindGameObjectsWithTag("PatrolPoint").OrderBy(a => a.name).ToArray();
        StartCoroutine(BrightTent());
        ProgressManager.Instance.PlayerInfo.TentLives = tentLives;
    }

    IEnumerator BrightTent()
    {
        isFightTentLives = true;
        int enemiesCount = 0;

        // The integer Range excludes its upper bound, so each bright phase spawns 3, 4 or 5 tents.
        maxEnemiesCount = Random.Range(3, 6);

        cageTrigger1.HideCage();
        cageTrigger2.HideCage();

        SetLightProbe(GameObject.FindGameObjectWithTag("PlayerSkin"), UnityEngine.Rendering.LightProbeUsage.Off);
        GameManager.Instance.Enemy.Remove();
        // The player's skin stops using light probes while the tent is bright, and the last spawn
        // restores them.
        if (brightTentRounds != 0) TentChoice();

        brightTentRounds++;

        for (int i = 0; i < maxEnemiesCount; i++)
        {
            enemiesCount++;
            // Together with the 0.5 s wait below, each spawn cycle takes minDeltaTimeSpawn, 4 s,
            // before the projector starts.
            yield return new WaitForSeconds(minDeltaTimeSpawn - 0.5f);
            Enemy enemy = CreateTent();
            enemy.StateMachine.ChangeState(DarknessAttackState.Instanse);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Projector(enemy));
            // Waits until this tent reaches its destination, then removes it before the next
            // spawn.
            while (!enemy.IsDestination)
            {
                yield return null;
            }
            GameManager.Instance.Enemy.Remove();
            if (enemiesCount == maxEnemiesCount)
            {
                StartCoroutine(DarkTent());
                SetLightProbe(GameObject.FindGameObjectWithTag("PlayerSkin"), UnityEngine.Rendering.LightProbeUsage.BlendProbes);
            }
            else
            {
                enemy = null;
            }
        }
    }

    IEnumerator DarkTent()
    {
        isFightTentLives = false;
        yield return new WaitForSeconds(minDeltaTimeSpawn);

        // Opens the cage the player is not standing in.
        if (cageTrigger1.playerInside)
        {
            cageTrigger2.ShowCage();
        }
        else
        {
            cageTrigger1.ShowCage();
        }
        Enemy enemy = CreateTent();
        enemy.StateMachine.ChangeState(TentChaseState.Instanse);
        TentChoice();
        SetLightProbe(enemy.gameObject, UnityEngine.Rendering.LightProbeUsage.BlendProbes);
        // The chasing tent is guaranteed 30 s, then the phase waits for as long as it stays
        // killable.
        yield return new WaitForSeconds(timeBrightTent);

        while (enemy != null && enemy.canDead)
        {
            yield return null;
        }

        // BrightTent restarts only if the enemy reference is still non-null.
        if (enemy != null)
        StartCoroutine(BrightTent());
    }

    GameObject GetPatrolPoint(Vector3 playerPos)
    {
        var patrolPointStructs = new List<PatrolPoint>();

        foreach (var patrolPoint in patrolPoints)
        {
            var patrolPointStruct = new PatrolPoint()
            {
                Point = patrolPoint,
                DistanceToPlayer = Vector3.Distance(patrolPoint.transform.position, playerPos)
            };

            patrolPointStructs.Add(patrolPointStruct);
        }
        // Keeps only points at least 10 units from the player and picks one at random. If none
        // qualify, the array is empty and indexing it throws.
        var dest = patrolPointStructs.Where(a => a.DistanceToPlayer >= minDistanceToPlayer).ToArray();
        return dest[Random.Range(0, dest.Length)].Point;
    }

    private class PatrolPoint
    {
        public GameObject Point { get; set; }
        public float DistanceToPlayer { get; set; }
    }

    /// <summary>
    /// Flips both tent objects and plays the sound for the new state. This assumes exactly one of
    /// the two is active.
    /// </summary>
    void TentChoice()
    {
        if (tentBright.activeSelf)
        {
            Singleton<GameManager>.Instance.Audio.Play("ProjectorsOff", gameObject);
        }
        else
        {
            Singleton<GameManager>.Instance.Audio.Play("ProjectorsOn", gameObject);
        }
        tentBright.SetActive(!tentBright.activeSelf);
        tentDark.SetActive(!tentDark.activeSelf);
    }

    Enemy CreateTent()
    {
        Vector3 playerPos = GameManager.Instance.Player.GetPosition();
        var point = GetPatrolPoint(playerPos);
        // Spawns at the chosen point and faces the player. Light probes start off and DarkTent
        // turns them back on for its tent.
        var enemy = GameManager.Instance.Enemy.CreateForCutscene(point.transform, LocationType.Tent);
        enemy.transform.LookAt(playerPos);
        SetLightProbe(enemy.gameObject, UnityEngine.Rendering.LightProbeUsage.Off);
        return enemy;
    }

    void SetLightProbe(GameObject target, UnityEngine.Rendering.LightProbeUsage usage)
    {
        target.GetComponentInChildren<SkinnedMeshRenderer>().lightProbeUsage = usage;
    }

    /// <summary>
    /// Picks a random colour and aims the projector at the tent every frame until it reaches its
    /// destination.
    /// </summary>
    IEnumerator Projector(Enemy enemy)
    {
        Color projectorColor = projectorColors[Random.Range(0, projectorColors.Length)];
        projector.GetComponent<Light>().color = projectorColor;
        projector.SetActive(true);
        Singleton<GameManager>.Instance.Audio.Play("ProjectorsOn", gameObject);
        while (!enemy.IsDestination)
        {
            projector.transform.LookAt(enemy.transform);
            yield return null;
        }
        projector.SetActive(false);
        Singleton<GameManager>.Instance.Audio.Play("ProjectorsOff", gameObject);
    }

    private void OnApplicationQuit()
    {
        quit = true;
    }

    private void OnEnable()
    {
        Debug.Log("BattleController подписка на события");
        EventManager.Instance.StartListening(EventNames.Player.TENT_ATTACK, PlayerHit);
    }

    private void OnDisable()
    {
        // Skips unsubscribing while the application quits, as flagged by OnApplicationQuit.
        if (!quit)
        {
            Debug.Log("BattleController отписка от событий");
            EventManager.Instance.StopListening(EventNames.Player.TENT_ATTACK, PlayerHit);
        }
    }

    private void PlayerHit()
    {
        // Hits during the bright phase are ignored. Otherwise StopAllCoroutines also ends any
        // running Projector and DarkTent.
        if (!isFightTentLives)
        {
            StopAllCoroutines();
            StartCoroutine(BrightTent());
        }
    }
}

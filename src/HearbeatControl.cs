/*
 * Plays a heartbeat that grows louder and faster as the current enemy nears the player. Update
 * tracks the distance and fetches a new enemy when none is active, while one coroutine beats in a
 * loop and then hands off to a second that fades the beat out. isPlaying stays true through the
 * fade, so no new loop starts until it ends.
 */
using System.Collections;
using UnityEngine;

public class HearbeatControl : MonoBehaviour
{
    Enemy enemy;

    float distance;

    bool isNeedPlay = false;
    bool isPlaying = false;
    float pause;

    public float startDistance;
    public float volume;
    public float coefficientPause;
    public float minPause;
    public float maxPause;
    public AudioSource audioSource;

    void Start()
    {
        startDistance = GetComponent<Player>().Settings.HearbeatDistance;

        // A zero heartbeat distance or a killed clown removes the component for the rest of the
        // scene.
        if (startDistance == 0 || ProgressManager.Instance.PlayerInfo.KilledClown)
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (enemy != null && enemy.gameObject.activeSelf)
        {
            distance = enemy.DistanceToPlayer;

            if (distance < startDistance)
            {
                isNeedPlay = true;
                if (!isPlaying) StartCoroutine(StartPlayHearbeat());
            }
            else
            {
                isNeedPlay = false;
            }
        }
        else
        {
            isNeedPlay = false;
            enemy = GameManager.Instance.Enemy.GetEnemy();
        }
    }

    IEnumerator StartPlayHearbeat()
    {
        Debug.Log("Запустил сердцебиение");
        isPlaying = true;
        while (isNeedPlay && enemy != null && enemy.gameObject.activeSelf)
        {
            // Example: distance 5 with startDistance 10 gives 0.5, the pause becomes 1 - 0.5 *
            // coefficientPause clamped to minPause..maxPause, then the volume is lifted to 0.7.
            audioSource.volume = 1 - distance / startDistance;
            pause = Mathf.Clamp(1 - audioSource.volume * coefficientPause, minPause, maxPause);
            audioSource.volume = Mathf.Clamp(audioSource.volume + 0.2f, 0.2f, 1f);
            this.volume = audioSource.volume;

            yield return new WaitForSeconds(pause);
            audioSource.Play();
        }

        StartCoroutine(StopPlayHeartbeat());
    }

    IEnumerator StopPlayHeartbeat()
    {
        // Six fading beats (i from 0 to 5), each at 85 percent of the last volume and 1.2 times
        // the last pause.
        for (int i = 0; i <= 5; i++)
        {
            audioSource.volume = audioSource.volume * 0.85f;
            pause = pause * 1.2f;
            this.volume = audioSource.volume;

            yield return new WaitForSeconds(pause);
            audioSource.Play();
        }
        // Waits for the final beat to finish before allowing a new heartbeat loop.
        yield return new WaitWhile(() => audioSource.isPlaying);
        audioSource.Stop();
        isPlaying = false;
        Debug.Log("Остановил сердцебиение");
    }
}

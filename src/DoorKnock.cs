/*
 * Plays randomized door-knock sessions in a loop, unless the player has already seen the clown in
 * the bedroom. UpdateKnocks picks a pitch, a knock count and pauses, then starts MakeKnock.
 * MakeKnock waits, plays the knocks and, after the session pause, starts UpdateKnocks again. The
 * cycle ends once the AudioSource is disabled.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class DoorKnock : MonoBehaviour
{
    private AudioSource doorKnock;
    public AudioClip[] knocks;
    public float minPauseKnock;
    public float maxPauseKnock;
    public float minPauseSession;
    public float maxPauseSession;
    public int minKnockCount;
    public int maxKnockCount;
    public int knockCount;
    private int random;
    private int i;
    private float pauseKnock;
    private float pauseSession;

    private void Start()
    {
        if (ProgressManager.Instance.PlayerInfo.SawClownInBedroom)
            return;
        
        doorKnock = GetComponent<AudioSource>();
        StartCoroutine(UpdateKnocks());
    }

    IEnumerator UpdateKnocks()
    {
        doorKnock.pitch = Random.Range(0.85f, 1f);

        // Unity's integer Random.Range excludes the maximum, and the loop below runs knockCount +
        // 1 times, so min 2 and max 5 give 3 to 5 knocks.
        knockCount = Random.Range(minKnockCount, maxKnockCount);

        pauseKnock = Random.Range(minPauseKnock, maxPauseKnock);
        pauseSession = Random.Range(minPauseSession, maxPauseSession);

        StartCoroutine(MakeKnock(knockCount, pauseSession, pauseKnock));

        yield return null;
    }

    IEnumerator MakeKnock(int knockCount, float pauseSession, float pauseKnock)
    {
        if (doorKnock.enabled)
        {
            yield return new WaitForSeconds(1.5f);

            // Resets the skybox material's _Rotation to 0 before each session.
            RenderSettings.skybox.SetFloat("_Rotation", 0);

            for (i = 0; i <= knockCount; i++)
            {
                random = Random.Range(0, knocks.Length);

                doorKnock.volume = Random.Range(0.9f, 1f);
                doorKnock.PlayOneShot(knocks[random]);

                yield return new WaitForSeconds(pauseKnock);
            }

            yield return new WaitForSeconds(pauseSession);

            StartCoroutine(UpdateKnocks());
        }
    }
}

/*
 * Plays the enemy's footstep sounds. Step casts a ray straight down from footstepsSource and picks
 * a random clip from the set that matches the tag of the surface it hits. It plays that clip once
 * on footstepsSource's AudioSource. Before playing, the source's audible range is set from the
 * current enemy's StepsDistance.
 */
using UnityEngine;

public class ClownFootsteps : MonoBehaviour
{
    [SerializeField] private AudioClip[] clipsConcrete;
    [SerializeField] private AudioClip[] clipsMud;
    [SerializeField] private AudioClip[] clipsMetal;
    [SerializeField] private AudioClip[] clipsWood;
    [SerializeField] private AudioClip[] clipsTrash;

    private AudioSource audioSource;
    private AudioClip clip; 
    private Animator animator;

    public GameObject footstepsSource;
    public float pitch;

    void Awake()
    {
        audioSource = footstepsSource.GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    public void Step()
    {
        // The ray has no length limit, and when it hits nothing, the hit's collider is null and no
        // sound is played.
        Physics.Raycast(footstepsSource.transform.position, -Vector3.up, out RaycastHit hit);
        if (hit.collider != null)
        {
            // Reads the range from the live enemy on every step, so the enemy must exist when Step
            // is called.
            audioSource.maxDistance = GameManager.Instance.Enemy.GetEnemy().Settings.StepsDistance;
            if (hit.collider.gameObject.CompareTag("Concrete"))
            {
                    clip = GetRandomClip(clipsConcrete);
                    // Only the concrete branch sets pitch; the other surfaces play at whatever
                    // pitch the source already has.
                    audioSource.pitch = pitch;

                    audioSource.PlayOneShot(clip);
            }
            else if (hit.collider.gameObject.CompareTag("Mud"))
            {
                clip = GetRandomClip(clipsMud);
                audioSource.PlayOneShot(clip);
            }
            else if (hit.collider.gameObject.CompareTag("Metal"))
            {
                clip = GetRandomClip(clipsMetal);
                audioSource.PlayOneShot(clip);
            }
            else if (hit.collider.gameObject.CompareTag("Wood"))
            {
                clip = GetRandomClip(clipsWood);
                audioSource.PlayOneShot(clip);
            }
            else if (hit.collider.gameObject.CompareTag("Trash"))
            {
                clip = GetRandomClip(clipsTrash);
                audioSource.PlayOneShot(clip);
            }
            else
            {
                // Untagged surfaces and tags not listed above use the concrete clips, without
                // setting pitch.
                clip = GetRandomClip(clipsConcrete);
                audioSource.PlayOneShot(clip);
            }
        }
    }

    private AudioClip GetRandomClip(AudioClip[] clips)
    {
        // The integer Random.Range excludes its upper bound, so the index stays between 0 and
        // Length - 1; an empty array would fail.
        return clips[Random.Range(0, clips.Length)];
    }
}

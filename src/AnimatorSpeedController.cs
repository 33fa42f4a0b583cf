/*
 * Drives the Animator's playback speed from the Player's horizontal speed each frame. A linear
 * remap applies inside a speed band and a rate of 1 applies outside it, and the result is mirrored
 * into animatorSpeed every frame.
 */
using System.Collections;
using UnityEngine;

public class AnimatorSpeedController : MonoBehaviour
{
    Player player;
    Animator animator;

    public float horizontalSpeed;
    public float animatorSpeed;
    public float deltaAnimatorMax;
    public float deltaSpeedMax;
    public float animatorSpeedMin;
    public float speedBackAnimator;

    private void Start()
    {
        player = GetComponent<Player>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        horizontalSpeed = player.horizontalSpeed;
        animator.speed = 1;
        // The band reaches 4.5 here, wider than the clown's 2, and outside it playback stays at 1.
        if (horizontalSpeed >= 0.3f && horizontalSpeed <= 4.5f)
        {
            animator.speed = animatorSpeedMin + (horizontalSpeed - animatorSpeedMin) * deltaAnimatorMax / deltaSpeedMax;
        }
        animatorSpeed = animator.speed;
    }

    /// <summary>
    /// Raises playback by speedBackAnimator per second, one step per frame, until it reaches 1.
    /// </summary>
    IEnumerator SpeedUp()
    {
        while (animator.speed < 1)
        {
            animator.speed += speedBackAnimator * Time.deltaTime;
            yield return null;
        }
        yield break;
    }
}

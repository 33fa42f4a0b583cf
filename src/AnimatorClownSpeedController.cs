/*
 * Scales the clown's animation playback to the horizontal speed of the Enemy component cached in
 * Start, recalculated every frame.
 */
using UnityEngine;

public class AnimatorClownSpeedController : MonoBehaviour
{
    Enemy enemy;
    Animator animator;

    public float horizontalSpeed;
    public float animatorSpeed;
    public float deltaAnimatorMax;
    public float deltaSpeedMax;
    public float animatorSpeedMin;

    private void Start()
    {
        enemy = GetComponent<Enemy>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        horizontalSpeed = enemy.horizontalSpeed;
        animator.speed = 1;
        // Only speeds from 0.3 to 2 are remapped, and other speeds play at 1. For example, with
        // min 0.5, deltaAnimatorMax 1, deltaSpeedMax 2 and speed 1.5, the result is 0.5 + 1 × 1 /
        // 2 = 1.
        if (horizontalSpeed >= 0.3f && horizontalSpeed <= 2)
        {
            animator.speed = animatorSpeedMin + (horizontalSpeed - animatorSpeedMin) * deltaAnimatorMax / deltaSpeedMax;
            animatorSpeed = animator.speed;
        }
    }
}

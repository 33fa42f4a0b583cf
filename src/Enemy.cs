/*
 * Drives one enemy through a NavMeshAgent and a StateMachine<Enemy>, for the states to call. Awake
 * caches the agent and speed controller and creates the state machine, and Update measures
 * horizontal speed and then advances the current state. States read distance, direction and sight
 * of the player from this class and steer it with SetSpeed and SetDestination. Settings are set by
 * EnemyManager right after spawning and must be present before any state asks for sight.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    private NavMeshAgent m_Agent;
    private AnimatorClownSpeedController m_SpeedController;

    public Animator animator;
    public float horizontalSpeed;
    public bool canDead;
    public float attackDistance = 1.2f;

    public EnemySettings Settings { get; private set; }
    public StateMachine<Enemy> StateMachine { get; private set; }
    public Shelter ShelterWithPlayer { get; set; }

    public float AttackDistance => attackDistance;
    public Vector3 Position => transform.position;
    public Vector3 PlayerPosition => Player.transform.position;
    public Vector3 PlayerDirection => (PlayerPosition - Position).normalized;
    public float DistanceToPlayer => Vector3.Distance(Position, PlayerPosition);
    /// <summary>
    /// Counts as arrived once no path is being computed and the remaining distance is within
    /// stoppingDistance, 0.1 on the clown built in GameWorld.
    /// </summary>
    public bool IsDestination => !m_Agent.pathPending && m_Agent.remainingDistance <= m_Agent.stoppingDistance;

    public bool IsStopped
    {
        get => m_Agent.isStopped;
        set => m_Agent.isStopped = value;
    }

    private Player Player => GameManager.Instance.Player.GetPlayer();

    private void Awake()
    {
        m_Agent = GetComponent<NavMeshAgent>();
        m_SpeedController = GetComponent<AnimatorClownSpeedController>();
        animator = GetComponent<Animator>();
        StateMachine = new StateMachine<Enemy>(this);
    }

    private void Update()
    {
        // Only the ground-plane part of the agent's velocity counts, so moving up or down a slope
        // does not add to the speed.
        horizontalSpeed = new Vector3(m_Agent.velocity.x, 0, m_Agent.velocity.z).magnitude;
        // The current state runs after horizontalSpeed is updated, so states see this frame's
        // value.
        StateMachine.Update();
    }

    public void SetSettings(EnemySettings settings)
    {
        Settings = settings;
    }

    public void SetSpeed(float speed)
    {
        m_Agent.speed = speed;
    }

    public void SetDestination(Vector3 position)
    {
        m_Agent.SetDestination(position);
    }

    public bool LookingAtPlayer()
    {
        var player = Player;
        // Sight needs an active, unhidden player whose object still has the Player tag.
        if (player == null || !player.IsActive || player.IsHidding || !player.CompareTag("Player"))
        {
            return false;
        }

        // The eye point is the child holding EnemyLook and the target is the player's camera, so
        // sight is measured head to head rather than from the feet.
        var eyes = GetComponentInChildren<EnemyLook>().transform.position;
        var target = player.GetComponentInChildren<Camera>().transform.position;
        var direction = target - eyes;
        var flat = new Vector3(direction.x, 0, direction.z);
        // Range uses the full 3D distance, but the angle uses only the flat direction and allows
        // half of LookAngle each side; with LookAngle 90, a player 50 degrees off forward is not
        // seen.
        if (direction.magnitude > Settings.LookDistance || Vector3.Angle(transform.forward, flat) > Settings.LookAngle / 2)
        {
            return false;
        }

        // Seen when the ray to the player's camera hits nothing, or hits something whose root is
        // the player, so a blocking wall hides the player.
        return !Physics.Raycast(eyes, direction, out RaycastHit hit, direction.magnitude) || hit.transform.root == player.transform;
    }

    public void SetAgentActive(bool value)
    {
        m_Agent.enabled = value;
    }

    public void SetAnimatorSpeedControllerActive(bool value)
    {
        if (m_SpeedController != null)
        {
            m_SpeedController.enabled = value;
        }
    }
}

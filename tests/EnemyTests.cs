/*
 * Tests the clown enemy. They cover its creation and hunt, settings scaled by location and
 * difficulty, sight and hearing, and searching the shelter the player hid in. They also cover
 * patrols and darkness attacks in the tent, light attacks after a chase, and heartbeat and
 * footstep feedback. Most tests spawn a clown through Spawn at a chosen place and facing,
 * sometimes forcing its state. They then advance the engine and assert on its state, its position
 * or the player's lives. ToleranceComparer compares the float tuples read from settings within a
 * small margin.
 */
using UnityEngine;
using Xunit;
using static TestScenes;

public class EnemyTests : GameTest
{
    public EnemyTests()
    {
        StartNewGame();
    }

    /// <summary>
    /// Moves the one shared Spawn marker to the given position and yaw, then creates the cutscene
    /// clown from it. When a state is given it replaces whatever state the clown started in.
    /// </summary>
    static Enemy Spawn(Vector3 at, float yaw, State<Enemy> state = null)
    {
        var point = GameWorld.Obj("Spawn").transform;
        point.position = at;
        point.eulerAngles = new Vector3(0, yaw, 0);
        var clown = GameManager.Instance.Enemy.CreateForCutscene(point, LocationType.Park);
        if (state != null) clown.StateMachine.ChangeState(state);
        return clown;
    }

    [Fact]
    public void J15_CreatedClownHuntsThePlayerItSeesAndKillsInReach()
    {
        AddPatrolPoints(new Vector3(0, 0, 10), 0.01f, 1);
        // Yaw 180 turns the first point toward -z, the way the clown then walks.
        GameObject.Find("PatrolPoint0").transform.eulerAngles = new Vector3(0, 180, 0);
        Game.Enemy.Create(EnemyKind.Park, LocationType.Park);
        var clown = Game.Enemy.GetEnemy();
        Assert.Equal(15f, clown.Settings.LookDistance);
        Assert.IsType<AlertState>(clown.StateMachine.CurrentState);

        // After one second the clown sees the player and has moved from z = 10 to below z = 7.
        Engine.Run(1f);
        Assert.True(clown.LookingAtPlayer());
        Assert.True(clown.Position.z < 7f);

        Engine.Run(2f);
        // Once the clown reaches the player, lives are 4 and the enemy is removed.
        Assert.Equal(4, Progress.Lives);
        Assert.Null(Game.Enemy.GetEnemy());
    }

    [Fact]
    public void J15_SettingsFollowLocationAndDifficulty()
    {
        GameSettings.Instance.Difficulty = DifficultyType.Hard;
        var park = EnemySettings.GetSettings(LocationType.Park);
        // Hard park values are look distance 16.5 and hunting speed 4.4, compared within 0.001 so
        // float rounding does not fail the check.
        Assert.Equal((16.5f, 4.4f), (park.LookDistance, park.SpeedHunting), new ToleranceComparer());
        GameSettings.Instance.Difficulty = DifficultyType.Easy;
        var tent = EnemySettings.GetSettings(LocationType.Tent);
        Assert.Equal((25.5f, 270f, 2.125f), (tent.LookDistance, tent.LookAngle, tent.SpeedHunting), new ToleranceComparer());
        // GameSettings is a shared singleton, so difficulty is put back to Normal for later code.
        GameSettings.Instance.Difficulty = DifficultyType.Normal;
    }

    [Fact]
    public void J15_SightNeedsDistanceAngleAndAnUnhiddenPlayer()
    {
        // Yaw 0 faces +z, away from the player near the origin, so this clown cannot see it.
        var behind = Spawn(new Vector3(0, 0, 8), 0);
        Engine.Step();
        Assert.False(behind.LookingAtPlayer());

        // Facing the player but 30 units away, beyond the Normal look distance of 15 that the
        // first test reads.
        var far = Spawn(new Vector3(0, 0, 30), 180);
        Engine.Step();
        Assert.False(far.LookingAtPlayer());

        var near = Spawn(new Vector3(0, 0, 8), 180);
        Engine.Step();
        Assert.True(near.LookingAtPlayer());
        // A deactivated player counts as unseen even within range and angle.
        Player.SetActive(false);
        Assert.False(near.LookingAtPlayer());
    }

    [Fact]
    public void J15_ClownHearsAWalkingPlayerBehindIt()
    {
        AddPatrolPoints(new Vector3(0, 0, 8), 0, 1);
        // The clown faces away with the player behind it. For the first half second it stays put,
        // which shows it does not see the player.
        var clown = Spawn(new Vector3(0, 0, 8), 0, AlertState.Instanse);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, 8), clown.Position);

        // An axis value of 1 makes the player walk, and the clown hears it and moves toward the
        // player.
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Assert.True(clown.Position.z < 7f);
    }

    [Fact]
    public void J15_PlayerWhoHidInItsSightIsSearchedInThatShelter()
    {
        // A fixed seed keeps random choices during the search the same on every run.
        Random.InitState(1);
        Progress.SawClownInBedroom = true;
        var bed = GameObject.Find("Bed");
        StandBefore(bed.transform.position);
        var clown = Spawn(new Vector3(0, 0, 12), 180, AlertState.Instanse);
        Engine.Step();
        // The clown is 12 units away and facing the player when Hide is pressed, so it records the
        // bed as the player's shelter.
        Press("Hide");
        Assert.Same(bed.GetComponent<Shelter>(), clown.ShelterWithPlayer);

        // Within 4 s the clown reaches the bed, ending within 0.5 units of it, and attacks. Five
        // seconds later a life has been lost.
        Engine.Run(4f);
        Assert.IsType<ShelterAttackState>(clown.StateMachine.CurrentState);
        Assert.True(Vector3.Distance(clown.Position, bed.transform.position) < 0.5f);
        Engine.Run(5f);
        Assert.Equal(4, Progress.Lives);
    }

    [Fact]
    public void J15_PatrolWalksThePointsAndAttacksInTheDark()
    {
        Progress.TentLives = 4;
        AddPatrolPoints(new Vector3(-20, 0, 20), 10);
        var clown = Spawn(new Vector3(-25, 0, 20), 0, PatrolState.Instanse);
        Engine.Run(3f);
        // After 3 s the clown that began at x = -25 must lie between -19.9 and -10, showing it
        // walked along the points.
        Assert.InRange(clown.Position.x, -19.9f, -10f);

        // A wall tagged Spears stands behind the player at z = -1.5. A patrolling clown 5.5 units
        // ahead and facing the player switches to a darkness attack after one step.
        var spears = GameWorld.Box("Spears", new Vector3(0, 1.5f, -1.5f), new Vector3(2, 3, 0.2f));
        spears.tag = "Spears";
        var attacker = Spawn(new Vector3(0, 0, 5.5f), 180, PatrolState.Instanse);
        Engine.Step();
        Assert.IsType<DarknessAttackState>(attacker.StateMachine.CurrentState);
        Engine.Run(1f);
        Assert.Equal(3, Progress.TentLives);
    }

    [Fact]
    public void J15_DarkAttackWithNoSpearsOnTheWayRunsAtThePlayer()
    {
        Progress.TentLives = 4;
        // Moved to x = 20, clear of the spears wall, so the darkness attack runs straight at the
        // player and costs a tent life.
        Player.transform.position = new Vector3(20, 0.01f, 0);
        Spawn(new Vector3(20, 0, 10), 180, DarknessAttackState.Instanse);
        Engine.Run(1.5f);
        Assert.Equal(3, Progress.TentLives);
    }

    [Fact]
    public void J15_TentChaseEndsInLightAttack()
    {
        Progress.TentLives = 5;
        // A tent chase from 6 units ahead turns into a light attack within 2 s. That attack takes
        // one tent life, leaves blood and gives control back.
        var clown = Spawn(new Vector3(0, 0, 6), 180, TentChaseState.Instanse);
        Engine.Run(2f);
        Assert.IsType<LightAttackState>(clown.StateMachine.CurrentState);
        Engine.Run(1.5f);
        Assert.Equal(4, Progress.TentLives);
        Assert.NotNull(GameObject.Find("Blood"));
        Assert.False(Player.IsLockControl);
    }

    [Fact]
    public void J15_HeartbeatLouderAsTheClownNearsAndClownAnimatesWithSpeed()
    {
        var heartbeat = Player.GetComponent<HearbeatControl>();
        // A clown 30 units off sets the baseline volume; a second clown at 5 units must raise it.
        Spawn(new Vector3(0, 0, 30), 0);
        Engine.Run(2f);
        var far = heartbeat.volume;
        var clown = Spawn(new Vector3(0, 0, 5), 0);
        Engine.Run(2f);
        Assert.True(heartbeat.volume > far);

        clown.SetSpeed(1f);
        clown.SetDestination(new Vector3(0, 0, 20));
        Engine.Run(0.5f);
        // Once the clown moves, the animator speed follows its movement and is no longer 1.
        Assert.NotEqual(1f, clown.animator.speed);
        var steps = clown.GetComponent<ClownFootsteps>().footstepsSource.GetComponent<AudioSource>();
        // Step is called directly rather than waiting for the animation to trigger it.
        clown.GetComponent<ClownFootsteps>().Step();
        Assert.True(steps.isPlaying);
    }

    /// <summary>
    /// Two float tuples count as equal when every item differs by less than 0.001. Hash codes are
    /// constant, so near-equal tuples always hash alike.
    /// </summary>
    class ToleranceComparer : System.Collections.IEqualityComparer, System.Collections.Generic.IEqualityComparer<(float, float)>, System.Collections.Generic.IEqualityComparer<(float, float, float)>
    {
        static bool Near(float a, float b) => Mathf.Abs(a - b) < 1e-3f;
        public bool Equals((float, float) a, (float, float) b) => Near(a.Item1, b.Item1) && Near(a.Item2, b.Item2);
        public bool Equals((float, float, float) a, (float, float, float) b) => Near(a.Item1, b.Item1) && Near(a.Item2, b.Item2) && Near(a.Item3, b.Item3);
        /// <summary>
        /// new hides the static object.Equals(object, object); this overload serves the non-generic
        /// interface with plain equality.
        /// </summary>
        public new bool Equals(object a, object b) => a.Equals(b);
        public int GetHashCode((float, float) o) => 0;
        public int GetHashCode((float, float, float) o) => 0;
        public int GetHashCode(object o) => 0;
    }
}

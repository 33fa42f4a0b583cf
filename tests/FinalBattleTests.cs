/*
 * Tests the final tent battle that starts when the player picks up the tent chain. The constructor
 * first builds an inactive holder carrying FinalBattle, its BattleController and every object they
 * reference, and wires them together. It then activates the holder, interacts with the chain and
 * dismisses the item view. Each test therefore begins just as the battle cutscene starts. One test
 * follows the cutscene through the darkness attacks and cage chases; the other skips straight to
 * the fight.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static GameWorld;

public class FinalBattleTests : GameTest
{
    readonly FinalBattle battle;
    readonly BattleController controller;

    public FinalBattleTests()
    {
        StartNewGame();
        // A fixed seed makes the battle's random choices repeat between runs.
        Random.InitState(3);
        TestScenes.AddPatrolPoints(new Vector3(-15, 0, 15), 10);
        // A long wall tagged Spears for the darkness attacks to check against.
        Box("Spears", new Vector3(0, 1.5f, -1.5f), new Vector3(40, 3, 0.2f)).tag = "Spears";
        var holder = Obj("Tent");
        // The holder stays inactive while fields are assigned, so the components' startup code
        // finds them all set once it is switched on.
        holder.SetActive(false);
        battle = Add<FinalBattle>("FinalBattle", holder.transform);
        battle.pedestal = Obj("Pedestal", holder.transform);
        battle.director = Director("BattleCutscene", 20, holder.transform);
        battle.skip = Button("SkipBattle", holder.transform);
        battle.spikes = Obj("Spikes", holder.transform);
        battle.projector = Add<Light>("Projector", holder.transform).gameObject;
        battle.projector.SetActive(false);
        battle.cameraShake = Add<CameraShake>("Shake", holder.transform);
        battle.cameraShake.debugMode = false;
        battle.blackScreen = Obj("BlackScreen", holder.transform);
        battle.blackScreen.SetActive(false);
        battle.tentBright = Obj("TentBright", holder.transform);
        battle.tentDark = Obj("TentDark", holder.transform);
        battle.tentDark.SetActive(false);
        battle.door = TestScenes.Place<Door>("TentDoor", new Vector3(10, 1.3f, 10)).gameObject;
        battle.door.AddComponent<NavMeshObstacle>();
        var chain = TestScenes.Place<InventoryItem>("ChainTent", new Vector3(3, 1.3f, 2));
        chain.item = Item("ChainTent");
        battle.chain = chain.gameObject;
        controller = battle.battleController = Add<BattleController>("BattleController", holder.transform);
        controller.tentBright = battle.tentBright;
        controller.tentDark = battle.tentDark;
        controller.cageTrigger1 = Add<CageTrigger>("Cage1", holder.transform);
        controller.cageTrigger1.cage = Obj("CageBars1", holder.transform);
        controller.cageTrigger2 = Add<CageTrigger>("Cage2", holder.transform);
        controller.cageTrigger2.cage = Obj("CageBars2", holder.transform);
        controller.projector = battle.projector;
        // There is a single projector colour, so any colour choice yields red.
        controller.projectorColors = new Color32[] { new Color32(255, 0, 0, 255) };
        holder.SetActive(true);
        Operate(chain.transform);
        Engine.Run(0.5f);
        // Dismisses the chain's item view so the pickup completes.
        Press("Submit");
    }

    [Fact]
    public void J17_PickingUpTheTentChainStartsTheBattleAndItsWaves()
    {
        Assert.True(Progress.FinalBattleStart);
        Assert.False(Player.IsActive);
        Engine.Run(5f);
        Assert.True(battle.tentDark.activeSelf);
        Assert.False(battle.pedestal.activeSelf);
        Assert.NotNull(Game.Enemy.GetEnemy());

        // By now the cutscene is over and control is back. Next come five tent lives, an open
        // first cage, and then a darkness attack with the projector on.
        Engine.Run(16f);
        Assert.True(Player.IsActive);
        Engine.Run(1.5f);
        Assert.Equal(5, Progress.TentLives);
        Assert.False(controller.cageTrigger1.cage.activeSelf);
        Engine.Run(3f);
        Assert.IsType<DarknessAttackState>(Game.Enemy.GetEnemy().StateMachine.CurrentState);
        Assert.True(battle.projector.activeSelf);

        Engine.Run(2f);
        Assert.Equal(4, Progress.TentLives);
        // Polls for up to 40 s for the first cage to close, because when it closes depends on the
        // clown's path.
        for (int i = 0; i < 40 && !controller.cageTrigger1.cage.activeSelf; i++) Engine.Run(1f);
        Assert.True(controller.cageTrigger1.cage.activeSelf);
        Assert.IsType<TentChaseState>(Game.Enemy.GetEnemy().StateMachine.CurrentState);
        var lives = Progress.TentLives;
        Engine.Run(6f);
        // The chase that follows must cost at least one tent life within 6 s.
        Assert.True(Progress.TentLives < lives);
    }

    [Fact]
    public void J17_SkipJumpsToTheBattle()
    {
        Engine.Run(1f);
        // Skipping returns control and darkens the tent at once; 1.5 s later the skip button is
        // gone.
        Click("SkipBattle");
        Assert.True(Player.IsActive);
        Assert.True(battle.tentDark.activeSelf);
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("SkipBattle"));
        Assert.Equal(5, Progress.TentLives);
    }
}

/*
 * Attacks a player hidden in a shelter. The first update after entering disables the agent and the
 * animator speed controller, then starts a coroutine. The enemy looks around for 2 s and waits 2 s
 * more; then, with a 70% chance, it faces the shelter camera, opens the door and attacks with a
 * standing or lying animation based on the shelter type. Otherwise it returns to AlertState. The
 * attack ends in a death event, or in editor mode the player is unhidden and recreated. Exiting
 * clears the enemy's shelter and re-enables both components.
 */
using System.Collections;
using UnityEngine;

public class ShelterAttackState : State<Enemy>
{
    private static ShelterAttackState instance;
    /// <summary>
    /// Makes UpdateState act once per entry.
    /// </summary>
    private bool canStart;

    public static ShelterAttackState Instanse
    {
        get
        {
            if (instance == null)
            {
                new ShelterAttackState();
            }

            return instance;
        }
    }

    private ShelterAttackState()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    public override void EnterState(Enemy enemy)
    {
        Debug.Log("Враг вошёл в состояние атаки в укрытии");
        canStart = false;
    }

    public override void UpdateState(Enemy enemy)
    {
        if (canStart == true)
        {
            return;
        }

        canStart = true;

        enemy.SetAgentActive(false);
        enemy.SetAnimatorSpeedControllerActive(false);
        enemy.StartCoroutine(IEWaitLookingAndAttack(enemy));
    }

    public override void ExitState(Enemy enemy)
    {
        Debug.Log("Враг вышел из состояния атаки в укрытии");

        enemy.ShelterWithPlayer = null;
        enemy.SetAgentActive(true);
        enemy.SetAnimatorSpeedControllerActive(true);
    }

    private IEnumerator IEWaitLookingAndAttack(Enemy enemy)
    {
        // The local reference survives ExitState clearing the field, so the hide button can still
        // be re-enabled after the AlertState branch.
        Shelter shelter = enemy.ShelterWithPlayer;
        shelter.SetActiveHideButton(false);
        enemy.animator.SetBool("LookAround", true);
        yield return new WaitForSeconds(2f);
        enemy.animator.SetBool("LookAround", false);
        yield return new WaitForSeconds(2f);

        if (GetRandomChanceAttack() == true)
        {
            Vector3 lookTarget = shelter.camShelter.transform.position;
            // Using the enemy's own y keeps LookAt from tilting, so the turn is only horizontal.
            lookTarget = new Vector3(lookTarget.x, enemy.Position.y, lookTarget.z);
            enemy.transform.LookAt(lookTarget);
            shelter.hud.SetActive(false);
            shelter.RotateOnClown(enemy, 0.1f);

            yield return new WaitForSeconds(0.1f);

            shelter.OpenDoor(0.1f);

            Scheduler.Invoke(enemy, () => StartAttack(enemy), 0.1f);
        }
        else
        {
            enemy.StateMachine.ChangeState(AlertState.Instanse);
        }

        // Runs on both branches. On the attack branch it runs as soon as the attack is scheduled,
        // before it starts.
        shelter.SetActiveHideButton(true);
        yield break;
    }

    private bool GetRandomChanceAttack()
    {
        // Range(1, 11) yields 1–10; values 1–7 attack, a 70% chance.
        return Random.Range(1, 11) <= 7;
    }

    private void StartAttack(Enemy enemy)
    {
        Shelter shelter = enemy.ShelterWithPlayer;
        // Any other shelter type plays no attack and schedules no EndOfAttack.
        switch (shelter.type)
        {
            case HidingPose.Standing:
                // Standing uses animator speed 1.5 and ends after 0.9 s; lying uses 2 and ends
                // after 0.75 s. The animator speed is not reset in this file.
                enemy.animator.speed = 1.5f;
                enemy.animator.SetBool("MainAttack", true);

                GameManager.Instance.Sound.Play("HitDrama");
                GameManager.Instance.Audio.Play("Scream1", GameObject.FindWithTag("ClownScream"));

                Scheduler.Invoke(enemy, () => EndOfAttack(enemy), 0.9f);
                break;
            case HidingPose.Lying:
                enemy.animator.speed = 2f;
                enemy.animator.SetBool("LowAttack", true);

                GameManager.Instance.Sound.Play("HitDrama");
                GameManager.Instance.Audio.Play("Scream1", GameObject.FindWithTag("ClownScream"));

                Scheduler.Invoke(enemy, () => EndOfAttack(enemy), 0.75f);
                break;
        }
    }

    private void EndOfAttack(Enemy enemy)
    {
        // In editor mode the player is unhidden and recreated at the test point, and both attack
        // flags are cleared before switching to AlertState.
        if (GameManager.Instance.editorMode == true)
        {
            GameManager.Instance.Player.GetPlayer().Unhide();
            GameManager.Instance.Player.Create(PlayerStartPoint.Test);

            enemy.animator.SetBool("MainAttack", false);
            enemy.animator.SetBool("LowAttack", false);

            enemy.StateMachine.ChangeState(AlertState.Instanse);

            return;
        }

        EventManager.Instance.SendEvent(EventNames.Player.DIES);
    }
}

/*
 * Handles leaving the basement as the counterpart of the entry trigger. It clears the inherited
 * presence flag of the Player- or Enemy-tagged collider that passes through and sets the footstep
 * objects to match.
 */
using UnityEngine;

public class FootstepsOutBasement : BasementController
{
    private GameObject _playerFootsteps;
    private GameObject _enemyFootsteps;
    public BasementController basementController;

    void OnTriggerEnter(Collider collider)
    {
        if (_playerFootsteps == null)
        {
            _playerFootsteps = GameObject.FindGameObjectWithTag("PlayerSound");
        }

        if (_enemyFootsteps == null)
        {
            _enemyFootsteps = GameObject.FindGameObjectWithTag("EnemyFootsteps");
        }

        if (collider.CompareTag("Player"))
        {
            playerInBasement = false;

            // If the player leaves while the enemy stays below, both objects turn off; otherwise
            // both turn on. An enemy leaving always turns both on.
            if (enemyInBasement)
            {
                _playerFootsteps.SetActive(false);
                _enemyFootsteps.SetActive(false);
            }
            else
            {
                _playerFootsteps.SetActive(true);
                _enemyFootsteps.SetActive(true);
            }
        }
        else if (collider.CompareTag("Enemy"))
        {
            enemyInBasement = false;
            
            _playerFootsteps.SetActive(true);
            _enemyFootsteps.SetActive(true);
        }
    }
}

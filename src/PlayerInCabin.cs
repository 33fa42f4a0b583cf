/*
 * Rides the player in a wheel cabin. When a "Player" collider enters the trigger, two objects are
 * enabled, the player is parented under centerOfRotation at unit local scale, the director plays
 * and the fixed timestep becomes 0.01 s. When the director stops, the player's CharacterController
 * is enabled, and a coroutine waits until viewPlan is not visible, then shows lastScene and hides
 * Enter1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class PlayerInCabin : MonoBehaviour
{
    public GameObject Enter1;
    public GameObject Enter2;
    public PlayableDirector director;
    public GameObject centerOfRotation;
    public GameObject viewPlan;
    public GameObject lastScene;

    /// <summary>
    /// Set only when the director stops, so entering the trigger again during playback restarts it.
    /// </summary>
    private bool Done;
    private Transform playerCab;

    void Start()
    {
        director.stopped += OnEndDirector;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && Done == false)
        {
            Enter1.SetActive(true);
            Enter2.SetActive(true);

            playerCab = GameManager.Instance.Player.GetPlayer().gameObject.transform;

            director.Play();

            playerCab.SetParent(centerOfRotation.transform);
            playerCab.localScale = new Vector3(1, 1, 1);
            // Changes the global physics step; nothing here restores it.
            Time.fixedDeltaTime = 0.01f;

            GameManager.Instance.Hint.Done("GoToWheelCabin");
        }
    }

    private void OnEndDirector(PlayableDirector obj)
    {
        Debug.Log("Включил поиск дороги");
        GameManager.Instance.Player.GetPlayer().GetComponent<CharacterController>().enabled = true;
        StartCoroutine(WaitForSeeTheRoad());
        Done = true;
    }

    private IEnumerator WaitForSeeTheRoad()
    {
        // Ends the frame after lastScene becomes active.
        while (lastScene.activeSelf == false)
        {
            if (GameManager.Instance.Player.СheckVisible(viewPlan) == false)
            {
                lastScene.SetActive(true);
                Enter1.SetActive(false);
            }
            yield return null;
        }

        Debug.Log("Завершил куратину и показал");
        yield break;
    }
}

/*
 * Hiding spot. It switches its own camera together with its HUD, shows or hides the HUD's hide
 * button, and over a given duration turns the camera toward an enemy's EnemyLook child or swings
 * the door open. Both turns use Turn, which slerps from the current rotation and snaps to the
 * target at the end.
 */
using System.Collections;
using UnityEngine;

public class Shelter : MonoBehaviour
{
    public Camera camShelter;
    public GameObject hud;
    public HidingPose type;
    public Transform door;
    public float doorAngle = 90f;

    public void SetActiveCamera(bool value)
    {
        camShelter.enabled = value;
        hud.SetActive(value);
    }

    public bool IsActiveCamera()
    {
        return camShelter.enabled;
    }

    public void SetActiveHideButton(bool value)
    {
        hud.GetComponent<HUDShelter>().pressKeyHide.gameObject.SetActive(value);
    }

    public void RotateOnClown(Enemy enemy, float duration)
    {
        var look = enemy.GetComponentInChildren<EnemyLook>().transform.position - camShelter.transform.position;
        StartCoroutine(Turn(camShelter.transform, Quaternion.LookRotation(look), duration));
    }

    public void OpenDoor(float duration)
    {
        if (door != null)
        {
            // The door turns doorAngle degrees about its own local up axis from where it stands
            // now, so a second call opens it further.
            StartCoroutine(Turn(door, door.rotation * Quaternion.Euler(0, doorAngle, 0), duration));
        }
    }

    private IEnumerator Turn(Transform target, Quaternion to, float duration)
    {
        var from = target.rotation;
        // A duration of zero or less skips the loop and snaps at once. With duration 0.5 and 0.1 s
        // frames, the steps run 0, 0.2, 0.4, 0.6, 0.8 and then snap.
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.rotation = Quaternion.Slerp(from, to, t / duration);
            yield return null;
        }

        target.rotation = to;
    }
}

/*
 * Casts a ray through the centre of the main camera's screen, maxDistanceToInteract long. A miss
 * returns a default hit with a null collider.
 */
using UnityEngine;

public class InteractKeyboard : InteractBase
{
    protected override RaycastHit GetRaycastHit()
    {
        // Integer division: a 1920x1080 camera gives the point (960, 540).
        Vector3 pointOnScreen = new Vector3((Camera.main.pixelWidth / 2), (Camera.main.pixelHeight / 2), 0);

        Ray ray = Camera.main.ScreenPointToRay(pointOnScreen);
        Debug.DrawRay(Camera.main.transform.position, ray.direction * maxDistanceToInteract);

        RaycastHit hit;
        Physics.Raycast(ray, out hit, maxDistanceToInteract);
        return hit;
    }
}

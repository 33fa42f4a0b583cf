/*
 * Casts a ray forward from this object every frame and stores the hit object's name. A miss keeps
 * the previous name.
 */
using UnityEngine;

public class CastingToObjects : MonoBehaviour
{
    public static string selectedObject;
    public string internalObject;

    public RaycastHit theObject;
    void Update()
    {
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out theObject))
        {
            selectedObject = theObject.transform.gameObject.name;
            internalObject = theObject.transform.gameObject.name;
        }
    }
}

/*
 * Keeps the player's apparent size fixed while the camera moves (a dolly zoom). Start records the
 * frustum height at the player's distance, and Update turns that height back into a field of view
 * for each new distance.
 */
using UnityEngine;

public class DollyZoom : MonoBehaviour
{
    public Transform Player;
    private Camera cam;
    public bool DollyZoomEnabled = false;

    private float frustumHeight;

    // Use this for initialization
    void Start()
    {
        cam = transform.GetComponent<Camera>();
        SetBaseValues();
    }


    float FieldOfViewToFrustum(float distance)
    {
        return 2.0f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
    }

    float FrustumToFieldOfView(float frustum, float distance)
    {
        return 2.0f * Mathf.Atan(frustum * 0.5f / distance) * Mathf.Rad2Deg;
    }

    void SetBaseValues()
    {
        var dist = Vector3.Distance(transform.position, Player.position);

        frustumHeight = FieldOfViewToFrustum(dist);
    }

    

    // Update is called once per frame
    void Update()
    {
        if (DollyZoomEnabled)
        {
            var dist = Vector3.Distance(transform.position, Player.position);
            // Example: 60° at distance 10 gives a height of 11.55; at distance 5 the field of view
            // becomes about 98.2°.
            cam.fieldOfView = FrustumToFieldOfView(frustumHeight, dist);
        }
        // Moves along local forward at up to 5 units per second, driven by the Vertical axis.
        transform.Translate(Input.GetAxis("Vertical")* Vector3.forward * Time.deltaTime * 5f);
    }
}

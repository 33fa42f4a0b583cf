using UnityEngine;

public class CopyTransform : MonoBehaviour
{
    public Transform copy;

    // Update is called once per frame
    void Update()
    {
        // Local values are copied, so the objects line up in world space only when their parents
        // match.
        transform.localEulerAngles = copy.localEulerAngles;
        transform.localPosition = copy.localPosition;
    }
}

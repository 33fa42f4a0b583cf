/*
 * Shelf that, when operated, plays a push sound, slides 1.1 units along its local z over time and
 * then removes its own component, so it cannot be pushed again.
 */
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class MedicineRack : MonoBehaviour, IInteractable, IOperable
{
    private float _speed = 0.6f;

    public void Operate()
    {
        Debug.Log("Подвинул шкаф");
        Singleton<GameManager>.Instance.Audio.Play("ShelfPush", gameObject, false);
        StartCoroutine(MoveObject(transform,
                transform.localPosition,
                new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 1.1f),
                _speed));
    }

    IEnumerator MoveObject(Transform objectToMove, Vector3 startPosition, Vector3 endPosition, float speed)
    {
        // Example with 0.02 s fixed ticks: 0.6 / 1.1 × 0.02 ≈ 0.011 per tick, so the slide takes
        // about 1.8 s.
        float step = (speed / (startPosition - endPosition).magnitude) * Time.fixedDeltaTime;
        float t = 0;
        while (t <= 1.0f)
        {
            t += step;
            objectToMove.localPosition = Vector3.Lerp(startPosition, endPosition, t);
            yield return new WaitForFixedUpdate();
        }

        objectToMove.localPosition = endPosition;
        Destroy(this);
    }
}

/*
 * Turns a handle 90 degrees over half a second when the item is applied. At Start, if saved
 * progress marks the item used, the rotation snaps straight to the end pose.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class FoodTrack : InteractWithInventoryItem
{
    Quaternion _first;
    Quaternion _last;
    float _duration = 0.5f;

    public override void Start()
    {
        base.Start();
        _first = transform.rotation;
        // Multiplying on the right applies the Euler rotation in local space. Vector3.left * 90
        // gives a tilt of -90 degrees about local X.
        _last = _first * Quaternion.Euler(Vector3.left * 90f);
        if (usedList.All(item => item))
        {
            transform.rotation = _last;
        }
    }

    public override bool Operate(InventoryCell cell)
    {
        StartCoroutine(TurnHandle());
        usedList[0] = true;
        Singleton<GameManager>.Instance.Audio.Play("FoodTrack", gameObject);
        return true;
    }

    IEnumerator TurnHandle()
    {
        var elapsedTime = 0f;
        while (elapsedTime < _duration)
        {
            // t is elapsed time divided by duration. For example, 0.25 s gives t = 0.5, which is
            // halfway between the two rotations.
            transform.rotation = Quaternion.Slerp(_first, _last, (elapsedTime / _duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The loop exits before t reaches 1, so this line sets the exact end rotation.
        transform.rotation = _last;
    }
}

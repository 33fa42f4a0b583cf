/*
 * A vent cover that an inventory item opens. Operate plays a sound, marks the single use flag,
 * completes a hint and slides the cover 1.05 units along world z, in the reverse direction when
 * flipDirection is −1. Start snaps a cover that was already used to the end point.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Script at the vent.
/// </summary>
public class Ventilation : InteractWithInventoryItem {
    private float speed = 2f;
    public float flipDirection = 1;
    private Vector3 _endPoint;
    private Vector3 _startPoint;

    public override void Start() {
        base.Start();
        _startPoint = transform.position;
        _endPoint = new Vector3(_startPoint.x, _startPoint.y, _startPoint.z + 1.05f * flipDirection);
        if (usedList.All(v => v == true))
            transform.position = _endPoint;
    }

    public override bool Operate(InventoryCell inventoryCell) {
        GameManager.Instance.Audio.Play("Ventilation", gameObject, false);
        StartCoroutine(MoveVent());
        usedList[0] = true;
        GameManager.Instance.Hint.Done("UseScrewdriverLibrary");
        return true;
    }

    private IEnumerator MoveVent() {
        // With a 0.02 s fixed step, the step is 2 / 1.05 × 0.02 ≈ 0.038, so the move takes about
        // 27 fixed updates after the 0.65 s wait.
        var step = speed / (_startPoint - _endPoint).magnitude * Time.fixedDeltaTime;
        var fracComplete = 0f;
        yield return new WaitForSeconds(0.65f);
        while (fracComplete <= 1f) {
            fracComplete += step;
            transform.position = Vector3.Lerp(_startPoint, _endPoint, fracComplete);
            yield return new WaitForFixedUpdate();
        }
        transform.position = _endPoint;
    }
}

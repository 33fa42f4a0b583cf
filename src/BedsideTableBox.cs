/*
 * Slides a drawer out by 0.3 units along local z on one Operate and back in on the next, playing
 * an open or close sound. _free tracks whether the drawer is out. _isOpen is cleared when a move
 * starts and set again by Lerping when it ends, so Operate does nothing while the drawer is
 * moving.
 */
using System.Collections;
using UnityEngine;

public class BedsideTableBox : MonoBehaviour, IOperable, IInteractable {
    private float speed = 1;
    private bool _free;
    private bool _isOpen = true;

    public void Operate() {
        if (_isOpen && !_free) {
            GameManager.Instance.Audio.Play("BoxTableOpen", gameObject, false);
            StartCoroutine(Lerping(transform, transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.3f), speed));
            _isOpen = false;
            _free = true;
        }
        else if (_isOpen) {
            GameManager.Instance.Audio.Play("BoxTableClose", gameObject, false);
            StartCoroutine(Lerping(transform, transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 0.3f), speed));
            _isOpen = false;
            _free = false;
        }
    }

    private IEnumerator Lerping(Transform objectToMove, Vector3 startPosition, Vector3 endPosition, float speed) {
        // The step per fixed update is speed divided by distance, times the fixed step. With a
        // 0.02 s fixed step that is 1 / 0.3 × 0.02 ≈ 0.067, so the move takes about 15 steps.
        var _speed = speed / (startPosition - endPosition).magnitude * Time.fixedDeltaTime;
        var fracComplete = 0f;
        while (fracComplete <= 1f) {
            fracComplete += _speed;
            objectToMove.localPosition = Vector3.Lerp(startPosition, endPosition, fracComplete);
            yield return new WaitForFixedUpdate();
        }
        objectToMove.localPosition = endPosition;
        _isOpen = true;
    }
}

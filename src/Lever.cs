/*
 * Lever that animates between two rotations and raises TurnedOn or TurnedOff with its leverType
 * once each motion finishes. Operate starts TurnOn only while Using is true. The on-animation
 * clears Using and locks player control through the event manager until it ends. Only the
 * off-animation sets Using back, so the lever can be pulled again only after TurnOff is called.
 * SetOnPosition snaps it to on with no animation or event and disables its collider.
 */
using System;
using System.Collections;
using UnityEngine;

public class Lever : MonoBehaviour, IInteractable, IOperable
{
    Quaternion _initialRotation;
    Quaternion _rotationOn;
    private float _time = 0.25f;
    private float _angle = 45f;
    private bool Using { get; set; } = true;

    public LeverId leverType;
    
    public event EventHandler<LeverEventArgs> TurnedOn;
    public event EventHandler<LeverEventArgs> TurnedOff;
    
    private void Awake()
    {
        _initialRotation = transform.rotation;
        // The on pose is the start pose tilted 45 degrees about the local left axis, and both
        // poses are captured once, so repeated turns never compound.
        _rotationOn = transform.rotation * Quaternion.Euler(Vector3.left * _angle);
    }

    public void Operate()
    {
        if (Using)
        {
            Debug.Log("Нажал рычаг");
            TurnOn();
        }
    }

    public void TurnOn()
    {
        StartCoroutine(StartTurnOn());
        Singleton<GameManager>.Instance.Audio.Play("LeverDown", gameObject, false);
    }

    IEnumerator StartTurnOn()
    {
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, true);
        float t = 0.0f;
        Using = false;
        while (t < _time)
        {
            transform.rotation = Quaternion.Slerp(_initialRotation, _rotationOn, t / _time);
            t += Time.deltaTime;
            yield return null;
        }

        transform.rotation = _rotationOn;
        EventManager.Instance.SendEvent(EventNames.Player.LOCK_CONTROL, false);
        this.TurnedOn?.Invoke(this, new LeverEventArgs(leverType));
    }

    public void TurnOff()
    {
        StartCoroutine(StartTurnOff());
        Singleton<GameManager>.Instance.Audio.Play("LeverUp", gameObject, false);
    }

    public void SetOnPosition()
    {
        transform.rotation = _rotationOn;
        GetComponent<BoxCollider>().enabled = false;
    }

    IEnumerator StartTurnOff()
    {
        float t = 0.0f;
        while (t < _time)
        {
            transform.rotation = Quaternion.Slerp(_rotationOn, _initialRotation, t / _time);
            t += Time.deltaTime;
            yield return null;
        }

        transform.rotation = _initialRotation;
        Using = true;
        this.TurnedOff?.Invoke(this, new LeverEventArgs(leverType));
    }
}

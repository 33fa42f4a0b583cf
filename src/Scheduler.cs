/*
 * Extension that runs an action after delay seconds of scaled time, through a coroutine on the
 * given behaviour. A time scale of 0 holds the wait, and the action is lost if that object is
 * destroyed or deactivated first.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Scheduler
{
    public static void Invoke(this MonoBehaviour behaviour, Action action, float delay)
    {
        behaviour.StartCoroutine(InvokeAfter(action, delay));
    }

    private static IEnumerator InvokeAfter(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}

/*
 * Static helpers that run coroutines on the shared AsyncTaskScript host, including a delayed
 * action call.
 */
using System;
using System.Collections;
using UnityEngine;

public class AsyncTaskUtils
{
    public static Coroutine StartCoroutine(IEnumerator enumerator)
    {
        return AsyncTaskScript.Instance.StartCoroutine(enumerator);
    }

    public static void Invoke(Action task, float time)
    {
        AsyncTaskScript.Instance.StartCoroutine(InvokeDelay(task, time));
    }

    private static IEnumerator InvokeDelay(Action task, float time)
    {
        // WaitForSeconds follows Time.timeScale, so a paused game also delays the action.
        yield return new WaitForSeconds(time);
        task();
    }
}

/*
 * Runs an action after a delay on one shared runner object, created at first use; each call starts
 * its own coroutine, so several waits run side by side.
 */
using UnityEngine;
using System;
using System.Collections;

public class DelayInvoke : MonoBehaviour {
    private static DelayInvoke runner;

    public static void delayDo(Action action, float delay) {
        if (runner == null)
            runner = new GameObject("DelayInvoke").AddComponent<DelayInvoke>();
        runner.StartCoroutine(start(action, delay));
    }

    public static IEnumerator start(Action action, float delay) {
        yield return new WaitForSeconds(delay);
        action();
    }
}

/*
 * Coroutines that wait and then invoke the action; they must be started with StartCoroutine.
 * Execute waits in scaled time and stalls while timeScale is 0, while ExecuteUnscaledTime waits in
 * real time.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public static class Delay
    {
        public static IEnumerator Execute(float secondsToDelay, Action action)
        {
            yield return new WaitForSeconds(secondsToDelay);
            action.Invoke();
        }

        public static IEnumerator ExecuteUnscaledTime(float secondsToDelay, Action action)
        {
            yield return new WaitForSecondsRealtime(secondsToDelay);
            action.Invoke();
        }
    }
}

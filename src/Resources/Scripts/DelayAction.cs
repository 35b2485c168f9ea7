/*
 * Coroutine that waits delayTime seconds of scaled time, then runs callback once.
 */
using UnityEngine;
using System.Collections;
 
public class DelayAction : MonoBehaviour
{
    public static IEnumerator Do(float delayTime, System.Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        callback();
    }
}

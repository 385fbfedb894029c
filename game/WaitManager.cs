using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls back with a value after a delay; callers pass a counter as the value to tell a stale
/// callback from the latest one.
/// </summary>
public class WaitManager : MonoBehaviour
{
    private static WaitManager _reference;

    public static WaitManager Instance
    {
        get { return _reference; }
    }

    void Awake()
    {
        _reference = this;
    }

    public void Wait(float seconds, Action<int> callback, int value)
    {
        StartCoroutine(iWait(seconds, callback, value));
    }

    private IEnumerator iWait(float seconds, Action<int> callback, int value)
    {
        yield return new WaitForSeconds(seconds);
        callback(value);
    }
}

/*
 * Runs a callback with one argument after a delay, through a coroutine on the live instance. Wait
 * does nothing while no instance exists.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UtilsMono : MonoBehaviour {
    static UtilsMono Instance = null;

    public static void Wait<T>(float time, Action<T> callback, T prm = default(T))
    {
        if (Instance) Instance.StartCoroutine(Instance.WaitCoroutine<T>(time, callback, prm));
    }

    void Awake()
    {
        // The instance whose Awake ran last is the one that gets used.
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }

    IEnumerator WaitCoroutine<T>(float time, Action<T> callback, T prm)
    {
        yield return new WaitForSeconds(time);
        callback(prm);
    }
}

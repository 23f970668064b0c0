/*
 * Persistent MonoBehaviour that exposes Unity coroutine start and stop through ICoroutine, so
 * plain classes such as ResourcesManager can run coroutines.
 */
using System.Collections;
using UnityEngine;

namespace Common
{
    public class CoroutineEngine : MonoBehaviour, ICoroutine
    {
        private void Awake()
        {
            // Keeps the host object across scene loads, so a scene change does not stop running
            // coroutines.
            DontDestroyOnLoad(transform.gameObject);
        }

        private void Start()
        {
       
        }

        Coroutine ICoroutine.StartCoroutine(IEnumerator enumerator)
        {
            return StartCoroutine(enumerator);
        }

        void ICoroutine.StopCoroutine(string name)
        {
            StopCoroutine(name);
        }

        void ICoroutine.StopCoroutine(Coroutine coroutine)
        {
            StopCoroutine(coroutine);
        }
    }
}

// Common.ICoroutine: coroutine host for plain services (missing project type; CoroutineEngine implements it explicitly).
using System.Collections;
using UnityEngine;

namespace Common
{
    public interface ICoroutine
    {
        Coroutine StartCoroutine(IEnumerator enumerator);

        void StopCoroutine(string name);

        void StopCoroutine(Coroutine coroutine);
    }
}

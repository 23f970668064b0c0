/*
 * Removes its own GameObject two seconds after Start, through Invoke by method name, so renaming
 * DoDestroy breaks it.
 */
using UnityEngine;

namespace PrisaLin
{
    public class BossCombatFail : MonoBehaviour
    {
        void DoDestroy()
        {
            UnityUtils.Destroy(gameObject, false);
        }

        void Start()
        {
            Invoke("DoDestroy", 2f);
        }
    }
}

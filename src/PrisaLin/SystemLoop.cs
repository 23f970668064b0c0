/*
 * Holds a flag that is set once PostConstruct is called.
 */
using UnityEngine;

namespace PrisaLin
{
    public class SystemLoop:MonoBehaviour
    {
        private bool isInited;    

		
        public void PostConstruct()
        {
            isInited = true;
        }
    }
}

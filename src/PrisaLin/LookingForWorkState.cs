/*
 * A place-seeking state whose check always returns false, so OnGo is never reached.
 */
using UnityEngine;

namespace PrisaLin
{
    public class LookingForWorkState : LookingForPlaceState
    {
        public static int pathLength = 200;
        public static int minPathLength = 500;

        protected override bool MakeCheck()
        {
            return false;
        }
    }
}

/*
 * A place-seeking state with path-length limits and visit callbacks; its check always returns
 * false, so it only re-arms the timer each interval.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class LookingForPlaceToInspectState : LookingForPlaceState
    {
        public static int pathLength = 30;
        public static int minPathLength = 5;


        public Func<bool> doCompleteVisit;
        public Action<CrewMember> onComeAction;

        protected override bool MakeCheck()
        {
            return false;
        }

        protected void OnCome()
        {
        }
    }
}

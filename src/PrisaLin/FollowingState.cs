/*
 * A place-seeking state that succeeds as soon as its target is null; the check then calls OnCome
 * and reports true.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class FollowingState : LookingForPlaceState
    {
        public GridObject target;
        public Action<CrewMember> onComeAction;


        protected override bool MakeCheck()
        {
            if (target == null)
            {
                OnCome();
                return true;
            }
            return false;
        }




        protected void OnCome()
        {
        }

    }
}

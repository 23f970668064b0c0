/*
 * A place-seeking state whose check always fails; onComeAction starts as an empty lambda, so it
 * can be invoked without a null check.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class LookingForTransporterState : LookingForPlaceState
    {
        public static int pathLength = 30;
        private static Action<CrewMember> alf;

        public Action<CrewMember> onComeAction = a =>
        {
        };


        public override void Stop()
        {
        }

        protected override bool MakeCheck()
        {
            return false;
        }
    }
}

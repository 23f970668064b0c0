/*
 * Starts AppsFlyer through the scene's StartUp object, which must exist, and then continues the
 * command chain.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class InitAppsFlyerCommand : Command
    {
        public override void Do (Action callback)
        {
            StartUp startUp = GameObject.FindObjectOfType<StartUp> ();
            startUp.StartAppsFlyer();
            callback ();
        }
    }
}

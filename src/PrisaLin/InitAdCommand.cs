/*
 * Initializes the advertisement service and then calls the callback synchronously.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class InitAdCommand : Command
    {
        private readonly IAdvertisement _advertisement;

        public InitAdCommand(IAdvertisement advertisement)
        {
            _advertisement = advertisement;
        }

        public override void Do(Action callback)
        {
            _advertisement.Initialize ();
            callback ();
        }
    }
}

/*
 * Relays Unity's Update and FixedUpdate calls as Tick and TickFixed events. They fire only after
 * Zenject has called Initialize and Run has switched sending on. Stop pauses the events without
 * unsubscribing anyone.
 */
using System;
using Zenject;
using UnityEngine;

namespace PrisaLin
{
    public class GalacticGameLoop:MonoBehaviour, IGalacticGameLoop, IInitializable
    {
        public event EventHandler<EventArgs> TickFixed;
        public event EventHandler<EventArgs> Tick;

        private bool sendUpdates;
        private bool initialized;
        /// <summary>
        /// One shared EventArgs instance is reused for every tick, so no allocation happens per
        /// frame.
        /// </summary>
        private EventArgs eventArgs = new EventArgs();

        [Inject]
        public void Initialize()
        {
            initialized = true;
        }

        public void Run()
        {
            sendUpdates = true;
        }

        public void Stop()
        {
            sendUpdates = false;
        }

        private void FixedUpdate()
        {
            if(initialized&&sendUpdates)
            {
                OnTickFixed(eventArgs);
            }
        }

        private void Update()
        {
            if (initialized && sendUpdates)
            {
                OnTick(eventArgs);
            }
        }

        protected virtual void OnTickFixed(EventArgs e)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<EventArgs> handler = TickFixed;
            if (handler != null)
                handler(this, e);
        }
        
        protected virtual void OnTick(EventArgs e)
        {
            EventHandler<EventArgs> handler = Tick;
            if (handler != null)
                handler(this, e);
        }
    }
}

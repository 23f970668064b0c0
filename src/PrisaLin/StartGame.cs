/*
 * Starts the game: Start reports a start_game player event and then raises StartEvent, in that
 * order.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class StartGame : IStartGame
    {
        public event EventHandler StartEvent;

        private IPlayerEventsListener _playerEventsListener;

        public StartGame(IPlayerEventsListener playerEventsListener)
        {
            _playerEventsListener = playerEventsListener;
        }

        public void Start()
        {
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.start_game);
            OnStart();
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so listeners removed between the
        /// check and the call cannot cause a null call.
        /// </summary>
        protected virtual void OnStart()
        {
            EventHandler handler = StartEvent;
            if (handler != null) handler(this, HelpersUtils.EmptyEventArgs);
        }
	}
}

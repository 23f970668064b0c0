/*
 * This final loading step sets the progress bar to 0.75, starts the game, closes the splash
 * screen, and then signals completion synchronously.
 */
using System;
using Common;
using Zenject;

namespace PrisaLin
{
    public class FinishLoaderCommand : ICommand
    {
        private readonly IStartGame _startGame;
        private readonly IProgress _progress;
        private readonly ISplashScreen _splash;

        public FinishLoaderCommand(IStartGame startGame, IProgress progress, ISplashScreen splash)
        {
            _startGame = startGame;
            _progress = progress;
            _splash = splash;
        }

        /// <summary>
        /// The key is always the class name, and any value assigned to it is discarded.
        /// </summary>
        public string CommandKey
        {
            get => GetType().Name;
            set { }
        }

        public void Do(Action doneCallback)
        {
            _progress.SetProgress(0.75f);
            _startGame.Start();
            _splash.CloseSplash();
            doneCallback();
        }
    }
}

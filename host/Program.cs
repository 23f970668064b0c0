// Starts the game headless: builds the scene, runs frames in real time until --seconds N have
// passed (or until stopped, or until the game quits), then quits as the engine does.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            double seconds = double.PositiveInfinity;
            int at = Array.IndexOf(args, "--seconds");
            if (at >= 0 && at + 1 < args.Length)
            {
                seconds = double.Parse(args[at + 1], System.Globalization.CultureInfo.InvariantCulture);
            }

            bool stop = false;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

            GameScene.Build();
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (!stop && !EngineLoop.QuitRequested && clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.RunFrame(FrameTime);
                frames++;
                double ahead = frames * FrameTime - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
            EngineLoop.Quit();
            return 0;
        }
    }
}

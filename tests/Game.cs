// Drives a started game for the tests: the host's scene, simulated frames, the game's services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Tests
{
    public static class Game
    {
        public static readonly List<string> Exceptions = new List<string>();

        public static string SaveFolder
        {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"); }
        }

        /// <summary>Starts the game on the host's scene and runs frames until it is running.</summary>
        public static void Start(float seconds = 20f)
        {
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    Exceptions.Add(text + " " + stack);
                }
            };
            GameScene.Build();
            Run(seconds);
        }

        public static void Run(float seconds, float frame = 0.1f)
        {
            for (float t = 0; t < seconds; t += frame)
            {
                EngineLoop.RunFrame(frame);
            }
        }

        /// <summary>The player's tap on the screen: a touch that begins, for one frame.</summary>
        public static void Tap(Vector2 screenPosition)
        {
            EngineLoop.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = screenPosition });
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>The player's click on a UI button (refused, as on a device, while it isn't interactable).</summary>
        public static void Click(Button button)
        {
            button.OnPointerClick(new PointerEventData(EventSystem.current));
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>Ends the tutorial, as a player who has been through it: its open message closed, then the rest.</summary>
        public static void SkipTutorial()
        {
            TutorialHint message = Find<TutorialHint>();
            if (message != null)
            {
                Click(Field<Button>(message, "_messageButton"));
            }
            Resolve<ITutorial>().Stop(true);
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>A field of the game's object that the player sees but the code keeps private.</summary>
        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return (T)f.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static T Resolve<T>()
        {
            var bootstrapper = UnityEngine.Object.FindObjectOfType<Bootstrapper>();
            var field = typeof(Bootstrapper).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((DiContainer)field.GetValue(bootstrapper)).Resolve<T>();
        }
    }
}

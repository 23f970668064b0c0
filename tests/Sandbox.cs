// Runs a test body as a fresh start of the game: the game's assemblies (and this one) load anew
// into their own context, so every static of the engine stand-in and of the game starts clean,
// as in a new process. The body must be a lambda that captures nothing. Each run gets a new save
// folder, unless it is a later start on the saves of the run before.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Sandbox
    {
        static readonly string[] Isolated = { "Assembly-CSharp", "Stubs", "Host", "Tests" };

        public static void Run(Action body, bool laterStart = false)
        {
            if (!laterStart)
            {
                string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "data");
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            }
            var context = new GameContext();
            try
            {
                Assembly tests = context.LoadFromAssemblyPath(typeof(Sandbox).Assembly.Location);
                MethodBase method = tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
                object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        class GameContext : AssemblyLoadContext
        {
            public GameContext() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(Isolated, name.Name) < 0)
                {
                    return null;
                }
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }
    }
}

/*
 * Hands the shared atlas holder to the scene's StarSystemManager and continues. Progress is set to
 * 0.2 in the constructor, when the command is built, rather than when Do runs.
 */
using Common;
using UnityEngine;
using System;

namespace PrisaLin
{
    public class InitSpaceCommand : Command
    {
        private const string SPACE = "space";
        private readonly ISpaceAtlasHolder _atlasHolder;

        public InitSpaceCommand(Common.IProgress progress, ISpaceAtlasHolder atlasHolder)
        {
            progress.SetProgress(0.2f);
            _atlasHolder = atlasHolder;
        }

        public override void Do(System.Action callback)
        {
            // This call has no null check, so the scene must contain a StarSystemManager.
            UnityEngine.Object.FindObjectOfType<StarSystemManager>().SetDependencies(_atlasHolder);
            callback();
        }
    }
}

/*
 * Starts the scene's AnalyticsComponent with the build version. The component must exist in the
 * scene, otherwise the call throws before the callback runs.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class InitAnalyticsCommand : Command
    {
        private readonly IBuildConfig _buildConfig;

        public InitAnalyticsCommand(IBuildConfig buildConfig)
        {
            _buildConfig = buildConfig;
        }

        public override void Do(Action callback)
        {
            GameObject.FindObjectOfType<AnalyticsComponent>().Initialize(_buildConfig.Version);
            callback();
        }
    }
}

/*
 * Reports the first logged exception to a remote HTTP endpoint, together with build and device
 * details. Awake subscribes to Unity's log callback. The handler ignores every log type but
 * Exception and then unsubscribes itself. It fills a form with the message, the stack trace, the
 * environment and version from the injected build config when one is set, and a long set of
 * SystemInfo values, then posts the form from a coroutine. SetDependencies has to run before the
 * exception occurs for the build fields to be included.
 */
using System.Collections;
using UnityEngine;

namespace Common
{
    public class Logging : MonoBehaviour
    {
        /// <summary>
        /// Set through SetDependencies; while it is null, the environment and version fields are
        /// left out of the report.
        /// </summary>
        private IBuildConfig _buildConfig;

        private void Awake()
        {
            Application.logMessageReceived += OnHandleException;
        }

        private void OnHandleException(string condition, string stackTrace, LogType type)
        {
            // Errors, warnings, asserts and plain logs return here without unsubscribing, so only
            // an exception ends the subscription.
            if (type != LogType.Exception)
                return;
            // Unsubscribing before sending means this component sends at most one report; a
            // further exception, including one thrown while this form is built or sent, is not
            // reported.
            Application.logMessageReceived -= OnHandleException;
            var form = new WWWForm();
            if (_buildConfig != null)
                form.AddField("environment", _buildConfig.Environment.ToString());
            if (_buildConfig != null)
                form.AddField("version", _buildConfig.Version);
            form.AddField("condition", condition);
            form.AddField("stackTrace", stackTrace);
            // Each remaining field records the platform or a SystemInfo property; enum and bool
            // values go through ToString, while int and string values are passed to AddField
            // directly.
            form.AddField("platform", Application.platform.ToString());
            form.AddField("deviceModel", SystemInfo.deviceModel);
            form.AddField("deviceName", SystemInfo.deviceName);
            form.AddField("deviceType", SystemInfo.deviceType.ToString());
            form.AddField("graphicsDeviceID", SystemInfo.graphicsDeviceID);
            form.AddField("graphicsDeviceName", SystemInfo.graphicsDeviceName);
            form.AddField("graphicsDeviceType", SystemInfo.graphicsDeviceType.ToString());
            form.AddField("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
            form.AddField("graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID);
            form.AddField("graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion);
            form.AddField("graphicsMemorySize", SystemInfo.graphicsMemorySize);
            form.AddField("graphicsMultiThreaded", SystemInfo.graphicsMultiThreaded.ToString());
            form.AddField("graphicsShaderLevel", SystemInfo.graphicsShaderLevel);
            form.AddField("maxTextureSize", SystemInfo.maxTextureSize);
            form.AddField("npotSupport", SystemInfo.npotSupport.ToString());
            form.AddField("operatingSystem", SystemInfo.operatingSystem);
            form.AddField("processorCount", SystemInfo.processorCount);
            form.AddField("processorFrequency", SystemInfo.processorFrequency);
            form.AddField("processorType", SystemInfo.processorType);
            form.AddField("supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount);
            form.AddField("supports2DArrayTextures", SystemInfo.supports2DArrayTextures.ToString());
            form.AddField("supports3DTextures", SystemInfo.supports3DTextures.ToString());
            form.AddField("supportsAccelerometer", SystemInfo.supportsAccelerometer.ToString());
            form.AddField("supportsAudio", SystemInfo.supportsAudio.ToString());
            form.AddField("supportsComputeShaders", SystemInfo.supportsComputeShaders.ToString());
            form.AddField("supportsGyroscope", SystemInfo.supportsGyroscope.ToString());
            form.AddField("supportsImageEffects", SystemInfo.supportsImageEffects.ToString());
            form.AddField("supportsInstancing", SystemInfo.supportsInstancing.ToString());
            form.AddField("supportsLocationService", SystemInfo.supportsLocationService.ToString());
            form.AddField("supportsMotionVectors", SystemInfo.supportsMotionVectors.ToString());
            form.AddField("supportsRawShadowDepthSampling", SystemInfo.supportsRawShadowDepthSampling.ToString());
            form.AddField("supportsRenderTextures", SystemInfo.supportsRenderTextures.ToString());
            form.AddField("supportsRenderToCubemap", SystemInfo.supportsRenderToCubemap.ToString());
            form.AddField("supportsShadows", SystemInfo.supportsShadows.ToString());
            form.AddField("supportsSparseTextures", SystemInfo.supportsSparseTextures.ToString());
            form.AddField("supportsStencil", SystemInfo.supportsStencil);
            form.AddField("supportsVibration", SystemInfo.supportsVibration.ToString());
            form.AddField("systemMemorySize", SystemInfo.systemMemorySize);
            // The upload runs as a coroutine on this MonoBehaviour, so it stops if the component's
            // GameObject is destroyed or deactivated first.
            StartCoroutine(Send(form));
        }

        public void SetDependencies(IBuildConfig buildConfig)
        {
            _buildConfig = buildConfig;
        }

        private IEnumerator Send(WWWForm form)
        {
            var www = new WWW("http://logs-01.loggly.com/inputs/YOUR_LOGGLY_TOKEN/tag/gx/", form);
            // Yielding the WWW suspends the coroutine until the request completes or fails.
            yield return www;
            // A failed upload is only written to the log as a plain message, which the exception
            // handler ignores.
            if (www.error != null)
            {
                Debug.Log("Error: " + www.error);
            }
            www.Dispose();
        }
    }
}

/*
 * Serialized asset holding the build environment, chosen in the inspector, and a version string
 * that is hidden there but writable from code; Logging reads both when it reports exceptions.
 */
using System;
using UnityEngine;

namespace Common
{
    public class BuildConfig : ScriptableObject, IBuildConfig
    {
        [SerializeField] private EEnvironment _environment;
        [SerializeField, HideInInspector] private string _version = "0.0.0.0";

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public EEnvironment Environment
        {
            get { return _environment; }
        }
    }
}

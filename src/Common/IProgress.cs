// Common.IProgress: the loading progress channel (missing project type; implemented by Progress).
using System;

namespace Common
{
    public interface IProgress
    {
        event EventHandler<EventArgsGeneric<float>> ProgressChanged;

        void SetProgress(float progress);
    }
}

/*
 * Publishes progress values to ProgressChanged subscribers as EventArgsGeneric<float>; values pass
 * through unchanged, with no range check.
 */
using System;

namespace Common
{
    public class Progress : IProgress
    {
        public event EventHandler<EventArgsGeneric<float>> ProgressChanged;

        public void SetProgress(float progress)
        {
            var handler = ProgressChanged;
            if (handler != null) handler(this, new EventArgsGeneric<float>(progress));
        }
    }
}

// Common.ICommand: one queued step that calls back when done (missing project type; implemented by Command and others).
using System;

namespace Common
{
    public interface ICommand
    {
        string CommandKey { get; set; }

        void Do(Action callback);
    }
}

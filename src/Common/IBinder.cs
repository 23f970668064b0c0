// Common.IBinder<T>: binds logic keys to UI event sources (missing project type; implemented by Binder<T>).
using System;

namespace Common
{
    public interface IBinder<T>
    {
        // Most callers pass no argument action, hence the default.
        void BindSource(T logicUnit, IEventSource eventSource, Action<object[]> args = null);

        void BindAction(T logicUnit, Func<string, string, Action<object[]>, bool> actionValidate, Action action);
    }
}

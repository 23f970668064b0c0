// Stand-in for UnityEngine.Debug and UnityException (headless engine stand-in; see README): one
// line per message on standard output, and Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, "[Log] ", Text(message), string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, "[Warning] ", Text(message), string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, "[Error] ", Text(message), string.Empty);
        }

        public static void LogException(Exception exception)
        {
            string stack = exception.StackTrace ?? string.Empty;
            string firstFrame = stack.Split('\n')[0].Trim();
            string condition = exception.GetType().Name + ": " + exception.Message;
            Write(LogType.Exception, "[Exception] ", condition + (firstFrame.Length > 0 ? " | " + firstFrame : string.Empty), stack, condition);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string prefix, string text, string stack, string condition = null)
        {
            // Line breaks become spaces; Unity keeps multi-line text.
            Console.Out.WriteLine(prefix + (text ?? string.Empty).Replace("\r", string.Empty).Replace('\n', ' '));
            // Log, warning and error listeners get no stack trace; Unity sends one by default.
            Application.RaiseLog(condition ?? text, stack, type);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}

// Stand-in for the engine: the log. Messages go to standard error and to
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString());
        }

        internal static void Write(LogType type, string message)
        {
            Console.Error.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.RaiseLog(message, Environment.StackTrace, type);
        }
    }
}

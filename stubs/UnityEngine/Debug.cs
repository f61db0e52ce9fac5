// Stand-in for the Unity engine (UnityEngine): Debug writes to the console and to the callback
// registered through Application.RegisterLogCallback.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type + ": " + text);
            Application.sLogCallback?.Invoke(text, stackTrace, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        // The object the message is about is only shown in the editor.
        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        // Editor line drawing: nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }
    }
}

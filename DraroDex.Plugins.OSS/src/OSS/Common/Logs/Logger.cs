using System;

namespace DraroDex.Plugins.OSS.Common.Logs
{
    /// <summary>
    /// The plug-in's logging front: formats messages and hands them to WriteLogFile.
    /// </summary>
    public static class Logger
    {
        public static void WriteDebug(string message)
        {
            WriteLogFile.LogDebug(message);
        }

        public static void WriteInfo(string message)
        {
            WriteLogFile.LogInfo(message);
        }

        public static void WriteException(Exception exception, string method)
        {
            WriteLogFile.LogError($"{method}: {exception}");
        }
    }
}

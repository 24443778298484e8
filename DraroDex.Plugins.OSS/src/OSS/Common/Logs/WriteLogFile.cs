using System;
using System.IO;
using System.Text;

namespace DraroDex.Plugins.OSS.Common.Logs
{
    /// <summary>
    /// Appends lines to the plug-in's daily log file. Folder and level come from
    /// DraroDexPluginSetting.xml (LogFileDirectory, LogTypeConfig 1-4): 1 writes errors,
    /// 2 adds information, 3 and 4 add debug lines.
    /// </summary>
    public static class WriteLogFile
    {
        private const int LevelError = 1;
        private const int LevelInfo = 2;
        private const int LevelDebug = 3;

        private static readonly object _Lock = new object();

        // Set while the settings are being read, so a failure there cannot log back into itself.
        [ThreadStatic]
        private static bool _ReadingSetting;

        public static void LogError(string message)
        {
            Write(LevelError, "ERROR", message);
        }

        public static void LogInfo(string message)
        {
            Write(LevelInfo, "INFO", message);
        }

        public static void LogDebug(string message)
        {
            Write(LevelDebug, "DEBUG", message);
        }

        private static void Write(int level, string tag, string message)
        {
            if (_ReadingSetting)
            {
                return;
            }

            string directory;
            int configuredLevel;
            _ReadingSetting = true;
            try
            {
                configuredLevel = Utilities.GetLogTypeLevelConfig();
                if (configuredLevel < level)
                {
                    return;
                }
                directory = Utilities.GetLogFileDirectory();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                _ReadingSetting = false;
            }

            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{tag}] {message}{Environment.NewLine}";
            var path = Path.Combine(directory, $"DraroDexPlugin_{DateTime.Now:yyyyMMdd}.log");
            lock (_Lock)
            {
                try
                {
                    File.AppendAllText(path, line, Encoding.UTF8);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // The file cannot be written: the line goes to the trace listeners instead.
                    System.Diagnostics.Trace.Write(line);
                }
            }
        }
    }
}

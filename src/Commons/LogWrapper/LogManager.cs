/*
 * Each GetLogger call returns a new FileLog tagged with the type's simple name, without its
 * namespace. All loggers share one static lock, so lines written from different threads of this
 * process never interleave. The Logs folder is resolved against the current working directory.
 */
using System;
using System.IO;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    /// <summary>
    /// Every logger appends to Logs/client.log in the working folder, one lock for all of them.
    /// </summary>
    public static class LogManager
    {
        private static readonly object _fileLock = new object();

        public static ILog GetLogger(Type type)
        {
            return new FileLog(type.Name);
        }

        private class FileLog : ILog
        {
            private readonly string _typeName;

            public FileLog(string typeName)
            {
                _typeName = typeName;
            }

            public void Info(string message)
            {
                Info(message, null);
            }

            public void Info(string message, Exception exception)
            {
                // The exception is appended through its string form, after one space.
                var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} INFO {_typeName} {message}" +
                           (exception != null ? " " + exception : "");
                lock (_fileLock)
                {
                    // The folder is created on every write, so logging still works if the folder
                    // was deleted.
                    Directory.CreateDirectory("Logs");
                    File.AppendAllText(Path.Combine("Logs", "client.log"), line + Environment.NewLine);
                }
            }
        }
    }
}

using System;
using UnityEngine;
using System.IO;

namespace BranoVex.Util
{
    /// <summary>
    /// Mirrors every Unity log message, from any thread, into a text file under persistentDataPath.
    /// </summary>
    public class LogsHandler : Singleton<LogsHandler>
    {
        private static LogsHandler _instance;
        private StreamWriter _writer;

        public LogsHandler()
        {
            // Only debug builds write a log file. If the file cannot be opened, no handler is
            // subscribed and nothing is written.
            if (!Debug.isDebugBuild)
            {
                return;
            }
            try
            {
                // One file per instance, named by local time to the second.
                string logFile = Application.persistentDataPath + "/Logs-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt";
                Debug.Log("Writing logs to:" + logFile);
                _writer = new StreamWriter(logFile);
                _writer.AutoFlush = true;
                Application.stackTraceLogType = StackTraceLogType.ScriptOnly;
                Application.logMessageReceivedThreaded += HandleLog;
            }
            catch (Exception)
            {
                Debug.Log("Was not able create log file");
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            if (Debug.isDebugBuild)
            {
                _instance = this;
            }
        }
        /// <summary>
        /// Runs on whichever thread logged the message, so writes are taken one at a time.
        /// </summary>
        private void HandleLog(string condition, string stackTrace, LogType type)
        {
            string formattedMessage = string.Format("\n[{0}][{1}]:{2}\n{3}", DateTime.Now, type, condition, stackTrace);
            lock (_writer)
                _writer.Write(formattedMessage);
        }
    }
}

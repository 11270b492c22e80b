/*
 * Sends log messages to one NLog logger named after this class, behind a single NLogger instance
 * that is created on first use. Callers pick a level from LogType, and the level defaults to
 * debug.
 */
using NLog;

namespace ImageToPDFLib
{
    public enum LogType { WARN = 0, ERROR = 1, INFO = 2, DEBUG = 3 }

    public class NLogger
    {
        private static readonly Logger nLogger = LogManager.GetCurrentClassLogger();

        private static NLogger instance;

        private string logFile;

        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static NLogger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NLogger();
                }
                return instance;
            }
        }

        private NLogger()
        {
        }

        public void Log(string text, LogType logLevel = LogType.DEBUG)
        {
            // Each LogType value calls the NLog method of the same level; any other value is
            // dropped without logging.
            switch (logLevel)
            {
              case LogType.DEBUG:
                nLogger.Debug(text);
                break;
              case LogType.ERROR:
                nLogger.Error(text);
                break;
              case LogType.INFO:
                nLogger.Info(text);
                break;
              case LogType.WARN:
                nLogger.Warn(text);
                break;
              default:
                break;
            }
        }
    }

}

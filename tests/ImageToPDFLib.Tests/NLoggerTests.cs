/*
 * Logs through the NLogger singleton, then reads the log file back to check each LogType's NLog
 * level and that an undefined LogType writes nothing.
 */
using System;
using System.IO;
using NLog;
using Xunit;

namespace ImageToPDFLib.Tests
{
  public class NLoggerTests
  {
    // The NLog.config that the library ships writes here.
    static string ReadLog()
    {
      // Flush pushes buffered entries to the file before it is read.
      LogManager.Flush();
      var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImageToPDFLib.log");
      // FileShare.ReadWrite lets the file open while the logger may still hold it for writing.
      using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        return reader.ReadToEnd();
    }

    [Fact]
    public void EachLogTypeIsWrittenAtItsLevel()
    {
      // A fresh GUID tells this run's entries apart from earlier ones in the same file.
      var marker = Guid.NewGuid().ToString();
      NLogger.Instance.Log("warn " + marker, LogType.WARN);
      NLogger.Instance.Log("error " + marker, LogType.ERROR);
      NLogger.Instance.Log("info " + marker, LogType.INFO);
      // With no LogType given, the entry is expected at DEBUG.
      NLogger.Instance.Log("debug " + marker);

      var log = ReadLog();
      Assert.Contains("WARN warn " + marker, log);
      Assert.Contains("ERROR error " + marker, log);
      Assert.Contains("INFO info " + marker, log);
      Assert.Contains("DEBUG debug " + marker, log);
    }

    [Fact]
    public void LogTypeOutsideTheFourWritesNothing()
    {
      var marker = Guid.NewGuid().ToString();
      NLogger.Instance.Log("dropped " + marker, (LogType)7);
      NLogger.Instance.Log("written " + marker, LogType.INFO);

      var log = ReadLog();
      Assert.Contains("written " + marker, log);
      Assert.DoesNotContain("dropped " + marker, log);
    }
  }
}

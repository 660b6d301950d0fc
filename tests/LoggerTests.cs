/*
 * Checks Logger by writing to a new temp file, reading the text back, deleting the file and
 * asserting on what was written. LogAll logs one message at each level and returns the file's
 * text. The tests cover the line layout, which levels the debug flag lets through, exception text
 * after the message, and a null path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Lordalix.Logging;
using Xunit;

// log4net's repository is process-wide and each Logger adds an appender to it,
// so the tests stay in one class and each asserts on its own file.
public class LoggerTests
{
    private static string LogAll(bool debug, string firstLine = "")
    {
        string path = Path.GetTempFileName();
        // Writing firstLine first lets a caller check that Logger appends after existing content
        // instead of replacing it.
        File.WriteAllText(path, firstLine);
        var logger = new Logger(path, debug);
        logger.Debug("debug message");
        logger.Info("info message");
        logger.Warn("warn message");
        logger.Error("error message");
        logger.Fatal("fatal message");
        logger.Release();
        string text = File.ReadAllText(path);
        File.Delete(path);
        return text;
    }

    [Fact]
    public void DebugLoggerAppendsAllLevelsInLayout()
    {
        string text = LogAll(true, "earlier line\n");
        Assert.StartsWith("earlier line\n", text);
        foreach (string level in new[] { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" })
        {
            // For "WARN" this expects a line ending "[WARN] - warn message", with an optional \r
            // for CRLF endings. Multiline lets ^ and $ match at every line.
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,\d{3} \[" + level + "] - " + level.ToLowerInvariant() + " message\r?$", RegexOptions.Multiline), text);
        }
    }

    [Fact]
    public void ErrorLoggerWritesOnlyErrorAndFatal()
    {
        // With debug false, only ERROR and FATAL entries should reach the file.
        string text = LogAll(false);
        Assert.Contains("[ERROR] - error message", text);
        Assert.Contains("[FATAL] - fatal message", text);
        Assert.DoesNotContain("debug message", text);
        Assert.DoesNotContain("info message", text);
        Assert.DoesNotContain("warn message", text);
    }

    [Fact]
    public void ExceptionFollowsMessage()
    {
        string path = Path.GetTempFileName();
        var logger = new Logger(path, false);
        logger.Error("error with exception", new InvalidOperationException("first failure"));
        logger.Fatal("fatal with exception", new ArgumentException("second failure"));
        // The file is read without calling Release, so this test expects both entries on disk
        // already.
        string text = File.ReadAllText(path);
        File.Delete(path);
        Assert.Matches(@"\[ERROR] - error with exception\r?\nSystem.InvalidOperationException: first failure", text);
        Assert.Matches(@"\[FATAL] - fatal with exception\r?\nSystem.ArgumentException: second failure", text);
    }

    [Fact]
    public void NullPathDiscardsWithoutFile()
    {
        // Comparing file lists before and after shows that a null path created no file in this
        // directory.
        string[] before = Directory.GetFiles(AppContext.BaseDirectory);
        var logger = new Logger(null, true);
        logger.Debug("discarded");
        logger.Fatal("discarded", new Exception("discarded"));
        logger.Release();
        Assert.Equal(before, Directory.GetFiles(AppContext.BaseDirectory));
    }
}

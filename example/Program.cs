using System;
using System.IO;
using Lordalix.Logging;

// Usage: [log file path] [debug]. With no path the logger discards everything.
string path = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
// Any second argument other than exactly "debug", case-sensitive, leaves the logger non-debug.
bool debug = args.Length > 1 && args[1] == "debug";
var logger = new Logger(path, debug);
logger.Debug("debug message");
logger.Info("info message");
logger.Warn("warn message");
logger.Error("error message");
logger.Fatal("fatal message");
var e = new InvalidOperationException("something failed");
logger.Error("error with exception", e);
logger.Fatal("fatal with exception", e);
logger.Release();

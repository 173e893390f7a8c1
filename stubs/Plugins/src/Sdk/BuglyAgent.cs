// BuglyAgent: a plain stand-in for the crash-reporting SDK, written from the client's calls. Nothing is
// collected or sent. The client's LogSeverity enum is its own type, so it comes in as an Enum.
using System;

public static class BuglyAgent
{
    public static void ConfigAutoReportLogLevel(Enum level) { }
}

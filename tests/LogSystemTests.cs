using System;
using System.IO;
using System.Linq;
using com.Log.plugin;
using com.Log.plugin.log;
using UnityEngine;
using Xunit;

// The log system keeps static state, so no two tests run at once; each logs text of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LogSystemTests
{
    /// <summary>
    /// Runs act with standard error, the stand-in's console, captured, and returns what it got.
    /// </summary>
    static string ConsoleOf(Action act)
    {
        TextWriter old = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetError(captured);
        try { act(); } finally { Console.SetError(old); }
        return captured.ToString();
    }

    internal static string LogFiles()
    {
        // All *Log.txt files are joined because the test cannot tell which one took the entries.
        // FileShare.ReadWrite lets the open succeed while the logger still holds a file for
        // writing.
        return string.Concat(Directory.GetFiles(Application.persistentDataPath, "*Log.txt").Select(f =>
        {
            using (var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }));
    }

    static string Buffer()
    {
        return BaseLogSystem.StrLogInfo.ToString();
    }

    [Fact]
    public void EachLevelReachesTheBufferAndTheConsole()
    {
        string id = Guid.NewGuid().ToString("N");
        Exception ex = new InvalidOperationException("boom " + id);
        string console = ConsoleOf(() =>
        {
            LogSystem.Debug("debug {0}", id);
            // Braces with no arguments are expected to be stored as written, not run through
            // formatting.
            LogSystem.Debug("debug {kept} " + id);
            LogSystem.Info("info {0}", id);
            LogSystem.Info("info {kept} " + id);
            LogSystem.Warn("warn {0}", id);
            LogSystem.Warn("warn {kept} " + id);
            LogSystem.Error("error " + id, ex);
            LogSystem.Assert(true, "assert passed " + id);
            LogSystem.Assert(false, "assert failed {0}", id);
        });

        string buffer = Buffer();
        Assert.Contains("[Debug]:debug " + id + "\n", buffer);
        Assert.Contains("[Debug]:debug {kept} " + id + "\n", buffer);
        Assert.Contains("[Info]:info " + id + "\n", buffer);
        Assert.Contains("[Info]:info {kept} " + id + "\n", buffer);
        Assert.Contains("[Warn]:warn " + id + "\n", buffer);
        Assert.Contains("[Warn]:warn {kept} " + id + "\n", buffer);
        // The error entry is expected to carry the exception's text on the line after the message.
        Assert.Contains("[Error]:error " + id + "\n" + ex + "\n", buffer);
        Assert.Contains("[Assert]:assert failed " + id + "\n", buffer);
        // A passing assert adds nothing.
        Assert.DoesNotContain("assert passed " + id, buffer);

        Assert.Matches(@"(?m)^\[[^\]]+\]\[Info\]:info " + id + "$", console);
        Assert.Matches(@"(?m)^Warning: \[[^\]]+\]\[Warn\]:warn " + id + "$", console);
        Assert.Contains("Exception: " + ex, console);
    }

    [Fact]
    public void TaggedEntriesCarryTheirModuleAndListItOnce()
    {
        string id = Guid.NewGuid().ToString("N");
        string net = "Net" + id, ui = "UI" + id;
        LogSystem.InfoT(net, "info {0}", id);
        LogSystem.DebugT(ui, "debug " + id);
        LogSystem.ErrorT(net, "error " + id, new Exception(id));
        // An empty tag counts as untagged, so the entry has only the timestamp bracket, found by
        // its four-digit year, and no empty name joins ModelName.
        LogSystem.WarnT("", "untagged " + id);
        LogSystem.AssertT(ui, false, "assert " + id);

        string buffer = Buffer();
        Assert.Contains("[" + net + "][Info]:info " + id, buffer);
        Assert.Contains("[" + ui + "][Debug]:debug " + id, buffer);
        Assert.Contains("[" + net + "][Error]:error " + id, buffer);
        Assert.Contains("[" + ui + "][Assert]:assert " + id, buffer);
        Assert.Matches(@"\[\d{4}-[^\]]+\]\[Warn\]:untagged " + id, buffer);

        string[] names = BaseLogSystem.ModelName();
        Assert.Equal("All", names[0]);
        // Names follow the leading All in first-logged order, with net listed once though logged
        // twice.
        Assert.Equal(new[] { net, ui }, names.Where(n => n.EndsWith(id)));
        Assert.DoesNotContain("", names);
    }

    [Fact]
    public void FileGetsEntriesWhileItsFlagIsOn()
    {
        string id = Guid.NewGuid().ToString("N");
        LogSystem.Info("before " + id);
        LogSystem.FileLogFlag(false);
        try
        {
            LogSystem.Info("while off " + id);
        }
        finally
        {
            LogSystem.FileLogFlag(true);
        }
        LogSystem.Info("back on " + id);

        string files = LogFiles();
        // File lines end in \r\n, while buffer entries end in \n.
        Assert.Contains("[Info]:before " + id + "\r\n", files);
        Assert.DoesNotContain("while off " + id, files);
        Assert.Contains("[Info]:back on " + id + "\r\n", files);
    }

    [Fact]
    public void ConsoleFlagSilencesItAndPrintLogFalseKeepsOnlyErrors()
    {
        string id = Guid.NewGuid().ToString("N");
        string console = ConsoleOf(() =>
        {
            LogSystem.ConsoleLogFlag(false);
            try
            {
                LogSystem.Error("silenced " + id);
            }
            finally
            {
                LogSystem.ConsoleLogFlag(true);
            }
            // With PrintLog false, only the error is expected on the console, and neither entry
            // reaches the buffer or files.
            BaseLogSystem.PrintLog = false;
            try
            {
                LogSystem.Info("release info " + id);
                LogSystem.Error("release error " + id);
            }
            finally
            {
                BaseLogSystem.PrintLog = true;
            }
        });

        Assert.DoesNotContain("silenced " + id, console);
        Assert.Contains("[Error]:silenced " + id, Buffer());
        Assert.Matches(@"(?m)^Error: \[[^\]]+\]\[Error\]:release error " + id + "$", console);
        Assert.DoesNotContain("release info " + id, console);
        string kept = Buffer() + LogFiles();
        Assert.DoesNotContain("release info " + id, kept);
        Assert.DoesNotContain("release error " + id, kept);
    }

    [Fact]
    public void BufferDropsTheOldest6144CharsPast8192()
    {
        const int stamp = 26; // "[yyyy-MM-dd HH:mm:ss:ffff]"
        BaseLogSystem.StrLogInfo.Clear();
        // The entry is "[Info]:" (7 chars), 8150 a's and "\n", 8158 in all, and the 26-char stamp
        // brings the buffer to 8184, still within 8192. The Substring passes just the a's.
        string big = "[Info]:" + new string('a', 8150) + "\n";
        LogSystem.Info(big.Substring(7, 8150));
        Assert.Equal(stamp + big.Length, BaseLogSystem.StrLogInfo.Length);

        string last = "[Info]:last " + Guid.NewGuid().ToString("N") + "\n";
        // Substring strips "[Info]:" and the newline. The 45-char entry plus its stamp adds 71,
        // giving 8255, past 8192, so the oldest 6144 are dropped and 2111 remain.
        LogSystem.Info(last.Substring(7, last.Length - 8));
        string buffer = Buffer();
        Assert.EndsWith(last, buffer);
        Assert.Equal(stamp + big.Length + stamp + last.Length - 6144, buffer.Length);
    }
}

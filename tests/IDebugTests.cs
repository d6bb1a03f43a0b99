using System;
using System.IO;
using com.Log.plugin;
using com.Log.plugin.log;
using UnityEngine;
using Xunit;

public class IDebugTests
{
    const string FileSwitch = "日志保存到文件";

    /// <summary>
    /// One OnGUI pass; returns what the stand-in drew on standard output, its screen.
    /// </summary>
    static string Pass()
    {
        TextWriter old = Console.Out;
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        try { IDebug.OnShow(); } finally { Console.SetOut(old); }
        return screen.ToString();
    }

    [Fact]
    public void OverlayFiltersTheBufferByModuleAndLevel()
    {
        string id = Guid.NewGuid().ToString("N");
        string net = "Net" + id, ui = "UI" + id, late = "Late" + id;
        // Clearing the shared buffer leaves only this test's entries for the first pass.
        BaseLogSystem.StrLogInfo.Clear();
        LogSystem.InfoT(net, "joined");
        LogSystem.WarnT(net, "ping");
        LogSystem.InfoT(ui, "opened " + net + " settings");
        IDebug.ShowLogUI(true);
        try
        {
            string all = Pass();
            Assert.Contains("[x] " + FileSwitch, all);
            Assert.Contains("[" + net + "][Info]:joined\n", all);
            Assert.Contains("[" + net + "][Warn]:ping\n", all);
            Assert.Contains("[" + ui + "][Info]:opened", all);

            LogSystem.Info("file stays on " + id);
            Assert.Contains("file stays on " + id, LogSystemTests.LogFiles());

            LogSystem.InfoT(late, "late");
            GUILayout.Click(net);
            string byModule = Pass();
            // Late, first logged after the first pass, is expected to have its own tab here.
            Assert.Contains("*" + net + "* | " + ui + " | " + late + " |", byModule);
            Assert.Contains("[" + net + "][Info]:joined\n", byModule);
            Assert.Contains("[" + net + "][Warn]:ping\n", byModule);
            // The UI entry names net in its text yet must vanish, so filtering goes by the entry's
            // module tag, not its text.
            Assert.DoesNotContain("opened", byModule);

            GUILayout.Click("warning");
            string byLevel = Pass();
            Assert.Contains("[" + net + "][Warn]:ping\n", byLevel);
            Assert.DoesNotContain("joined", byLevel);

            GUILayout.Click(FileSwitch);
            Assert.Contains("[ ] " + FileSwitch, Pass());
            LogSystem.Info("file off " + id);
            Assert.DoesNotContain("file off " + id, LogSystemTests.LogFiles());

            // The flag is set outside the overlay, and the next pass must show the toggle checked
            // again.
            LogSystem.FileLogFlag(true);
            Assert.Contains("[x] " + FileSwitch, Pass());
            LogSystem.Info("file on elsewhere " + id);
            Assert.Contains("file on elsewhere " + id, LogSystemTests.LogFiles());
        }
        finally
        {
            // Overlay and file flag are static, so they are restored for the tests that follow.
            IDebug.ShowLogUI(false);
            LogSystem.FileLogFlag(true);
        }
    }
}

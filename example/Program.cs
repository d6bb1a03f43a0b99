// Plays a game's part outside Unity: logs as game scripts do, then draws the overlay as a
// MonoBehaviour's OnGUI would, clicking with the stand-in's GUILayout.Click between passes.
using System;
using System.IO;
using System.Linq;
using com.Log.plugin;
using com.Log.plugin.log;
using UnityEngine;

// Each level is logged untagged and then under the "Net" and "UI" tags, so the overlay's module
// tabs and level tabs have entries to filter.
LogSystem.Debug("Game started");
LogSystem.DebugT("Net", "Socket opened");
LogSystem.DebugT("UI", "Main menu drawn");
LogSystem.Info("Loading level {0}", 1);
LogSystem.InfoT("Net", "Joined lobby {0}", "north");
LogSystem.InfoT("UI", "Network settings opened");
LogSystem.Warn("Frame took {0} ms", 40);
LogSystem.WarnT("Net", "Ping {0} ms", 250);
LogSystem.WarnT("UI", "Font {0} missing, using default", "Title");
LogSystem.Error("Save failed", new IOException("disk full"));
LogSystem.ErrorT("Net", "Lobby {0} refused the player", "north");
LogSystem.ErrorT("UI", "Button {0} has no handler", "Quit");
// The condition is false, so this assert records an entry, with 4 filled into {0}.
LogSystem.Assert(2 + 2 == 5, "Score check failed: {0}", 4);

// Turns the overlay on before the first OnGUI pass draws it.
IDebug.ShowLogUI(true);
OnGUI("first pass: all modules, all levels");
LogSystem.InfoT("Audio", "Music started");
GUILayout.Click("Net");
OnGUI("clicked the Net tab; Audio, first logged after the first pass, has its tab");
GUILayout.Click("warning");
OnGUI("clicked the warning tab");
GUILayout.Click("日志保存到文件");
OnGUI("clicked the file switch: the log file stops");

// Max picks the greatest path among the *Log.txt files, and it throws if the folder holds none.
Console.WriteLine("Log file: " + Directory.GetFiles(Application.persistentDataPath, "*Log.txt").Max());

// The header line keeps each pass's drawn text apart on standard output.
static void OnGUI(string pass)
{
    Console.WriteLine("--- OnGUI, " + pass + " ---");
    IDebug.OnShow();
}

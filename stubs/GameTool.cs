// Stand-in for the game's own tools (RegSetup.exe, RegSetMD.exe, cnc-ddraw config.exe), which are
// host programs that cannot be had here. It appends its own path to launched.log in its working
// folder, and does nothing else.
using System;
using System.IO;
using System.Reflection;

class GameTool
{
    static void Main()
    {
        File.AppendAllText("launched.log", Assembly.GetEntryAssembly().Location + Environment.NewLine);
    }
}

using System;
using System.IO;
using ChocoaStandIn;

namespace Chocoat.Tests
{
    /// <summary>Points the CHOCOA stand-in at a settings file with the given lines.</summary>
    internal static class ChocoaSettings
    {
        public const string Default =
            "server friend\n" +
            "nick alice\n" +
            "connected\n" +
            "channel #chocoa alice bob\n" +
            "channel #dcc alice\n" +
            "variable $usenat 0\n" +
            "server friendly-offline\n" +
            "nick alice2\n";

        public static void Use(string text)
        {
            // Each call writes a file under a new name. The environment variable is process-wide,
            // so the last call to Use decides which file is read.
            string path = Path.Combine(Path.GetTempPath(), "chocoa-settings-" + Guid.NewGuid() + ".txt");
            File.WriteAllText(path, text);
            Environment.SetEnvironmentVariable(ChocoaApplication.SettingsVariable, path);
        }
    }
}

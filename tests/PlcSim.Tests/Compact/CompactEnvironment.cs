using System;
using System.IO;
using PlcSim.Compact;
using Xunit;

namespace PlcSim.Tests.Compact
{
    /// <summary>
    /// The compact view's tests share its one container (Ioc) and the settings folder under the
    /// user's application data, so they run one after the other.
    /// </summary>
    [CollectionDefinition(Name)]
    public class CompactCollection
    {
        public const string Name = "Compact view";
    }

    internal static class CompactEnvironment
    {
        /// <summary>
        /// Points the user's application data at a fresh folder and returns the program's settings
        /// folder in it (not yet created).
        /// </summary>
        public static string NewSettingsFolder()
        {
            string appData = NewTempFolder();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            return Path.Combine(appData, "Siemens", "Automation", "PLCSIM V17", "Settings");
        }

        public static string NewTempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plcsim-tests", Path.GetRandomFileName())).FullName;
        }

        public static void WriteSettings(string settingsFolder, params (string Name, string Value)[] settings)
        {
            Directory.CreateDirectory(settingsFolder);
            using (var writer = new StreamWriter(Path.Combine(settingsFolder, "Settings.xml")))
            {
                writer.WriteLine("<Settings>");
                foreach (var (name, value) in settings)
                {
                    writer.WriteLine($"  <Setting name=\"{name}\">{value}</Setting>");
                }
                writer.WriteLine("</Settings>");
            }
        }
    }

    /// <summary>
    /// Keeps the objects a test builds by hand out of the program's container.
    /// </summary>
    internal class LocalSingleton : Singleton
    {
        public override void Register<T>(T t)
        {
        }
    }
}

/*
 * Builds, once at construction, the settings folder path under the current user's roaming
 * application data folder; the folder itself is not created here.
 */
using System;
using System.IO;

namespace PlcSim.Compact.Service
{
    public class SettingsFolder
    {
        public SettingsFolder(Singleton s)
        {
            s.Register(this);
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Path = System.IO.Path.Combine(appDataPath, "Siemens", "Automation", "PLCSIM V17", "Settings");
        }

        public string Path { get; }
    }
}

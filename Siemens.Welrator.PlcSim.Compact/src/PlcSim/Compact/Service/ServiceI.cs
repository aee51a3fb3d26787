/*
 * Loads and saves application settings. AppSettings reads the name/value Setting elements of
 * Settings.xml into public fields and keeps its defaults where reading fails. It then has
 * CompactSettingService load CompactSettings.xml, which holds only the last CPU family and writes
 * it into CpuState. Save does the reverse, taking the family from CpuState. Both loaders turn read
 * errors into a WereLoaded flag instead of throwing.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System;
using GalaSoft.MvvmLight;
using PlcSim.Compact.ViewModel;
using PlcSim.Compact.Util;
using PlcSim.Interproc;

namespace PlcSim.Compact.Service
{
    /// <summary>
    /// This service save configuration file for choosing Cpu.
    /// </summary>
    public class CompactSettingService
    {
        public struct CompactSettings
        {
            public Family LastCpu;
        }

        private readonly CpuState CpuState;
        private readonly string FilePath;
        /// <summary>
        /// A value type; until a load succeeds, LastCpu holds the default Family value.
        /// </summary>
        private CompactSettings Settings;
        public bool WereLoaded;

        public CompactSettingService(Singleton s, SettingsFolder settingsFolder, CpuState cpuState)
        {
            CpuState = cpuState;
            s.Register(this);
            FilePath = Path.Combine(settingsFolder.Path, "CompactSettings.xml");
        }

        public void Load()
        {
            try
            {
                var serializer = new XmlSerializer(typeof(CompactSettings));
                using (var reader = XmlReader.Create(FilePath))
                {
                    Settings = (CompactSettings) serializer.Deserialize(reader);
                }
                WereLoaded = true;
            }
            catch (Exception)
            {
                WereLoaded = false;
            }

            // Runs whether or not deserialization succeeded. On failure, Settings keeps its
            // earlier content, so the default family, or the last one loaded, is still pushed into
            // CpuState.
            CpuState.Family = Settings.LastCpu.Convert();
        }

        public void Save()
        {
            Settings.LastCpu = CpuState.Family.Convert();
            var serializer = new XmlSerializer(typeof(CompactSettings));

            // Write errors are caught and dropped, so the caller gets no sign that the family was
            // not saved.
            try
            {
                using (XmlWriter writer = XmlWriter.Create(FilePath, new XmlWriterSettings { Indent = true }))
                {
                    serializer.Serialize(writer, Settings);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Settings object for all logic. From this object read all settings.
    /// </summary>
    public class AppSettings :  ViewModelBase
    {
        public enum StartupView
        {
            CompactView = 0,
            [PlcSim.Compact.Annotations.UsedImplicitly]
            ProjectView = 1
        }

        private const int MnemonicInternationalId = 17;

        /// <summary>
        /// Built-in defaults; LoadPeSettings sets these same values again when it meets Settings
        /// with the value All.
        /// </summary>
        public int CycleSetting = 1;
        public int CycleTime = 150;
        public string DebugStartGuid = "";
        public string LanguageId = System.Globalization.CultureInfo.CurrentCulture.Name;
        public int Mnemonic = MnemonicInternationalId;
        public bool ShowCloseConfirmation = true;
        public StartupView StartView = StartupView.CompactView;
        public readonly bool WereLoaded;

        public AppSettings(Singleton s, CompactSettingService compactSettingService, SettingsFolder settingsFolder)
        {
            s.Register(this);
            string appSettingsPath = Path.Combine(settingsFolder.Path, "Settings.xml");

            WereLoaded = false;
            // A missing file leaves every default in place with WereLoaded false. An error partway
            // through the file keeps the fields already assigned before it and still sets
            // WereLoaded false.
            if (File.Exists(appSettingsPath))
            {
                try
                {
                    LoadPeSettings(appSettingsPath);
                    WereLoaded = true;
                }
                catch (Exception)
                {
                    // Use the default values
                    WereLoaded = false;
                }
            }
            
            // Always at end, cause family is saved by this service and must set as last.
            compactSettingService.Load();
            Initialized = true;
        }

        public bool Initialized { get; }

        /// <summary>
        /// Visits every element named Setting at any depth, in document order, and applies the
        /// names it knows. Unknown names are ignored, and a later duplicate overwrites an earlier
        /// one.
        /// </summary>
        void LoadPeSettings(string settingsFilePath)
        {
            var xmlDocument = System.Xml.Linq.XDocument.Load(settingsFilePath);

            var settingsList =
                from xmlElement in xmlDocument.Descendants()
                where xmlElement.Name.LocalName == "Setting"
                select new
                {
                    // An element without a name attribute throws here, which ends the load in the
                    // constructor's catch.
                    Name = xmlElement.Attribute("name").Value,
                    Value = xmlElement.Value
                };

            foreach (var setting in settingsList)
            {
                switch (setting.Name)
                {
                    case nameof(Mnemonic):
                        // Convert.ToInt32 and Convert.ToBoolean throw on text they cannot read,
                        // and that stops the whole load.
                        Mnemonic = System.Convert.ToInt32(setting.Value);
                        break;

                    case "CURRENT_GUI_LANGUAGE":
                        LanguageId = setting.Value;
                        break;

                    case "StartingView":
                        // Case-insensitive, and text that does not parse leaves the default,
                        // CompactView. Example: "projectview" gives ProjectView, while "abc" gives
                        // CompactView.
                        Enum.TryParse(setting.Value, true, out StartupView result);
                        StartView = result;
                        break;

                    case "CycleTimeSpecifiedValue":
                        CycleTime = System.Convert.ToInt32(setting.Value);

                        break;

                    case "CycleTimeType":
                        CycleSetting = System.Convert.ToInt32(setting.Value);

                        break;

                    case nameof(ShowCloseConfirmation):
                        ShowCloseConfirmation = System.Convert.ToBoolean(setting.Value);
                        break;

                    case "Settings":
                        // The value All resets the loaded fields to their defaults and stops
                        // reading, so Setting elements after it are not applied. DebugStartGuid is
                        // not reset.
                        if (setting.Value == "All")
                        {
                            LanguageId = System.Globalization.CultureInfo.CurrentCulture.Name;
                            StartView = StartupView.CompactView;
                            Mnemonic = MnemonicInternationalId;
                            CycleSetting = 1;
                            CycleTime = 150;
                            ShowCloseConfirmation = true;
                            return;
                        }
                        break;
                }
            }
        }
    }
}

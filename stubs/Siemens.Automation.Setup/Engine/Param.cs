// Stand-in for the setup engine's parameters (Sia.Engine.Param): the setup description (Sia.ini), the command line and the record/play file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Core.Msi.Interop;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Engine.Param
{
    /// <summary>An INI file: sections of "key=value" lines, kept in file order, names case-insensitive.</summary>
    public class SiaIni
    {
        /// <summary>One entry (section and key) of the setup description.</summary>
        public class Entry
        {
            public Entry(string sectionName, string keyName)
            {
                SectionName = sectionName;
                KeyName = keyName;
            }

            public string SectionName { get; private set; }
            public string KeyName { get; private set; }
        }

        /// <summary>The sections and keys the setup reads.</summary>
        public static class Definition
        {
            public static class General
            {
                public static readonly Entry Empty = new Entry("General", null);
                public static readonly Entry Copyright = new Entry("General", "Copyright");
                public static readonly Entry BundleTitleShort = new Entry("General", "BundleTitleShort");
                public static readonly Entry BundleTitleShortFormatted = new Entry("General", "BundleTitleShortFormatted");
                public static readonly Entry DisableCheckForUpdates = new Entry("General", "DisableCheckForUpdates");
                public static readonly Entry DiskSpaceReservedMB = new Entry("General", "DiskSpaceReservedMB");
                public static readonly Entry MinimalTypicalEnabled = new Entry("General", "MinimalTypicalEnabled");
            }

            public static class Paths
            {
                public static readonly Entry Empty = new Entry("Paths", null);
                public static readonly Entry InstDirVisible = new Entry("Paths", "InstDirVisible");
            }

            public static class DialogOverview
            {
                public static readonly Entry ShowProductLanguages = new Entry("DialogOverview", "ShowProductLanguages");
            }

            public static class DialogProductSelection
            {
                public static readonly Entry MinimalTypicalEnabled = new Entry("DialogProductSelection", "MinimalTypicalEnabled");
            }

            public static class DialogSetupLanguage
            {
                public static readonly Entry Empty = new Entry("DialogSetupLanguage", null);
                public static readonly Entry DefaultLanguage = new Entry("DialogSetupLanguage", "DefaultLanguage");
                public static readonly Entry OrderSetupLanguage = new Entry("DialogSetupLanguage", "OrderSetupLanguage");
            }

            public static class ErrorInfo { public static readonly Entry Empty = new Entry("ErrorInfo", null); }
            public static class InstInfo { public static readonly Entry Empty = new Entry("InstInfo", null); }
            public static class Readme { public static readonly Entry Empty = new Entry("Readme", null); }
            public static class AutoInstInfo { public static readonly Entry Empty = new Entry("AutoInstInfo", null); }
            public static class SkipDialog { public static readonly Entry Empty = new Entry("SkipDialog", null); }
        }

        private readonly List<KeyValuePair<string, List<string>>> m_Sections = new List<KeyValuePair<string, List<string>>>();

        public SiaIni()
        {
        }

        public SiaIni(string path)
        {
            FilePath = path;
            Parse(File.ReadAllLines(path));
        }

        public string FilePath { get; private set; }

        public IEnumerable<string> SectionNames
        {
            get { return m_Sections.Select(s => s.Key); }
        }

        private void Parse(IEnumerable<string> lines)
        {
            List<string> current = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = GetOrAddSection(line.Substring(1, line.Length - 2).Trim());
                }
                else if (current != null)
                {
                    current.Add(line);
                }
            }
        }

        private List<string> GetSection(string section)
        {
            foreach (KeyValuePair<string, List<string>> s in m_Sections)
                if (string.Equals(s.Key, section, StringComparison.OrdinalIgnoreCase))
                    return s.Value;
            return null;
        }

        private List<string> GetOrAddSection(string section)
        {
            List<string> lines = GetSection(section);
            if (lines == null)
            {
                lines = new List<string>();
                m_Sections.Add(new KeyValuePair<string, List<string>>(section, lines));
            }
            return lines;
        }

        public bool ContainsSection(string section)
        {
            return GetSection(section) != null;
        }

        /// <summary>The lines ("key=value") of a section; empty when the section is missing.</summary>
        public List<string> ReadSection(string section)
        {
            List<string> lines = GetSection(section);
            return lines == null ? new List<string>() : new List<string>(lines);
        }

        /// <summary>The keys and values of a section, in file order.</summary>
        public List<KeyValuePair<string, string>> ReadPairs(string section)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            foreach (string line in ReadSection(section))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    pairs.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
            return pairs;
        }

        public string ReadValue(string section, string key)
        {
            foreach (KeyValuePair<string, string> pair in ReadPairs(section))
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                    return pair.Value;
            return null;
        }

        public T ReadSectionValue<T>(string section, string key, T defaultValue)
        {
            return Convert2.To(ReadValue(section, key), defaultValue);
        }

        public T ReadSectionValue<T>(Entry entry, T defaultValue)
        {
            return ReadSectionValue(entry.SectionName, entry.KeyName, defaultValue);
        }

        public void WriteValue(string section, string key, string value)
        {
            List<string> lines = GetOrAddSection(section);
            lines.RemoveAll(l => l.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            lines.Add(key + "=" + value);
        }

        public void Save(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, List<string>> s in m_Sections)
            {
                sb.Append('[').Append(s.Key).Append(']').AppendLine();
                foreach (string line in s.Value) sb.AppendLine(line);
                sb.AppendLine();
            }
            File.WriteAllText(path, sb.ToString());
        }
    }

    /// <summary>The parsed command line of the setup.</summary>
    public class SetupCommandLine
    {
        public SetupCommandLine()
        {
            Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            UiLevel = INSTALLUILEVEL.INSTALLUILEVEL_FULL;
        }

        /// <summary>
        /// Arguments: the setup description file (required), then any of
        /// /qn (no UI), /qb (basic UI), /record (the last page saves the record file), /play file, /x (remove, as from "Programs and Features"),
        /// and PROPERTY=value pairs (REBOOT=Auto|Prompt|Force|Supress, ONERROR=User|Suppress|Auto, INSTALLDIR=...).
        /// The first element is the program itself and is skipped.
        /// </summary>
        private static readonly string[] s_Switches = { "qn", "quiet", "qb", "record", "play", "x" };

        public static SetupCommandLine Parse(string[] args)
        {
            SetupCommandLine cl = new SetupCommandLine();
            for (int i = 1; args != null && i < args.Length; i++)
            {
                string arg = args[i];
                string sw = arg.Length > 1 && (arg[0] == '/' || arg[0] == '-') ? arg.Substring(1).ToLowerInvariant() : null;
                if (sw != null && Array.IndexOf(s_Switches, sw) < 0 && (arg[0] == '/' || arg.IndexOf('=') > 0))
                    sw = null;          // a rooted path or a property, not a switch
                if (sw == "qn" || sw == "quiet")
                {
                    cl.UiLevel = INSTALLUILEVEL.INSTALLUILEVEL_NONE;
                    cl.UnattendedMode = true;
                }
                else if (sw == "qb")
                {
                    cl.UiLevel = INSTALLUILEVEL.INSTALLUILEVEL_BASIC;
                    cl.UnattendedMode = true;
                }
                else if (sw == "record")
                {
                    cl.RecordMode = true;
                }
                else if (sw == "play")
                {
                    cl.PlayMode = true;
                    if (i + 1 < args.Length)
                        cl.RecordFile = args[++i];
                }
                else if (sw == "x")
                {
                    cl.ARPMode = true;
                }
                else if (sw != null)
                {
                    cl.UnknownSwitches.Add(arg);
                }
                else if (arg.IndexOf('=') > 0)
                {
                    int eq = arg.IndexOf('=');
                    cl.Properties[arg.Substring(0, eq).Trim().ToUpperInvariant()] = arg.Substring(eq + 1).Trim('"');
                }
                else if (cl.SetupDescription == null)
                {
                    cl.SetupDescription = arg;
                }
                else
                {
                    cl.UnknownSwitches.Add(arg);
                }
            }
            return cl;
        }

        public INSTALLUILEVEL UiLevel { get; set; }
        public bool UnattendedMode { get; set; }
        public bool RecordMode { get; set; }
        public bool PlayMode { get; set; }
        public bool ARPMode { get; set; }
        public string RecordFile { get; set; }
        public string SetupDescription { get; set; }
        public Dictionary<string, string> Properties { get; private set; }
        public List<string> UnknownSwitches { get; } = new List<string>();
    }

    /// <summary>What the setup description configures.</summary>
    public class SetupParameterization
    {
        public SetupParameterization(SiaIni siaIni)
        {
            SiaIniInstance = siaIni;
            SetupLanguageOrder = siaIni.ReadSectionValue(SiaIni.Definition.DialogSetupLanguage.OrderSetupLanguage, string.Empty);
            m_LicenseTransferEnabled = siaIni.ReadSectionValue("General", "LicenseTransfer", false);
        }

        public SiaIni SiaIniInstance { get; private set; }
        public string SetupLanguageOrder { get; private set; }
        private readonly bool m_LicenseTransferEnabled;

        public bool LiceseTransferEnabled()
        {
            return m_LicenseTransferEnabled;
        }
    }

    /// <summary>
    /// The record file of /record and /play: the chosen languages, features, folder and options,
    /// in the same INI form as the setup description.
    /// </summary>
    public class RecordPlayFile
    {
        public string Path { get; set; }
        public string OnErrorValue { get; set; }
        public string OnRebootValue { get; set; }

        private SiaIni m_Configuration = new SiaIni();

        /// <summary>Takes the current choices of the setup into the record.</summary>
        public void refreshConfiguration()
        {
            SiaIni ini = new SiaIni();
            ini.WriteValue("Configuration", "SetupLanguage", Installer.SetupLanguageId.ToString());
            ini.WriteValue("Configuration", "InstallDir", Installer.InstallDir ?? string.Empty);
            ini.WriteValue("Configuration", "OnError", OnErrorValue ?? string.Empty);
            ini.WriteValue("Configuration", "Reboot", OnRebootValue ?? string.Empty);
            if (Installer.ProductLanguages != null)
                ini.WriteValue("Configuration", "ProductLanguages", string.Join(";",
                    Installer.ProductLanguages.Where(l => l.IntendsToBeInstalled()).Select(l => l.Id.ToString())));
            if (Installer.ProductEnvironment != null)
                foreach (Prod.Product p in Installer.ProductEnvironment.Products)
                    foreach (Prod.ProductFeature f in p.Features)
                        if (f.IntendsToBeInstalled())
                            ini.WriteValue("Features", p.Name + "." + f.Name, "1");
            if (Installer.BundleProperties != null)
                foreach (Property prop in Installer.BundleProperties)
                    ini.WriteValue("BundleProperties", prop.Name, prop.Value);
            m_Configuration = ini;
        }

        public bool WriteFile(string path, bool overwrite)
        {
            try
            {
                if (!overwrite && File.Exists(path)) return false;
                m_Configuration.Save(path);
                Path = path;
                MessageSender.RaiseLogMessage("RecordPlayFile", LogMessageSeverity.Info, "Record file written: " + path, string.Empty, "WriteFile()");
                return true;
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage("RecordPlayFile", LogMessageSeverity.Error, "Record file not written: " + path, ex.Message, "WriteFile()");
                return false;
            }
        }

        /// <summary>Reads a record file and applies it to the setup (play mode).</summary>
        internal InstallerResult Apply(string path)
        {
            InstallerResult result = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                result.SetInstallerResult(InstallerError.RecordFileNotFound, "Record file not found: " + path);
                return result;
            }
            Path = path;
            SiaIni ini = new SiaIni(path);
            m_Configuration = ini;
            Installer.SetupLanguageId = ini.ReadSectionValue("Configuration", "SetupLanguage", Installer.SetupLanguageId);
            string dir = ini.ReadValue("Configuration", "InstallDir");
            if (!string.IsNullOrEmpty(dir)) Installer.InstallDir = dir;
            OnErrorValue = ini.ReadValue("Configuration", "OnError");
            OnRebootValue = ini.ReadValue("Configuration", "Reboot");
            if (!string.IsNullOrEmpty(OnErrorValue) && !Installer.GlobalProperties.Contains(WellKnownProperty.Onerror.FriendlyName))
                Installer.GlobalProperties.SetPropertyValue(WellKnownProperty.Onerror.FriendlyName, OnErrorValue);
            if (!string.IsNullOrEmpty(OnRebootValue) && !Installer.CommandLine.Properties.ContainsKey("REBOOT"))
                Installer.RebootBehavior = Installer.ParseRebootBehavior(OnRebootValue);

            List<string> languages = (ini.ReadValue("Configuration", "ProductLanguages") ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (Prod.ProductLanguage l in Installer.ProductLanguages)
                if (!l.IsLocked)
                    l.SetRequest(languages.Contains(l.Id.ToString()) ? Prod.SelectionAction.Install : Prod.SelectionAction.DoNothing);

            HashSet<string> features = new HashSet<string>(ini.ReadPairs("Features").Select(p => p.Key), StringComparer.OrdinalIgnoreCase);
            foreach (Prod.Product p in Installer.ProductEnvironment.Products)
                foreach (Prod.ProductFeature f in p.Features)
                    f.SetRequest(features.Contains(p.Name + "." + f.Name) ? Prod.SelectionAction.Install : Prod.SelectionAction.DoNothing);
            foreach (KeyValuePair<string, string> prop in ini.ReadPairs("BundleProperties"))
                Installer.BundleProperties.SetPropertyValue(prop.Key, prop.Value);
            MessageSender.RaiseLogMessage("RecordPlayFile", LogMessageSeverity.Info, "Record file applied: " + path, string.Empty, "Apply()");
            return result;
        }
    }
}

// Stand-in for the setup engine's entry point (Sia.Engine.Installer): reads the bundle from the setup description named on the
// command line, answers the GUI's questions about it, and records the chosen setup in its log instead of changing the machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prereq;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Engine
{
    public static class Installer
    {
        public enum ExitCode
        {
            Success = 0,
            SafeUpdate = 1,
            XGFUpgrade = 2,
            Internal_Fatal_Error = 1603
        }

        /// <summary>Attribute bits of product start conditions.</summary>
        public static class StartCondAttribs
        {
            public const int AllwaysContinue = (int)CondEvalAttr.AllwaysContinue;
        }

        private static readonly MessageSender s_Log = new MessageSender("Installer");
        private static InstallerResult s_Result = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);

        public static event EventHandler<OperationCompletedEventArgs<AnalyserCompletedResult>> EnvironmentAnalyseCompleted;
        public static event EventHandler<OperationProgressEventArgs> EnvironmentAnalyseProgress;

        public static bool IsInitialized { get; private set; }
        public static SetupCommandLine CommandLine { get; private set; }
        public static SetupParameterization Parameterization { get; private set; }
        public static SetupEnvironment SiaEnvironment { get; private set; }
        public static ProductEnvironment ProductEnvironment { get; private set; }
        public static SecurityEnvironment SecurityEnvironment { get; private set; }
        public static InterruptedInstallation InterruptedInstallation { get; private set; }
        public static OperatingSystemEnvironment OperatingSystem { get; private set; }
        public static ProductLanguageList ProductLanguages { get; private set; }
        public static PropertyList GlobalProperties { get; private set; }
        public static PropertyList BundleProperties { get; private set; }
        public static RecordPlayFile RecordPlayFile { get; private set; }
        public static TermsCheck TermsCheck { get; private set; }
        public static InstallerResult Result { get { return s_Result; } }
        public static RebootBehavior RebootBehavior { get; internal set; }
        public static int SetupLanguageId { get; set; }
        public static string InstallDir { get; set; }
        public static bool InstallDirCanBeChanged { get; private set; }
        public static bool ModifyModeAllowed { get; private set; }
        public static bool RepairModeAllowed { get; private set; }
        public static bool IsAddOnCertificateWarning { get; set; }

        public static string SetupCaption
        {
            get { return SiaEnvironment != null ? SiaEnvironment.BundleTitle : "Setup"; }
        }

        public static string SummaryLogPath
        {
            get { return Path.Combine(LogFile.LogDirectory, "SetupSummary.log"); }
        }

        /// <summary>True while the updater process named in the setup description ([General] UpdaterProcess) runs.</summary>
        public static bool ASUIsRunning
        {
            get
            {
                string name = Parameterization == null ? null : Parameterization.SiaIniInstance.ReadValue("General", "UpdaterProcess");
                return !string.IsNullOrEmpty(name) && System.Diagnostics.Process.GetProcessesByName(name).Length > 0;
            }
        }

        public static DriveInfo[] InstallDrives
        {
            get
            {
                return DriveInfo.GetDrives().Where(d =>
                {
                    try { return d.IsReady && d.DriveType == DriveType.Fixed; }
                    catch (IOException) { return false; }
                }).ToArray();
            }
        }

        internal static bool IsPropertyAll(WellKnownProperty property)
        {
            return CommandLine != null && string.Equals(Value(CommandLine.Properties, property.FriendlyName), "ALL", StringComparison.OrdinalIgnoreCase);
        }

        internal static string Value(Dictionary<string, string> properties, string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        internal static RebootBehavior ParseRebootBehavior(string value)
        {
            if (string.IsNullOrEmpty(value)) return RebootBehavior.Undefined;
            if (string.Equals(value, "Suppress", StringComparison.OrdinalIgnoreCase)) return RebootBehavior.Supress;
            RebootBehavior behavior;
            return Enum.TryParse(value, true, out behavior) ? behavior : RebootBehavior.Undefined;
        }

        /// <summary>Parses the command line and reads the setup description it names.</summary>
        public static InstallerResult InitInstaller(string[] args)
        {
            s_Result = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);
            InstallerResult result = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);
            s_Result.ChildResults.Add(result);
            CommandLine = SetupCommandLine.Parse(args);
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, "Command line: " + string.Join(" ", (args ?? new string[0]).Skip(1)));
            OperatingSystem = new OperatingSystemEnvironment();
            InterruptedInstallation = new InterruptedInstallation();
            RecordPlayFile = new RecordPlayFile();
            GlobalProperties = new PropertyList();
            BundleProperties = new PropertyList();
            RebootBehavior = ParseRebootBehavior(Value(CommandLine.Properties, "REBOOT"));

            string description = CommandLine.SetupDescription;
            Parameterization = new SetupParameterization(new SiaIni());
            SiaEnvironment = new SetupEnvironment(Parameterization.SiaIniInstance, Environment.CurrentDirectory);
            if (CommandLine.UnknownSwitches.Count > 0)
            {
                result.SetInstallerResult(InstallerError.InvalidCommandLine, "Unknown arguments: " + string.Join(" ", CommandLine.UnknownSwitches));
                return result;
            }
            if (string.IsNullOrEmpty(description) || !File.Exists(description))
            {
                result.SetInstallerResult(InstallerError.InvalidBundlePath, "Setup description not found: " + description);
                return result;
            }

            SiaIni ini = new SiaIni(Path.GetFullPath(description));
            Parameterization = new SetupParameterization(ini);
            SiaEnvironment = new SetupEnvironment(ini, Path.GetDirectoryName(ini.FilePath));
            SecurityEnvironment = new SecurityEnvironment(ini);
            if (!string.IsNullOrEmpty(ini.ReadValue("TermsCheck", "InformationMessage")))
                TermsCheck = new TermsCheck(ini.ReadValue("TermsCheck", "InformationMessage"));

            GlobalProperties.SetPropertyValue(WellKnownProperty.OsLanguageUi.FriendlyName, OperatingSystem.LcidUserUi.ToString(CultureInfo.InvariantCulture));
            GlobalProperties.SetPropertyValue(WellKnownProperty.WindowsFolder.FriendlyName, Environment.GetEnvironmentVariable("windir") ?? Environment.GetFolderPath(Environment.SpecialFolder.Windows));
            GlobalProperties.SetPropertyValue(WellKnownProperty.PersonalFolder.FriendlyName, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            foreach (KeyValuePair<string, string> p in CommandLine.Properties)
                GlobalProperties.SetPropertyValue(p.Key, p.Value);
            foreach (KeyValuePair<string, string> p in ini.ReadPairs("BundleProperties"))
                BundleProperties.SetPropertyValue(p.Key, p.Value);

            SetupLanguageId = ini.ReadSectionValue(SiaIni.Definition.DialogSetupLanguage.DefaultLanguage, 1033);
            ModifyModeAllowed = ini.ReadSectionValue("General", "ModifyAllowed", true);
            RepairModeAllowed = ini.ReadSectionValue("General", "RepairAllowed", true);
            ReadBundle(ini);
            InstallDir = Value(CommandLine.Properties, "INSTALLDIR") ?? ini.ReadSectionValue("Paths", "InstallDir", string.Empty);
            InstallDirCanBeChanged = ini.ReadSectionValue("Paths", "InstallDirCanBeChanged", true) && !ProductEnvironment.IsMaintenanceMode;

            if (CommandLine.PlayMode)
                result.ChildResults.Add(RecordPlayFile.Apply(CommandLine.RecordFile));
            IsInitialized = true;
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, string.Format("Setup description {0}: {1} products, {2} languages, maintenance {3}",
                ini.FilePath, ProductEnvironment.Products.Count, ProductLanguages.Count, ProductEnvironment.IsMaintenanceMode));
            return result;
        }

        private static CVersion Version(string text)
        {
            return CVersion.IsValidVersionString(text) ? new CVersion(text) : null;
        }

        /// <summary>
        /// [ProductLanguages] id=Title[;Installed][;Mandatory]; [Product:NAME] Title, Version, InstalledVersion, ProductCode, Mandatory,
        /// Description, ArpInfo; [Feature:PRODUCT:NAME] Title, Description, Parent, InstallLevel, SizeMB, Display, Installed, Folder,
        /// LockedBy, RebootRequired.
        /// </summary>
        private static void ReadBundle(SiaIni ini)
        {
            CVersion bundleVersion = Version(ini.ReadValue("General", "BundleVersion")) ?? new CVersion("1.0");
            ProductLanguages = new ProductLanguageList();
            foreach (KeyValuePair<string, string> pair in ini.ReadPairs("ProductLanguages"))
            {
                int id;
                if (!int.TryParse(pair.Key, out id)) continue;
                string[] parts = pair.Value.Split(';').Select(p => p.Trim()).ToArray();
                bool installed = parts.Contains("Installed", StringComparer.OrdinalIgnoreCase);
                ProductLanguage language = new ProductLanguage(id, parts[0], bundleVersion, installed ? bundleVersion : null);
                language.MustBeInstalled = parts.Contains("Mandatory", StringComparer.OrdinalIgnoreCase);
                language.IsLocked = language.MustBeInstalled;
                if (language.MustBeInstalled) language.SetRequest(SelectionAction.Install);
                ProductLanguages.Add(language);
            }

            ProductEnvironment = new ProductEnvironment();
            ProductEnvironment.ProductVersionNumber = ini.ReadSectionValue("General", "ProductVersionNumber", 0.0);
            foreach (string section in ini.SectionNames.Where(s => s.StartsWith("Product:", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                string name = section.Substring("Product:".Length);
                Product product = new Product(name, ini.ReadValue(section, "Title"), Version(ini.ReadValue(section, "Version")) ?? bundleVersion,
                    Version(ini.ReadValue(section, "InstalledVersion")));
                product.ProductCode = ini.ReadValue(section, "ProductCode") ?? name;
                product.IsMandatory = ini.ReadSectionValue(section, "Mandatory", false);
                product.Description = ini.ReadValue(section, "Description");
                foreach (string fs in ini.SectionNames.Where(s => s.StartsWith("Feature:" + name + ":", StringComparison.OrdinalIgnoreCase)).ToList())
                    ReadFeature(ini, fs, product);
                foreach (ProductFeature f in product.Features)
                {
                    string parent = ini.ReadValue("Feature:" + name + ":" + f.Name, "Parent");
                    if (!string.IsNullOrEmpty(parent))
                        f.ParentFeature = product.Features.FirstOrDefault(p => string.Equals(p.Name, parent, StringComparison.OrdinalIgnoreCase));
                }
                PropertyList properties = new PropertyList();
                properties.SetPropertyValue("ProductName", product.Title);
                properties.SetPropertyValue("DisplayVersion", (product.VersionInstalled ?? product.VersionAvailable).ToString());
                properties.SetPropertyValue("ProductArpInfo", ini.ReadValue(section, "ArpInfo") ?? string.Empty);
                ProductInfo info = new ProductInfo(product, properties);
                info.RefreshInstallState();
                ProductEnvironment.AddProduct(product, info);
                foreach (ProductFeature f in product.Features.Where(f => f.IsLocked))
                    ProductEnvironment.Lock(f.Name, ini.ReadValue("Feature:" + name + ":" + f.Name, "LockedBy"));
            }
            if (ProductEnvironment.IsMaintenanceMode)
                ProductEnvironment.InstallationMode = ProductEnvironment.InstallMode.Modify;
            else
                ProductEnvironment.ApplyInstallLevel(ini.ReadSectionValue("General", "InstallLevel", 200));
        }

        private static void ReadFeature(SiaIni ini, string section, Product product)
        {
            string name = section.Substring(section.LastIndexOf(':') + 1);
            ProductFeature feature = new ProductFeature(product, name, ini.ReadValue(section, "Title"));
            feature.Description = ini.ReadValue(section, "Description");
            feature.InstallLevel = ini.ReadSectionValue(section, "InstallLevel", 200);
            feature.Display = ini.ReadSectionValue(section, "Display", 1);
            feature.IsFolderFeature = ini.ReadSectionValue(section, "Folder", false);
            feature.RebootRequired = ini.ReadSectionValue(section, "RebootRequired", false);
            feature.IsLocked = !string.IsNullOrEmpty(ini.ReadValue(section, "LockedBy"));
            bool installed = ini.ReadSectionValue(section, "Installed", product.IsInstalled);
            CVersion installedVersion = installed ? product.VersionInstalled ?? product.VersionAvailable : null;
            if (!feature.IsFolderFeature)
            {
                SetupUnit unit = new SetupUnit(product.Name + "." + name, feature.Title, product.VersionAvailable, installedVersion);
                unit.SizeBytes = (long)(ini.ReadSectionValue(section, "SizeMB", 0.0) * 1024 * 1024);
                feature.AddPart(unit, true);
            }
            feature.SetVersions(product.VersionAvailable, installedVersion);
            product.AddFeature(feature);
            if (feature.IsLocked)
                feature.SetRequest(SelectionAction.Install);
        }

        private static void Replace(InstallerResult result)
        {
            s_Result.ChildResults.RemoveAll(r => r.Action == result.Action);
            s_Result.ChildResults.Add(result);
        }

        /// <summary>Checks the bundle and the [Prerequisites] of the setup description (Error.x=, Warning.x=, Info.x= messages).</summary>
        public static InstallerResult StartPrerequisitesAnalyse()
        {
            InstallerResult result = new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.Success);
            if (!IsInitialized || ProductEnvironment.Products.Count == 0)
                result.ChildResults.Add(new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.INSTSRC_NOT_FOUND, "The setup description lists no products"));
            else if (ProductLanguages.Count == 0)
                result.ChildResults.Add(new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.INSTSRC_NO_PROD_LANGUAGE, "The setup description lists no product languages"));
            else
            {
                foreach (KeyValuePair<string, string> check in Parameterization.SiaIniInstance.ReadPairs("Prerequisites"))
                {
                    if (check.Key.StartsWith("Error", StringComparison.OrdinalIgnoreCase))
                        result.ChildResults.Add(new InstallerResult(InstallerAction.PrerequisiteCheck, InstallerError.ProdInstConditionNotFulfilled, check.Value));
                    else if (check.Key.StartsWith("Warning", StringComparison.OrdinalIgnoreCase))
                        result.ChildResults.Add(new InstallerResult(InstallerAction.PrerequisiteCheck, InstallerError.ProdInstConditionNotFulfilled, false, true, check.Value));
                    else if (check.Key.StartsWith("Info", StringComparison.OrdinalIgnoreCase))
                        result.ChildResults.Add(InstallerResult.Info(InstallerAction.PrerequisiteCheck, InstallerError.ProdInstConditionNotFulfilled, check.Value));
                }
            }
            Replace(result);
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, "Prerequisites analysed: " + (result.Failed ? "failed" : result.IsWarning ? "warning" : "ok"));
            return result;
        }

        /// <summary>Analyses the machine's products; progress and completion arrive through the caller's message loop.</summary>
        public static InstallerResult StartEnvironmentAnalyseAsync()
        {
            InstallerResult result = new InstallerResult(InstallerAction.EnvironmentAnalyse, InstallerError.Success);
            SynchronizationContext context = SynchronizationContext.Current;
            SendOrPostCallback run = _ =>
            {
                foreach (ProductInfo info in ProductEnvironment.ProductInfos)
                    info.RefreshInstallState();
                if (EnvironmentAnalyseProgress != null) EnvironmentAnalyseProgress(null, new OperationProgressEventArgs(100, "Products analysed"));
                Replace(result);
                if (EnvironmentAnalyseCompleted != null)
                    EnvironmentAnalyseCompleted(null, new OperationCompletedEventArgs<AnalyserCompletedResult>(new AnalyserCompletedResult(result), null, false));
            };
            if (context != null) context.Post(run, null);
            else run(null);
            return result;
        }

        public static CustomWorker.CompatibilityResult CheckProductCompatibility()
        {
            return CustomWorker.CheckCompatibility(Parameterization.SiaIniInstance);
        }

        /// <summary>Space the chosen setup units need (removed ones give space back), on the drive of the install folder.</summary>
        public static CostingSize GetDiskCost()
        {
            CostingSize cost = new CostingSize();
            string drive = CostingSize.GetRootDrive(InstallDir);
            if (ProductEnvironment != null && drive.Length > 0)
                foreach (SetupUnit unit in ProductEnvironment.SetupUnits.OfType<SetupUnit>())
                {
                    if (unit.Action == SelectionAction.Install) cost.RequiredSizes.Add(drive, unit.SizeBytes, unit.SizeBytes / 10);
                    else if (unit.Action == SelectionAction.Repair) cost.RequiredSizes.Add(drive, 0, unit.SizeBytes / 10);
                    else if (unit.Action == SelectionAction.Uninstall) cost.RequiredSizes.Add(drive, -unit.SizeBytes, 0);
                }
            return cost;
        }

        /// <summary>False when a drive of this machine lacks the space the setup needs (plus the reserve of the setup description).</summary>
        public static bool IsDiskCostSufficient(bool withReserve)
        {
            if (!IsInitialized) return true;
            CostingSize cost = GetDiskCost();
            long reserve = withReserve ? Parameterization.SiaIniInstance.ReadSectionValue(SiaIni.Definition.General.DiskSpaceReservedMB, 0) * 1024L * 1024 : 0;
            foreach (DriveInfo d in InstallDrives)
            {
                string name = d.Name.TrimEnd('\\');
                if (!cost.RequiredSizes.Contains(name) || cost.RequiredSizes[name].Size <= 0) continue;
                DriveCost c = cost.RequiredSizes[name];
                if (c.Size + c.TempSize + reserve > d.AvailableFreeSpace) return false;
            }
            return true;
        }

        public static bool IsInstallDirValid(string path)
        {
            return IsInstallDirValid(path, false, false);
        }

        /// <summary>
        /// A folder below a drive ("C:\x" or "/x"), no longer than the setup description allows, with valid names;
        /// for a file path (isFile) its folder is checked; with mustExist the folder must exist.
        /// </summary>
        public static bool IsInstallDirValid(string path, bool isFile, bool mustExist)
        {
            if (string.IsNullOrEmpty(path) || path.Trim().Length == 0) return false;
            path = path.Trim();
            if (isFile)
            {
                int cut = Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/'));
                if (cut <= 0) return false;
                path = path.Substring(0, cut);
            }
            if (SiaEnvironment != null && !isFile && path.Length > SiaEnvironment.InstDirMax) return false;
            string rest;
            if (path.Length >= 3 && char.IsLetter(path[0]) && path[1] == ':' && path[2] == '\\') rest = path.Substring(3);
            else if (path.StartsWith("/")) rest = path.Substring(1);
            else return false;
            string[] names = rest.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0 && !isFile) return false;
            if (names.Any(n => !Core.Tools.PathTools.IsValidFileName(n))) return false;
            return !mustExist || Directory.Exists(path);
        }

        /// <summary>True for the bare root of a drive ("C:\", "/"), where the setup refuses to install.</summary>
        public static bool IsOsDrive(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            string p = path.Trim();
            return p == "/" || (p.Length >= 2 && p.Length <= 3 && char.IsLetter(p[0]) && p[1] == ':' && (p.Length == 2 || p[2] == '\\'));
        }

        /// <summary>The folder of a file path (also \\server\share\...) exists.</summary>
        public static bool IsSaveDirValidUNC(string path)
        {
            try
            {
                string dir = Path.GetDirectoryName(path);
                return !string.IsNullOrEmpty(dir) && Directory.Exists(dir);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static void PrintOutStatusLog()
        {
            foreach (Product p in ProductEnvironment.Products)
                s_Log.RaiseLogMessage(LogMessageSeverity.Info, string.Format("Status {0}: {1}, action {2}", p.Name, p.InstallState, p.Action));
        }

        /// <summary>The stand-in never restarts the machine; it records the request.</summary>
        public static void SystemReboot(bool force)
        {
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, "System reboot requested" + (force ? " (forced)" : string.Empty));
        }

        public static void WriteExitCodeIntoSummaryLog(string text, int exitCode)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SummaryLogPath));
            File.AppendAllText(SummaryLogPath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, text, exitCode, Environment.NewLine));
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, text + ": " + exitCode);
        }

        public static void Cleanup(bool clearCache)
        {
            s_Log.RaiseLogMessage(LogMessageSeverity.Info, "Setup finished" + (clearCache ? ", cache cleared" : string.Empty));
        }
    }

    /// <summary>A terms message the user must see before going on ([TermsCheck] InformationMessage of the setup description).</summary>
    public class TermsCheck
    {
        public TermsCheck(string informationMessage)
        {
            InformationMessage = informationMessage;
        }

        public string InformationMessage { get; private set; }

        public string ResolveMessage(PropertyList properties)
        {
            return properties == null ? InformationMessage : properties.ResolvePlaceholders(InformationMessage);
        }
    }
}

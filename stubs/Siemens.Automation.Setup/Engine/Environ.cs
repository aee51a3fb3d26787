// Stand-in for the setup engine's environment (Sia.Engine.Environ): the bundle's products and their requests, disk cost, setup folders.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Engine.Environ
{
    public enum InvalidAddOnFormSignature { Ignore, Check }

    [Flags]
    public enum CondEvalAttr { None = 0, AllwaysContinue = 1, NoLogging = 2 }

    /// <summary>A start condition of a product that failed.</summary>
    public class ProductInitResult
    {
        public ProductInitResult(string message, int attributes)
        {
            m_Message = message;
            Attributes = attributes;
        }

        private readonly string m_Message;
        public int Attributes { get; private set; }
        public string GetResultMessage() { return m_Message; }
    }

    /// <summary>The result of the environment analysis.</summary>
    public class AnalyserCompletedResult
    {
        public AnalyserCompletedResult(InstallerResult result)
        {
            Result = result;
        }

        public InstallerResult Result { get; private set; }
    }

    public class InterruptedInstallation
    {
        /// <summary>The stand-in keeps no state between runs, so no earlier run can have been interrupted.</summary>
        public bool InterruptedInstallationDetected { get { return false; } }
        public bool IsSilent { get { return false; } }
        public bool IsUnattended { get { return false; } }
    }

    public class OperatingSystemEnvironment
    {
        public int LcidUserUi
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture.LCID; }
        }
    }

    /// <summary>Security settings the products need (from the [SecuritySettings] section of the setup description).</summary>
    public class SecurityEnvironment
    {
        private readonly List<KeyValuePair<string, string>> m_Settings;

        public SecurityEnvironment(SiaIni siaIni)
        {
            m_Settings = siaIni.ReadPairs("SecuritySettings");
        }

        public bool NeedSecurityChanges()
        {
            return m_Settings.Count > 0;
        }

        /// <summary>Writes the list of security changes as an RTF file and returns its path.</summary>
        public string CreateSeconRtfFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "SiaSecuritySettings.rtf");
            System.Text.StringBuilder rtf = new System.Text.StringBuilder(@"{\rtf1\ansi ");
            foreach (KeyValuePair<string, string> s in m_Settings)
                rtf.Append(@"\b ").Append(Escape(s.Key)).Append(@"\b0 : ").Append(Escape(s.Value)).Append(@"\par ");
            rtf.Append('}');
            File.WriteAllText(path, rtf.ToString());
            return path;
        }

        private static string Escape(string s)
        {
            return s.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
        }
    }

    /// <summary>Folders and settings of this setup run.</summary>
    public class SetupEnvironment
    {
        internal SetupEnvironment(SiaIni siaIni, string bundleDir)
        {
            BundleDir = bundleDir;
            ExecutableDir = Path.GetDirectoryName(typeof(SetupEnvironment).Assembly.Location);
            ResourcesDir = Path.Combine(bundleDir, siaIni.ReadSectionValue("Paths", "ResourcesDir", "Resources"));
            ResourcesDirOptional = new List<string>();
            SiaTbRCachePath = Path.Combine(Path.GetTempPath(), "SiaTbRCache");
            BundleTitle = siaIni.ReadSectionValue("General", "BundleTitle", "Setup");
            InstDirMax = siaIni.ReadSectionValue("Paths", "InstDirMax", 150);
            InvalidAddOnFormSignatureError = siaIni.ReadSectionValue("General", "InvalidAddOnFormSignature", InvalidAddOnFormSignature.Check);
        }

        public string BundleDir { get; private set; }
        public string ExecutableDir { get; private set; }
        public string ResourcesDir { get; private set; }
        public List<string> ResourcesDirOptional { get; private set; }
        public string SiaTbRCachePath { get; private set; }
        public bool SiaTbRCacheIsValid { get { return false; } }
        public string BundleTitle { get; private set; }
        public int InstDirMax { get; private set; }
        public int SetupLanguageId { get { return Installer.SetupLanguageId; } set { Installer.SetupLanguageId = value; } }
        public InvalidAddOnFormSignature InvalidAddOnFormSignatureError { get; private set; }
    }

    /// <summary>Space needed on one drive.</summary>
    public class DriveCost
    {
        public long Size { get; internal set; }
        public long TempSize { get; internal set; }
    }

    /// <summary>Space the chosen features need, per drive name (e.g. "C:" or "/").</summary>
    public class CostingSize
    {
        public CostingSize()
        {
            RequiredSizes = new DriveCostList();
        }

        public DriveCostList RequiredSizes { get; private set; }

        /// <summary>The drive of a path as the drive list names it: "C:" for "C:\x", the mount point for a rooted path.</summary>
        public static string GetRootDrive(string path)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            if (path.Length >= 2 && path[1] == ':') return path.Substring(0, 2).ToUpperInvariant();
            if (!path.StartsWith("/")) return string.Empty;
            string best = "/";
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                string name = d.Name.TrimEnd('/');
                if (name.Length > 0 && (path == name || path.StartsWith(name + "/")) && name.Length > best.Length)
                    best = name;
            }
            return best;
        }
    }

    public class DriveCostList
    {
        private readonly Dictionary<string, DriveCost> m_Costs = new Dictionary<string, DriveCost>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string drive) { return m_Costs.ContainsKey(drive); }
        public DriveCost this[string drive] { get { return m_Costs[drive]; } }
        public IEnumerable<string> Drives { get { return m_Costs.Keys; } }

        internal void Add(string drive, long size, long tempSize)
        {
            DriveCost cost;
            if (!m_Costs.TryGetValue(drive, out cost))
                m_Costs[drive] = cost = new DriveCost();
            cost.Size += size;
            cost.TempSize += tempSize;
        }
    }

    /// <summary>The products of the bundle, their features and the requests made for them.</summary>
    public class ProductEnvironment
    {
        public enum InstallMode { Install, Modify, Repair, Uninstall }

        private readonly List<Product> m_Products = new List<Product>();
        private readonly List<ProductInfo> m_ProductInfos = new List<ProductInfo>();
        private readonly Dictionary<string, string> m_LockedBy = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ProductEnvironment()
        {
            Products = new ReadOnlyCollection<Product>(m_Products);
            SetupUnits = new InstallableItemList();
            AddonVisibilityList = new List<string>();
            AddonAlwaysVisibilityList = new List<string>();
            FeatureAddonRelation = new Dictionary<string, List<string>>();
            IsInstallLevelActive = true;
        }

        public ReadOnlyCollection<Product> Products { get; private set; }
        public List<ProductInfo> ProductInfos { get { return m_ProductInfos; } }
        public List<ProductInfo> ProductsInfosInitFailed { get { return m_ProductInfos.Where(i => i.StartConditionsFailed.Count > 0 || i.InitResult.Failed || i.InitResult.IsInfo).ToList(); } }
        public InstallableItemList SetupUnits { get; private set; }
        public List<string> AddonVisibilityList { get; set; }
        public List<string> AddonAlwaysVisibilityList { get; private set; }
        public Dictionary<string, List<string>> FeatureAddonRelation { get; private set; }
        public InstallMode InstallationMode { get; set; }
        public bool IsInstallLevelActive { get; set; }
        public double ProductVersionNumber { get; internal set; }

        public bool IsMaintenanceMode
        {
            get { return m_Products.Any(p => p.IsInstalled && p.InstallState != InstallState.Older); }
        }

        public bool IsUpgradeMode
        {
            get { return m_Products.Any(p => p.InstallState == InstallState.Older); }
        }

        public IEnumerable<string> InstallOrder
        {
            get { return SetupUnits.Where(u => u.Action != SelectionAction.DoNothing).Select(u => u.Name); }
        }

        internal void AddProduct(Product product, ProductInfo info)
        {
            m_Products.Add(product);
            m_ProductInfos.Add(info);
            foreach (ProductFeature f in product.Features)
                foreach (InstallableItemRelation r in f.Parts)
                    SetupUnits.Add(r.Item);
        }

        internal void Lock(string key, string lockedBy)
        {
            m_LockedBy[key] = lockedBy;
        }

        private IEnumerable<ProductFeature> Features
        {
            get { return m_Products.SelectMany(p => p.Features); }
        }

        private IEnumerable<ProductFeature> FeaturesOfKey(string key)
        {
            return Features.Where(f => string.Equals(f.Name, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Requests an action for every feature shown under the tree key (a feature name); locked ones keep theirs.</summary>
        public void SetRequest(string key, SelectionAction action)
        {
            foreach (ProductFeature f in FeaturesOfKey(key).ToList())
            {
                if (f.IsLocked && (action == SelectionAction.Uninstall || action == SelectionAction.ARP_Uninstall || action == SelectionAction.DoNothing))
                    continue;
                f.SetRequest(action == SelectionAction.Uninstall && !f.IsInstalled ? SelectionAction.DoNothing : action);
            }
            UpdateParentRequests();
        }

        /// <summary>A parent feature is requested as long as one of its children is.</summary>
        public void UpdateParentRequests()
        {
            foreach (ProductFeature parent in Features.Where(f => Features.Any(c => c.ParentFeature == f)).Reverse().ToList())
            {
                bool anyChild = parent.Product.Features.Any(c => c.ParentFeature == parent && c.IntendsToBeInstalled());
                if (anyChild && !parent.IntendsToBeInstalled())
                    parent.SetRequestOnly(SelectionAction.Install);
                else if (!anyChild && parent.IsFolderFeature && parent.IntendsToBeInstalled())
                    parent.SetRequestOnly(parent.IsInstalled ? SelectionAction.Uninstall : SelectionAction.DoNothing);
            }
        }

        /// <summary>Chooses the features up to an install level (100 minimal, 200 typical) and no others.</summary>
        public void ApplyInstallLevel(int level)
        {
            IsInstallLevelActive = true;
            foreach (ProductFeature f in Features)
            {
                if (f.IsLocked) continue;
                if (f.InstallLevel > 0 && f.InstallLevel <= level) f.SetRequestOnly(SelectionAction.Install);
                else f.SetRequestOnly(f.IsInstalled ? SelectionAction.Uninstall : SelectionAction.DoNothing);
            }
            UpdateParentRequests();
        }

        public IEnumerable<ProductFeature> FindNotRemoveActionalbleFeature()
        {
            return Features.Where(f => f.IntendsToBeInstalled());
        }

        public IEnumerable<ProductFeature> FindFeaturesCorrespondingToTbRFeature(ProductFeature feature)
        {
            return Features.Where(f => f != feature && string.Equals(f.Name, feature.Name, StringComparison.OrdinalIgnoreCase));
        }

        public string GetNodeTitleString(string key)
        {
            ProductFeature f = FeaturesOfKey(key).FirstOrDefault();
            return f == null ? string.Empty : f.Title ?? string.Empty;
        }

        public string GetNodeDescriptionString(string key)
        {
            ProductFeature f = FeaturesOfKey(key).FirstOrDefault();
            return f == null ? string.Empty : f.Description ?? string.Empty;
        }

        public string GetNodeDescriptionFromProperty(string key, string propertyName)
        {
            ProductFeature f = FeaturesOfKey(key).FirstOrDefault();
            ProductInfo info = f == null ? null : m_ProductInfos.FirstOrDefault(i => i.Product == f.Product);
            return info == null ? string.Empty : info.Properties.GetPropertyValue(propertyName) ?? string.Empty;
        }

        /// <summary>Who keeps an item from being changed ("" when nobody does).</summary>
        public string GetNodeLockString(string key)
        {
            string lockedBy;
            return m_LockedBy.TryGetValue(key, out lockedBy) ? lockedBy : string.Empty;
        }

        public List<SetupUnit> GetChangedUnits()
        {
            return SetupUnits.OfType<SetupUnit>().Where(u => u.Action != SelectionAction.DoNothing).ToList();
        }

        /// <summary>Languages installed now that the upgrade will not install again.</summary>
        public List<int> GetChangedLCIDsWhileProductUpgrade()
        {
            List<int> lcids = new List<int>();
            if (IsUpgradeMode && Installer.ProductLanguages != null)
                foreach (ProductLanguage l in Installer.ProductLanguages)
                    if (l.IsInstalled && !l.IntendsToBeInstalled())
                        lcids.Add(l.Id);
            return lcids;
        }
    }
}

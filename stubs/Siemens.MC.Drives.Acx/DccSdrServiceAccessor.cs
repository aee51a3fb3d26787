// Stand-in for the drive-configuration host: its DCC service accessor (DLC Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccSdrServiceAccessor)
// with the device description (a control unit's node type) and the installed block library packages (folders of the
// host's data folder, Data/Startdrive/FW/OA/Dcc/V<major>.<minor>/<package>/DCC, one folder above the assemblies) and the
// reader of a package's description (SD) file, here in its plainest form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc
{
    /// <summary>The host's DCC services, each asked for by its interface.</summary>
    public partial class DccSdrServiceAccessor : Siemens.Automation.CommonServices.ServiceDlc, IDccSdrServiceAccessor, IDccDeviceDescription, IOaInstallationInfoProvider, IDccOaSdReader
    {
        /// <summary>The device description attribute that holds a control unit's node type.</summary>
        public const string s_NodeTypeAttribute = "MC_NodeIdType";

        public T GetService<T>() where T : class => this as T;

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>A device description attribute of the control unit (the host keeps them with the control unit).</summary>
        public string GetMddAttribute(ICoreObject mainNonProgrammableTarget, string attributeName)
        {
            return ((CoreObject)mainNonProgrammableTarget).GetAttributeValue("Siemens.MC.Drives.Acx.Model.IMddAttributeSet", attributeName)?.ToString();
        }

        public string GetLatestInstalledDcbLibOaAppIdentifier() => DcbLibraryPackage.Installed().OrderBy(p => p.InternalVersion).LastOrDefault()?.ToDatabaseString();

        public IEnumerable<IDccOaPackageId> GetAllInstalledDccOaInfo() => DcbLibraryPackage.Installed();

        /// <summary>The package's DCC folder, relative to the installation folder.</summary>
        public string GetOemOaInstallationPath(IDccOaPackageId packageId) => ((DcbLibraryPackage)packageId).RelativePath;

        /// <summary>
        /// A package's description file in its plainest form: the root's ApplSymbol and Authentication, and a
        /// SupportedDevice element with the NodeTypeId of each SINAMICS control unit type the package runs on (none: all).
        /// </summary>
        public IDccOaSdInfo ReadSdInfo(string sdFileName) => new DccOaSdInfo(XDocument.Load(sdFileName).Root);
    }

    /// <summary>What a package's description file says.</summary>
    public class DccOaSdInfo : IDccOaSdInfo
    {
        public DccOaSdInfo(XElement sd)
        {
            ApplSymbol = (string)sd.Attribute("ApplSymbol");
            Authentication = (uint?)sd.Attribute("Authentication") ?? 0;
            SupportedSinamicsTypeIdsList = sd.Elements("SupportedDevice").Select(device => (ushort)(uint)device.Attribute("NodeTypeId")).ToList();
        }

        public string ApplSymbol { get; }

        public uint Authentication { get; }

        public IList<ushort> SupportedSinamicsTypeIdsList { get; }
    }

    /// <summary>An installed block library package: a folder V&lt;major&gt;.&lt;minor&gt;\&lt;package&gt;\DCC of the host's data folder.</summary>
    public class DcbLibraryPackage : IDccOaPackageId
    {
        private static readonly string[] s_Root = { "Data", "Startdrive", "FW", "OA", "Dcc" };

        private DcbLibraryPackage(string version, string name)
        {
            OaInterfaceVersion = version;
            Name = name;
        }

        public string Name { get; }

        public string OaInterfaceVersion { get; }

        public long InternalVersion => OaInterfaceVersion.To2NdGenVersionFormat();

        public string RelativePath => Path.Combine(Path.Combine(s_Root), "V" + OaInterfaceVersion, Name, "DCC");

        public string ToDatabaseString() => Name + " V" + OaInterfaceVersion;

        /// <summary>The installation folder: one above the host's assemblies.</summary>
        public static string InstallationFolder => Path.GetDirectoryName(Path.GetDirectoryName(typeof(DcbLibraryPackage).Assembly.Location));

        /// <summary>The packages installed: each version folder's package folders that hold a DCC folder.</summary>
        public static List<IDccOaPackageId> Installed()
        {
            var root = new DirectoryInfo(Path.Combine(InstallationFolder, Path.Combine(s_Root)));
            if (!root.Exists)
            {
                return new List<IDccOaPackageId>();
            }
            return root.GetDirectories("V*")
                .SelectMany(version => version.GetDirectories().Where(package => Directory.Exists(Path.Combine(package.FullName, "DCC")))
                    .Select(package => (IDccOaPackageId)new DcbLibraryPackage(version.Name.Substring(1), package.Name)))
                .ToList();
        }

        /// <summary>The packages that run on a drive of that DCC version (not newer than it).</summary>
        public static List<IDccOaPackageId> RunningOn(DccVersion driveVersion)
        {
            uint version = $"{driveVersion.Major}.{driveVersion.Minor}".To2NdGenVersionFormat();
            return Installed().Where(package => package.InternalVersion <= version).ToList();
        }
    }
}

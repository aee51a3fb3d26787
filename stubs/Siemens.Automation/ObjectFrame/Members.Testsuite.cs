// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): the hardware configuration's
// object access the test suite parts call (a configuration object's links and attributes); a core object is the browsable the
// project tree shows for it (its parent under "Parent", all it aggregates as a target's software objects). Its browsable type is its object type, refined by its subtype
// ("Siemens.Automation.DomainModel.FolderData" with subtype "ApplicationTestFolder" is
// "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder"); its related objects are the objects it aggregates
// and what the browsing extensions registered for its browsable type add below it; it keeps the optional packages
// (package containers) it needs, which the project's package container service hands out.
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>An object of the hardware configuration: its links, its attributes and its configuration data.</summary>
    public partial interface IConfigObject
    {
        IConfigLinkAccess LinkAccess { get; }
        IConfigAttributeAccess AttributeAccess { get; }
        IConfigBase ConfigObject { get; }
    }

    public partial interface IConfigBase : IConfigObject { }

    public partial interface IConfigObjectCollection : IEnumerable<IConfigObject> { }

    public partial interface IConfigLinkAccess
    {
        IConfigObjectCollection GetObjectCollection(int relationId);
    }

    public partial interface IConfigAttributeAccess
    {
        T GetAnyAttribute<T>(string name, AttributeAccessCode accessCode, T defaultValue);
    }

    /// <summary>A hook the platform calls for each object when it converts a project of an older version.</summary>
    public partial interface IConvertInstanceHook
    {
        bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo);
    }

    public partial class CoreObject : IBrowsable, IBrowsableTypeInfo, IPackageContainerSupport
    {
        private readonly List<IPackageContainer> m_PackageContainers = new List<IPackageContainer>();

        void IPackageContainerSupport.Add(IPackageContainer container) => m_PackageContainers.Add(container);

        /// <summary>The browsing extensions (DLC ids) the platform asks for the children of a browsable type.</summary>
        public static readonly List<KeyValuePair<string, string>> BrowsingExtensions = new List<KeyValuePair<string, string>>();

        public bool IsLink => false;
        public bool SupportsMultiRelationQuery => false;
        public IBrowsableTypeInfo GetBrowsableType() => this;

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter = null, IBrowsingSorter sorter = null, string[] preloadAttributes = null, BrowsableCollectionBehavior collectionBehavior = BrowsableCollectionBehavior.Default)
        {
            // "Parent" is the object's parent; a target's software objects (SWObjectsBelongingToMe) are all it aggregates, deep.
            string relation = relationNames?.FirstOrDefault();
            if (relation == "Parent" || relation?.EndsWith(".SWObjectsBelongingToMe") == true)
            {
                var related = relation == "Parent" ? new ICoreObject[] { m_Parent }.Where(p => p != null) : Descendants();
                return new BrowsableCollection(related.Cast<IBrowsable>().Where(b => filter == null || filter.MatchesFilter(b)).ToList(), sorter, filter, collectionBehavior);
            }
            return AddExtensionChildren(new BrowsableCollection(AggregatedChildren, sorter, filter, collectionBehavior), relationNames, filter, sorter);
        }

        /// <summary>Adds the children the browsing extensions registered for the object's type give (none: the collection as it is).</summary>
        internal BrowsableCollection AddExtensionChildren(BrowsableCollection children, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter)
        {
            foreach (var extension in BrowsingExtensions.Where(e => e.Key == ((IBrowsableTypeInfo)this).TypeName).ToList())
            {
                var added = ((IGenericBrowserBrowsingExtension)WorkingContext.DlcManager.Load(extension.Value)).GetAdditionalChildren(this, relationNames ?? new[] { "AggregatedElements" }, filter, sorter, children);
                foreach (IBrowsable browsable in added?.Cast<IBrowsable>().ToList() ?? new List<IBrowsable>())
                {
                    children.Add(browsable);
                }
            }
            return children;
        }

        internal IEnumerable<ICoreObject> Descendants() => AggregatedChildren.SelectMany(c => new[] { c }.Concat(((CoreObject)c).Descendants()));

        string IBrowsableTypeInfo.TypeName => m_Type.FullName + (GetAttributeSet(typeof(ICoreAttributes), false) is ICoreAttributes core && !string.IsNullOrEmpty(core.Subtype) ? "." + core.Subtype : string.Empty);
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes() => new IBrowsableTypeInfo[0];
        ImageResource IBrowsableTypeInfo.GetIcon() => null;
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName) => new MultiLanguageString(attributeName);
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural) => new MultiLanguageString(m_Type.Name);
        string IBrowsableTypeInfo.GetNameOfNameAttribute() => "Name";
    }

    /// <summary>The optional packages a project's objects need: one container per name and version, made on request.</summary>
    public class PackageContainerService : CommonServices.ServiceDlc, IPackageContainerService
    {
        private readonly List<PackageContainer> m_Containers = new List<PackageContainer>();

        public IPackageContainer GetPackageContainer(string name, PackageVersion version)
        {
            var container = m_Containers.FirstOrDefault(c => c.Name == name && c.Version.Equals(version));
            if (container == null)
            {
                m_Containers.Add(container = new PackageContainer { Name = name, Version = version });
            }
            return container;
        }

        public ICollection<IPackageContainer> GetPackageContainers(string name) => m_Containers.Where(c => c.Name == name).ToList<IPackageContainer>();
        public bool PackageContainerExists(string name, PackageVersion version) => m_Containers.Any(c => c.Name == name && c.Version.Equals(version));

        private sealed class PackageContainer : IPackageContainer
        {
            public string Name { get; set; }
            public PackageVersion Version { get; set; }
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    using System.IO;
    using Siemens.Automation.OnlineAccess.OnlineInterface;

    /// <summary>
    /// The platform's download to a PLC ("Siemens.Automation.DomainServices.LoadService.LoadCommands"): it sends the PLC's
    /// program (its data blocks' members: name, type and start value, a line each) to the address of the connection point
    /// its online settings chose; what listens there is the simulator (Siemens.Welrator.Simulation.Runtime), which
    /// finds a download to its address as the file &lt;temp&gt;/Simulation.Runtime/Downloads/&lt;address&gt;.
    /// </summary>
    public class LoadService : CommonServices.ServiceDlc, ILoad, ILoadSettingService, IDownloadReturnValue
    {
        private ICoreObject m_Target;

        public ILoadSettingService PrepareDownload(ICoreObject objectToDownload, Basics.NameObjectCollection commandArguments)
        {
            m_Target = objectToDownload;
            return this;
        }

        public ILoadSettingService Download() => this;

        public IDownloadReturnValue FinishDownload()
        {
            string address = OnlineAccessPath.AddressOf(m_Target);
            DownloadErrorCount = address == null ? 1 : 0;
            if (address != null)
            {
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Simulation.Runtime", "Downloads")).FullName;
                File.WriteAllLines(Path.Combine(folder, address), ((CoreObject)m_Target).Descendants()
                    .Select(o => o.GetService<global::Siemens.Welrator.PlcLanguages.BlockLogic.BlockLogic>())
                    .Where(block => block != null && block.Blocktype == global::Siemens.Welrator.Lang.API.TypeSystem.BlockClass.DataBlock)
                    .SelectMany(block => block.Members.Select(m => block.Name + "." + m.Name + "\t" + m.TypeName + "\t" + m.StartValue)));
            }
            return this;
        }

        public void Cancel() => m_Target = null;
        public bool Enabled => m_Target != null;
        public IEnumerable<ILoadSetting> GetLoadHandicapSettings() => Enumerable.Empty<ILoadSetting>();
        public int DownloadErrorCount { get; private set; }
    }

    /// <summary>The load types registered for the download of a controller ("Siemens.Automation.DomainServices.CompileLoadTypeService").</summary>
    public class CompileLoadTypeService : CommonServices.ServiceDlc, ICompileLoadTypeService
    {
        private readonly HashSet<KeyValuePair<ICoreObject, string>> m_LoadTypes = new HashSet<KeyValuePair<ICoreObject, string>>();

        public bool RegisterLoadType4Download(ICoreObject controller, string loadType) => m_LoadTypes.Add(new KeyValuePair<ICoreObject, string>(controller, loadType));
        public bool UnRegisterLoadType4Download(ICoreObject controller, string loadType) => m_LoadTypes.Remove(new KeyValuePair<ICoreObject, string>(controller, loadType));
    }
}

namespace Siemens.Automation.OnlineAccess.OnlineInterface
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// The online settings of a PLC ("Siemens.Automation.DomainServices.OnlineAccessPath"): the simulation mode (PLCSIM)
    /// reached without a board, and as connection points the PLC's interfaces that have a PROFINET node (node type 3); the
    /// settings applied keep the chosen interface, whose node's address (IPAddress) the download goes to.
    /// </summary>
    public class OnlineAccessPath : CommonServices.ServiceDlc, IOnlineAccessPath
    {
        private static readonly Dictionary<ICoreObject, ICoreObject> s_ConnectionPoints = new Dictionary<ICoreObject, ICoreObject>();

        public IEnumerable<IMode> GetModes(ICoreObject target, string accessPathName) => new IMode[] { new Mode() };
        public IEnumerable<ICoreObject> GetBoards(ICoreObject target, IMode mode, string accessPathName) => Enumerable.Empty<ICoreObject>();
        public IEnumerable<ICoreObject> GetConnectionPoints(ICoreObject target, ICoreObject board, string accessPathName)
            => target.GetLinkedObjects(DeviceData.DeviceItems).Cast<ICoreObject>().Where(item => NodeOf(item) != null).ToList();

        public bool ApplyOnlineSettings(ICoreObject target, ICoreObject board, ICoreObject connectionPoint)
        {
            lock (s_ConnectionPoints) s_ConnectionPoints[target] = connectionPoint;
            return connectionPoint != null;
        }

        internal static string AddressOf(ICoreObject target)
        {
            ICoreObject connectionPoint;
            lock (s_ConnectionPoints) s_ConnectionPoints.TryGetValue(target, out connectionPoint);
            return connectionPoint == null ? null : ((CoreObject)NodeOf(connectionPoint)).GetAttributeValue(ConfigSet, "IPAddress") as string;
        }

        internal static readonly string ConfigSet = typeof(global::Siemens.Welrator.HwConfiguration.Model.IConfigBaseData).FullName;

        private static ICoreObject NodeOf(ICoreObject item)
            => item.GetLinkedObjects(NodeData.InRelations.DeviceItemNodes).Cast<ICoreObject>().FirstOrDefault(node => ((CoreObject)node).GetAttributeValue(ConfigSet, "NodeType") as int? == 3);

        private sealed class Mode : IMode
        {
            public OamProtocolType OamProtocolType => OamProtocolType.PlcSim;
        }
    }
}

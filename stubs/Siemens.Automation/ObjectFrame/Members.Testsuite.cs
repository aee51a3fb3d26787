// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): the hardware configuration's
// object access the test suite parts call (a configuration object's links and attributes); a core object is the browsable the
// project tree shows for it. Its browsable type is its object type, refined by its subtype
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
            var children = new BrowsableCollection(AggregatedChildren, sorter, filter, collectionBehavior);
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

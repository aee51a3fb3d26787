// Stand-in for the engineering platform's project library (outside host): type, version and instance interfaces,
// the by-reference base classes the add-ins derive from, the command data that creates a library type, and which library (project or global) an object lies in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library.Support.Instance;
using Siemens.Automation.CommonServices.Library.Support.Type;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.CommonServices.Library
{
    public partial interface ITypeInfo
    {
        Guid TypeGuid { get; set; }
    }

    public partial interface IVersionInfo
    {
        Guid VersionGuid { get; set; }
        VersionData Version { get; }
    }

    public partial interface ITypeObject
    {
        IEnumerable<IVersionObject> GetVersions();
        IVersionObject GetMaxVersion();
        bool TryGetDefaultVersion(out IVersionObject version);
        bool TryGetVersionByNumber(LibraryVersion versionNumber, out IVersionObject version);
        void TryMakeWriteProtected();
    }

    public partial interface IVersionObject
    {
        ICoreObject CoreObject { get; }
        ITypeObject GetTypeObject();
        LibraryVersion GetVersionNumber();
        bool HasInstancesInProject();
        IEnumerable<IInstanceObject> GetInstancesInside(IBrowsable container);
        IBatch<IInstanceObject> GetUpdateBatch(IVersionObject targetVersion, IList<IInstanceObject> instances);
        void SetAsDefaultVersion();
    }

    public partial interface IInstanceObject
    {
        ICoreObject CoreObject { get; }
        bool TryGetVersion(out IVersionObject version);
        void ChangeVersionConnection(IVersionObject version);
        void Disconnect();
    }

    public partial class VersionData
    {
        public VersionData(int major, int minor, int build, int revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Build { get; private set; }
        public int Revision { get; private set; }
    }

    public partial class LibraryVersion : IEquatable<LibraryVersion>
    {
        public LibraryVersion(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Build { get; private set; }

        public bool Equals(LibraryVersion other) { return other != null && Major == other.Major && Minor == other.Minor && Build == other.Build; }
        public override bool Equals(object obj) { return Equals(obj as LibraryVersion); }
        public override int GetHashCode() { return (Major * 397 ^ Minor) * 397 ^ Build; }
        public override string ToString() { return Major + "." + Minor + "." + Build; }
    }

    public enum LibraryKind { Project, Global }

    // Which library a core object lies in: the library roots the host registers; an object is in a library
    // when that root is the object itself or one of its parents.
    public static partial class LibraryExtensions
    {
        private static readonly ConditionalWeakTable<ICoreObject, object> s_Roots = new ConditionalWeakTable<ICoreObject, object>();

        public static void RegisterLibraryRoot(ICoreObject root, LibraryKind kind)
        {
            s_Roots.Remove(root);
            s_Roots.Add(root, kind);
        }

        public static bool IsInProjectLibrary(this ICoreObject coreObject) { return LibraryOf(coreObject) == LibraryKind.Project; }

        public static bool IsInGlobalLibrary(this ICoreObject coreObject) { return LibraryOf(coreObject) == LibraryKind.Global; }

        private static LibraryKind? LibraryOf(ICoreObject coreObject)
        {
            for (var current = coreObject; current != null; current = current.GetParent())
            {
                object kind;
                if (s_Roots.TryGetValue(current, out kind))
                {
                    return (LibraryKind)kind;
                }
            }
            return null;
        }
    }
}

namespace Siemens.Automation.CommonServices.Library.CommandHandling
{
    /// <summary>Creates the command that makes a library type with its first version in a library folder.</summary>
    public partial class ByRefCreateTypePredefinedValuesCommandData : ICommandData
    {
        public const string CommandId = "Library.CreateTypePredefinedValues";

        public ByRefCreateTypePredefinedValuesCommandData(IBrowsable targetFolder, string typeName, ITypeCreator typeCreator, IVersionCreator versionCreator)
        {
            TargetFolder = targetFolder;
            TypeName = typeName;
            TypeCreator = typeCreator;
            VersionCreator = versionCreator;
        }

        public IBrowsable TargetFolder { get; private set; }
        public string TypeName { get; private set; }
        public ITypeCreator TypeCreator { get; private set; }
        public IVersionCreator VersionCreator { get; private set; }
        public LibraryVersion Version { get; set; }

        public ICommand CreateCommand(ICommandProcessor commandProcessor)
        {
            var arguments = new NameObjectCollection();
            arguments.Add("TypeName", TypeName);
            arguments.Add("TypeCreator", TypeCreator);
            arguments.Add("VersionCreator", VersionCreator);
            arguments.Add("Version", Version);
            return commandProcessor.CreateCommand(CommandId, new ArrayList { TargetFolder }, arguments);
        }
    }
}

namespace Siemens.Automation.CommonServices.Library.Support.Instance
{
    public partial interface IInstanceSupportProvider : IServiceProvider
    {
    }

    public partial interface IByRefInstanceSupportProvider
    {
    }

    public partial class InstanceSupportProviderBase : IInstanceSupportProvider
    {
        public InstanceSupportProviderBase(IInstanceObject instance) { InstanceObject = instance; }

        public IInstanceObject InstanceObject { get; private set; }

        public virtual object GetService(System.Type serviceType) { return null; }
    }

    /// <summary>The logic object of a library instance: its core object and the version it is connected to (linked in IsInstanceOf).</summary>
    public partial class ByRefInstance : IInstanceObject, IByRefInstanceObject
    {
        /// <summary>An instance's version (the platform's library model).</summary>
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId IsInstanceOf = new Siemens.Automation.ObjectFrame.Meta.RelationId(0x12008);

        public ByRefInstance(ICoreObject coreObject) { CoreObject = coreObject; }

        public ICoreObject CoreObject { get; private set; }

        public IInstanceSupportProvider SupportProvider { get { return GetInstanceServiceProvider(); } }

        public bool TryGetVersion(out IVersionObject version)
        {
            version = CoreObject.GetLinkedObject(IsInstanceOf)?.GetLogicObject<IVersionObject>();
            return version != null;
        }

        public void ChangeVersionConnection(IVersionObject version)
        {
            Disconnect();
            CoreObject.AddLink(IsInstanceOf, version.CoreObject);
        }

        public void Disconnect() { CoreObject.RemoveLinks(IsInstanceOf); }

        protected virtual IInstanceSupportProvider GetInstanceServiceProvider() { return null; }
    }
}

namespace Siemens.Automation.CommonServices.Library.Support.Type
{
    public partial interface ITypeSupportProvider
    {
        ITypeCreator GetTypeCreator();
        IVersionCreator GetVersionCreator();
    }

    public partial interface ITypeCreator
    {
    }

    public partial class ByRefTypeSupportProviderBase : ITypeSupportProvider
    {
        public ByRefTypeSupportProviderBase(ITypeObject typeObject) { TypeObject = typeObject; }

        public ITypeObject TypeObject { get; private set; }

        public virtual ITypeCreator GetTypeCreator() { return null; }
        public virtual IVersionCreator GetVersionCreator() { return null; }
    }

    /// <summary>The logic object of a library type: its versions and the default one (the one set as default, else the highest).</summary>
    public partial class ByRefTypeLogicObject : ITypeObject, IByRefTypeObject
    {
        // its versions: the version objects below it in the type's versions
        private List<IVersionObject> m_Versions => CoreObject.GetLinkedObjects(LibraryCommands.TypeVersions).Select(version => version.GetLogicObject<IVersionObject>()).Where(version => version != null).ToList();
        private IVersionObject m_DefaultVersion;

        public ByRefTypeLogicObject(ICoreObject coreObject) { CoreObject = coreObject; }

        public ICoreObject CoreObject { get; private set; }
        public bool IsWriteProtected { get; private set; }
        public ITypeSupportProvider SupportProvider { get { return GetTypeSupportProvider(); } }

        public void SetDefaultVersion(IVersionObject version) { m_DefaultVersion = version; }

        public IEnumerable<IVersionObject> GetVersions() { return m_Versions; }

        public IVersionObject GetMaxVersion()
        {
            IVersionObject max = null;
            foreach (var version in m_Versions)
            {
                var number = version.GetVersionNumber();
                var maxNumber = max?.GetVersionNumber();
                if (max == null || number != null && (maxNumber == null || Compare(number, maxNumber) > 0))
                {
                    max = version;
                }
            }
            return max;
        }

        // the version set as default, else the highest
        public bool TryGetDefaultVersion(out IVersionObject version)
        {
            version = m_DefaultVersion ?? GetMaxVersion();
            return version != null;
        }

        public bool TryGetVersionByNumber(LibraryVersion versionNumber, out IVersionObject version)
        {
            version = m_Versions.Find(v => Equals(v.GetVersionNumber(), versionNumber));
            return version != null;
        }

        public void TryMakeWriteProtected() { IsWriteProtected = true; }

        public virtual IPropertyAdapter GetAdapter(string propertyAdapterName) { return null; }

        protected virtual ITypeSupportProvider GetTypeSupportProvider() { return null; }

        private static int Compare(LibraryVersion left, LibraryVersion right)
        {
            return left.Major != right.Major ? left.Major.CompareTo(right.Major) : left.Minor != right.Minor ? left.Minor.CompareTo(right.Minor) : left.Build.CompareTo(right.Build);
        }
    }
}

namespace Siemens.Automation.CommonServices.DiagnosticsService
{
    public partial class UIElementAccessibleObject
    {
        public UIElementAccessibleObject(UI.Controls.WindowlessFramework.UIElement element) { Element = element; }

        public UI.Controls.WindowlessFramework.UIElement Element { get; private set; }
    }
}

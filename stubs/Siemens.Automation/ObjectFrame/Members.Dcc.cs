// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): members the DCC parts (048) use.
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.CommonServices.Library;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The source cultures a library version's texts are kept in.</summary>
    public partial class SourceCultureManager
    {
        public SourceCultureManager(IEnumerable<CultureInfo> cultures)
        {
            Cultures = new List<CultureInfo>(cultures);
        }

        public IList<CultureInfo> Cultures { get; private set; }
    }

    public abstract partial class ByRefVersionCreator
    {
        private static readonly Dictionary<IVersionObject, SourceCultureManager> s_VersionCultures = new Dictionary<IVersionObject, SourceCultureManager>();

        /// <summary>
        /// The culture manager a new version starts with: the one set on it, else the current UI culture
        /// (the stand-in's projects keep one editing language).
        /// </summary>
        protected static SourceCultureManager GetDefaultSourceCultureManager(IVersionObject versionObject)
        {
            lock (s_VersionCultures)
            {
                return versionObject != null && s_VersionCultures.TryGetValue(versionObject, out SourceCultureManager manager)
                    ? manager
                    : new SourceCultureManager(new[] { CultureInfo.CurrentUICulture });
            }
        }

        /// <summary>Sets the cultures of the version.</summary>
        protected static void SetCultures(IVersionObject versionObject, SourceCultureManager cultureManager)
        {
            if (versionObject == null)
            {
                return;
            }
            lock (s_VersionCultures)
            {
                s_VersionCultures[versionObject] = cultureManager;
            }
        }

        /// <summary>The cultures set on the version, or null.</summary>
        public static SourceCultureManager GetSourceCultures(IVersionObject versionObject)
        {
            lock (s_VersionCultures)
            {
                return versionObject != null && s_VersionCultures.TryGetValue(versionObject, out SourceCultureManager manager) ? manager : null;
            }
        }
    }
}

namespace Siemens.Automation.ObjectFrame.Meta
{
    /// <summary>A type attribute of the meta model: a single value or an array of values.</summary>
    public partial interface ITypeAttribute
    {
        string Name { get; }
        object Value { get; }
        /// <summary>The values of an array attribute; a single value as one element.</summary>
        System.Collections.IList Elements { get; }
    }

    public partial class TypeAttribute : ITypeAttribute
    {
        public TypeAttribute(string name, object value)
        {
            Name = name;
            Value = value;
            var elements = new List<object>();
            if (value is System.Collections.IEnumerable items && !(value is string))
            {
                foreach (object item in items)
                {
                    elements.Add(item);
                }
            }
            else if (value != null)
            {
                elements.Add(value);
            }
            Elements = elements;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public System.Collections.IList Elements { get; private set; }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The platform's core frame: the meta model installed with the platform is the project persistence's.</summary>
    public partial class CoreFrame : CommonServices.ServiceDlc, ICoreFrame
    {
        public Meta.IMetaInfo InstalledMeta => ((CorePersistence)WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence")).Meta;
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>A project's persistence (and so each of its objects, as a service) provides the project's working context.</summary>
    public partial class CorePersistence : Basics.IWorkingContextProvider { }
}

namespace Siemens.Automation.ObjectFrame.Meta
{
    /// <summary>A relation's two roles (e.g. a program's task and a task's programs): a link in one is the other's inverse link.</summary>
    public partial class CoreMetaInfo
    {
        private readonly Dictionary<RelationId, RelationId> m_Inverses = new Dictionary<RelationId, RelationId>();

        public void RegisterInverse(RelationId role, RelationId inverseRole)
        {
            m_Inverses[role] = inverseRole;
            m_Inverses[inverseRole] = role;
        }

        public RelationId? GetInverse(object role) => role is RelationId id && m_Inverses.TryGetValue(id, out RelationId inverse) ? inverse : (RelationId?)null;
    }
}

namespace Siemens.Automation.ObjectFrame
{
    using System.Linq;

    /// <summary>
    /// A core copy's links beside the aggregation (a block's type, a task substitute's task) go to the copy of an object the
    /// call copied, else to the object itself; left out are the link to a source's own parent and the links between an
    /// object and what its delete takes along (a chart's proxy, the proxy's chart).
    /// </summary>
    public partial class CoreObject
    {
        internal void CopyLinksFrom(CoreObject source, Dictionary<CoreObject, CoreObject> copies)
        {
            var meta = m_Context.CorePersistence.CoreMeta;
            foreach (var links in source.m_Links.Where(links => links.Key is Meta.RelationId && !meta.PropagatesDelete(links.Key) && !meta.PropagatesDelete(meta.GetInverse(links.Key))).ToList())
            {
                foreach (var target in links.Value.OfType<CoreObject>().Where(target => (target != source.m_Parent || copies.ContainsKey(target)) && !target.IsDeleted).ToList())
                {
                    var linked = copies.TryGetValue(target, out CoreObject copy) ? copy : target;
                    if (!Linked(links.Key).Contains(linked)) Insert(links.Key, linked, -1);
                }
            }
        }
    }
}

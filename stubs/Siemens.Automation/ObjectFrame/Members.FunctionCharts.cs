// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.ES_ATTRIBUTES (outside host): the names under
// which the core Name attribute is asked for, as property name and as attribute id.
namespace Siemens.Automation.ObjectFrame.ES_ATTRIBUTES
{
    public static class ICoreAttributes
    {
        public const string Name = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
        public const int NameId = 1;
    }
}

// Stand-in for the platform's model differ: the name of the property that tells whether a compared object is marked.
namespace Siemens.Automation.ObjectFrame
{
    public static class ObjectFrameModelDiffer
    {
        public const string PropertyIsMarked = "IsMarked";
    }
}

// Stand-in for the platform's core type of a target (the device item that holds a chart resource).
namespace Siemens.Automation.ObjectFrame
{
    public static partial class CoreTarget
    {
        public static readonly Meta.TypeId TypeId = new Meta.TypeId(3);
    }
}

// Stand-in for the platform's core frame and persistence: the meta model installed with the platform, and whether
// a project conversion (an upgrade) runs now; in this stand-in none does.
namespace Siemens.Automation.ObjectFrame
{
    public partial interface ICoreFrame
    {
        Meta.IMetaInfo InstalledMeta { get; }
    }

    public partial interface ICorePersistence
    {
        bool IsProjectConversionActive { get; }
    }

    public partial class CorePersistence
    {
        public bool IsProjectConversionActive => false;
    }
}

// Stand-in for the platform's multilingual text attribute and text data: the text of one culture, read and written
// by index; the local storage's attributes are an attribute set.
namespace Siemens.Automation.ObjectFrame
{
    public partial interface ICoreTextDataAccess
    {
        string this[System.Globalization.CultureInfo culture] { get; }
    }

    public partial interface ILocalStorageAttributes : IAttributeSet
    {
    }

    public partial class CoreTextAttribute
    {
        public string this[System.Globalization.CultureInfo culture]
        {
            get { return GetText(culture); }
            set { SetText(culture, value); }
        }
    }
}

// Stand-in for the platform's copy conflict detection (a persistence's IPossibleConflictsDetectorService): an object
// pasted below a parent conflicts with another object of the parent that is the same object (its Guid), as one pasted
// back from another project is; names are the name service's.
namespace Siemens.Automation.ObjectFrame
{
    using System.Linq;

    public partial class CorePersistence : IPossibleConflictsDetectorService, IPossibleConflictsDetector
    {
        public IPossibleConflictsDetector CreateNewDetectorForAction(Meta.Action action) => this;

        public ConflictObjectInfoCollection FindConflicts(ICoreObject source, ICoreObject target)
        {
            var conflicts = new ConflictObjectInfoCollection();
            conflicts.AddRange(((CoreObject)target).AggregatedChildren.Where(child => child != source && child.Guid == source.Guid).Select(child => new ConflictObjectInfo(child.Id)));
            return conflicts;
        }
    }
}

// Stand-in for the platform's core delete: a relation the object model declares as propagating the delete (a browsing
// master's proxy in its chart folder, `<Relation ... propagateDelete="true"/>` in a registration file) takes the objects
// it links with the object deleted.
namespace Siemens.Automation.ObjectFrame
{
    using System.Linq;

    public partial class CoreObject
    {
        private void DeletePropagated() => m_Links.Where(links => m_Context.CorePersistence.CoreMeta.PropagatesDelete(links.Key)).SelectMany(links => links.Value).OfType<CoreObject>().ToList().ForEach(target => target.Delete());
    }
}

namespace Siemens.Automation.ObjectFrame.Meta
{
    public partial class CoreMetaInfo
    {
        private readonly System.Collections.Generic.HashSet<RelationId> m_PropagatingDelete = new System.Collections.Generic.HashSet<RelationId>();

        public void RegisterDeletePropagation(RelationId role) => m_PropagatingDelete.Add(role);

        public bool PropagatesDelete(object role) => role is RelationId id && m_PropagatingDelete.Contains(id);
    }
}

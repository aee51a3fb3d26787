// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): what the micro-object store
// (034) needs of the core meta model.
namespace Siemens.Automation.ObjectFrame.Meta
{
    public partial class CoreMetaInfo
    {
        /// <summary>Every core meta model holds the platform's two expando attribute sets, which store free named
        /// attribute and relation data on any core object.</summary>
        public CoreMetaInfo()
        {
            RegisterAttributeSet((AttributeSetId)(-1), typeof(IAttributes).FullName);
            RegisterAttributeSet((AttributeSetId)(-2), typeof(IRelations).FullName);
            // A host's links to the hosts its micro objects link to (the store's relation 'Hosts') are kept by slot: a
            // link's handle is its slot, so a removed link leaves its slot empty.
            RegisterRelation(Private.GeneratedCodeHelper.CreateRelationId(5382145), "Hosts").IsFixedIndex = true;
        }
    }

    public partial class RelationInfo
    {
        public bool IsFixedIndex { get; set; }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObjectCollection : System.Collections.ICollection, IFixedIndexCollectionMergeSupport
    {
        private readonly bool m_FixedIndex;
        private readonly CoreObject m_Owner;
        private readonly object m_Relation;

        /// <summary>A live collection: it is the object's own list of links in one relation, so what is written through
        /// it (by index, or an empty slot that keeps the indexes after it) is the relation's content; a link inserted or
        /// removed through it is linked or unlinked as the object's own AddLink/RemoveLink do (the inverse link too). In a
        /// fixed-index relation a removed link leaves its slot empty.</summary>
        internal CoreObjectCollection(CoreObject owner, object relation, System.Collections.Generic.List<ICoreObject> links, bool fixedIndex) { m_Owner = owner; m_Relation = relation; m_Items = links; m_FixedIndex = fixedIndex; }

        public int AddNull()
        {
            m_Items.Add(null);
            return m_Items.Count - 1;
        }

        public bool IsSynchronized => false;
        public object SyncRoot => m_Items;
        public void CopyTo(System.Array array, int index) => ((System.Collections.ICollection)m_Items).CopyTo(array, index);
    }
}

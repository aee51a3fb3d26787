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
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObjectCollection : System.Collections.ICollection, IFixedIndexCollectionMergeSupport
    {
        /// <summary>A live collection: it is the object's own list of links in one relation, so what is written through
        /// it (by index, or an empty slot that keeps the indexes after it) is the relation's content.</summary>
        internal CoreObjectCollection(System.Collections.Generic.List<ICoreObject> links, bool live) { m_Items = links; }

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

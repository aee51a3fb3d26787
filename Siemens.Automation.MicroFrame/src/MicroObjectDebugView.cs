/*
 * Presents an IMicroObject's state as plain properties for a debugger display: its host, local ID,
 * deleted flag, parent, each attribute, each attribute set with its entries, and each relation
 * with its linked objects. Every property getter queries the object's type anew on each access and
 * builds new lists, so the view reflects the current data. The nested Attribute, AttributeSet and
 * Relation classes hide their fields from the debugger and show a one-line summary through
 * ToString. The item lists of sets and relations appear directly under that summary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Siemens.Automation.MicroFrame {
    internal sealed class MicroObjectDebugView {

       #region Public Members

        public MicroObjectDebugView (IMicroObject obj) {
            m_Object = obj;
        }

        public Siemens.Automation.ObjectFrame.ICoreObject Host {
            get {
                return m_Object.Host;
            }
        }

        public LocalObjectId LocalId {
            get {
                return m_Object.LocalId;
            }
        }

        public bool IsDeleted {
            get {
                return m_Object.IsDeleted;
            }
        }

        public List<Attribute> Attributes {
            get {
                // Attributes are read by ID in the order the type lists them; a null value is kept
                // and shown as "<null>".
                ICollection<IMicroAttributeInfo> attributeInfos = m_Object.GetObjectType().GetAttributes();
                var attributes = new List<MicroObjectDebugView.Attribute> (attributeInfos.Count);
                foreach (IMicroAttributeInfo info in attributeInfos) {
                    attributes.Add (new Attribute (info.Name, m_Object.GetAttribute (info.Id)));
                }
                return attributes;
            }
        }

        public List<AttributeSet> AttributeSets {
            get {
                ICollection<IMicroAttributeSetInfo> attributeSetInfos = m_Object.GetObjectType().GetAttributeSets();
                var attributeSets = new List<MicroObjectDebugView.AttributeSet> (attributeSetInfos.Count);
                foreach (IMicroAttributeSetInfo info in attributeSetInfos) {
                    IMicroAttributeSet set = m_Object.GetAttributeSet (info.Id);
                    var items = new List<MicroObjectDebugView.Attribute>();
                    // Entries are copied by enumerating the set, giving name and value pairs in
                    // the set's own enumeration order.
                    foreach (KeyValuePair<string, object> item in set)
                        items.Add (new Attribute (item.Key, item.Value));
                    attributeSets.Add (new AttributeSet (info.Name, items));
                }
                return attributeSets;
            }
        }

        public IMicroObject Parent {
            get {
                return m_Object.GetParent();
            }
        }

        public List<Relation> Relations {
            get {
                ICollection<IMicroRelationInfo> relationInfos = m_Object.GetObjectType().GetRelations();
                var relations = new List<MicroObjectDebugView.Relation>( relationInfos.Count );
                foreach (IMicroRelationInfo info in relationInfos) {
                    // The linked-object collection is copied into an array and then disposed by
                    // the using block, so the view keeps no open collection.
                    using ( IMicroObjectCollection linkedObjects = m_Object.GetLinkedObjects (info.Id) ) {
                        IMicroObject[] items = new IMicroObject[linkedObjects.Count];
                        linkedObjects.CopyTo (items, 0);
                        relations.Add ( new Relation (info.Name, items) );
                    }
                }
                return relations;
            }
        }

        #endregion

        #region Implementation Classes

        internal sealed class Attribute
        {
            #region Ctor, ToString()

            public Attribute( string name, object value )
            {
                m_Name = name;
                m_Value = value;
            }

            public override string ToString()
            {
                // Values are formatted with the invariant culture, so a value such as 2.5 shows as
                // "name = 2.5" whatever the current locale.
                return string.Format(
                    "{0} = {1}",
                    m_Name,
                    m_Value != null ? 
                        Convert.ToString( m_Value, CultureInfo.InvariantCulture ) :
                        "<null>" );
            }

            #endregion

            /// <summary>
            /// Hiding the raw fields leaves the ToString summary as the only label for the entry.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            readonly string m_Name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            readonly object m_Value;
        }

        internal sealed class AttributeSet
        {
            #region Ctor, ToString()

            public AttributeSet( string name, List<Attribute> items )
            {
                m_Name = name;
                m_Items = items;
            }

            public override string ToString()
            {
                return string.Format(
                    "{0}: Count={1}",
                    m_Name,
                    m_Items.Count );
            }

            #endregion

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            readonly string m_Name;

            /// <summary>
            /// RootHidden shows the entries directly under the set's summary line rather than under
            /// a nested node.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            readonly List<Attribute> m_Items;
        }

        internal sealed class Relation
        {
            #region Ctor, ToString()

            public Relation( string name, IMicroObject[] items )
            {
                m_Name = name;
                m_Items = items;
            }

            /// <summary>
            /// Shows the relation name with the number of linked objects, for example "name:
            /// Count=2".
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    "{0}: Count={1}",
                    m_Name,
                    m_Items.Length );
            }

            #endregion

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            readonly string m_Name;

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            readonly IMicroObject[] m_Items;
        }

        #endregion

        #region Implementation Fields

        readonly IMicroObject m_Object;

        #endregion
    }
}

/*
 * Debugger display proxies for domain objects, domain collections and custom attribute sets. Each
 * proxy stores only the inspected instance and rebuilds its properties every time the debugger
 * reads them, going through the public interfaces for names, attributes and linked objects. The
 * nested Attribute and Relation classes hide their fields and show one summary line per entry,
 * while RootHidden on the item arrays shows their elements directly instead of a wrapping node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class CustomAttributeSetDebugView
    {
        private ICustomAttributeSet m_Set;

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public DomainObjectDebugView.Attribute[] Items
        {
            get
            {
                // The array is sized from Names.Count before the loop and filled in the set's
                // enumeration order, reading each value by name.
                ICollection<string> names = m_Set.Names;
                DomainObjectDebugView.Attribute[] result = new DomainObjectDebugView.Attribute[names.Count];
                int i = 0;
                foreach (string name in names)
                {
                    result[i++] = new DomainObjectDebugView.Attribute(name, m_Set.GetAttribute(name));
                }
                return result;
            }
        }

        public CustomAttributeSetDebugView(ICustomAttributeSet set)
        {
            m_Set = set;
        }
    }

    internal sealed class DomainObjectCollectionDebugView
    {
        private readonly IDomainObjectCollection m_Collection;

        public DomainCollectionKind Kind
        {
            get { return m_Collection.Kind; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public IDomainObject[] Items
        {
            get
            {
                // A fresh array is filled on each evaluation, so the view reflects the
                // collection's current content.
                var result = new IDomainObject[m_Collection.Count];
                m_Collection.CopyTo(result, 0);
                return result;
            }
        }

        public DomainObjectCollectionDebugView(IDomainObjectCollection collection)
        {
            m_Collection = collection;
        }
    }

    internal sealed class DomainObjectDebugView
    {
        private readonly IDomainObject m_Obj;

        public string Name
        {
            get { return m_Obj.Name; }
        }

        public bool IsDeleted
        {
            get { return m_Obj.IsDeleted; }
        }

        public List<Attribute> Attributes
        {
            get
            {
                // One entry per attribute the object type declares, valued by what the object
                // returns for that ID.
                ICollection<DomainAttributeInfo> infos = m_Obj.GetObjectType().GetAttributes();
                List<Attribute> attributes = new List<Attribute>(infos.Count);
                foreach (DomainAttributeInfo info in infos)
                {
                    attributes.Add(new Attribute(info.Name, m_Obj.GetAttribute(info.Id)));
                }
                return attributes;
            }
        }

        public List<Relation> Relations
        {
            get
            {
                ICollection<DomainRelationInfo> infos = m_Obj.GetObjectType().GetRelations();
                List<Relation> relations = new List<Relation>(infos.Count);
                foreach (DomainRelationInfo info in infos)
                {
                    // Each relation's collection is disposed right after reading. No links show as
                    // null, one link as the object itself, several as an array, which
                    // Relation.ToString reports as a count.
                    using (IDomainObjectCollection col = m_Obj.GetLinkedObjects(info.Id))
                    {
                        if (col == null || col.Count == 0)
                        {
                            relations.Add(new Relation(info.Name, null));
                        }
                        else if (col.Count == 1)
                        {
                            relations.Add(new Relation(info.Name, col[0]));
                        }
                        else
                        {
                            var array = new IDomainObject[col.Count];
                            col.CopyTo(array, 0);
                            relations.Add(new Relation(info.Name, array));
                        }
                    }
                }
                return relations;
            }
        }

        public IDomainObject Parent
        {
            get { return m_Obj.GetParent(); }
        }

        public ICustomAttributeSet TargetAttributes
        {
            // Shows the object's target-attribute set, which CustomAttributeSetDebugView can list
            // by name.
            get { return m_Obj.GetCustomAttributeSet(Interfaces.DomainObjectIds.Common.AttributeSets.TargetAttributes); }
        }

        public DomainObjectDebugView(IDomainObject obj)
        {
            m_Obj = obj;
        }

        internal sealed class Attribute
        {
            /// <summary>
            /// Both fields are hidden, so an entry shows only its ToString text, such as 'Name =
            /// &lt;null&gt;'.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly string m_Name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly object m_Value;

            public Attribute(string name, object value)
            {
                m_Name = name;
                m_Value = value;
            }

            public override string ToString()
            {
                return string.Format("{0} = {1}", m_Name, m_Value ?? "<null>");
            }
        }

        internal sealed class Relation
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly string m_Name;

            /// <summary>
            /// RootHidden lets the debugger expand a linked object or array in place beneath the
            /// relation entry.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            private readonly object m_Content;

            public Relation(string name, object content)
            {
                m_Name = name;
                m_Content = content;
            }

            public override string ToString()
            {
                return (m_Content is IDomainObject[] array) ? string.Format("{0}: Count={1}", m_Name, array.Length) : string.Format("{0}: {1}", m_Name, m_Content ?? "<none>");
            }
        }
    }
}

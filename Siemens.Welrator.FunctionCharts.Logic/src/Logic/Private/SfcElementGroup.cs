/*
 * In-memory browsable object standing for all elements of one type id within a sequencer, with a
 * single constant name property. Equality compares sequencer, name and type id, while the hash
 * uses only the sequencer, so equal groups always hash alike. Browsing Elements walks the sequence
 * depth first, collecting elements of the type and skipping the subtrees of certain type ids;
 * LogicalPathParent leads back to the sequencer. Service requests other than IBrowsable and
 * IPropertyContainer are forwarded to the sequencer.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// A synthetic object representing a group of unlinked SFC elements.
    /// Not stored in the DB.
    /// </summary>
    internal sealed class SfcElementGroup : PropertyContainerBase, IServiceProvider, IBrowsable
    {
        private readonly Sequencer m_Sequencer;
        private readonly string m_Name;
        private readonly int m_ElementTypeId;
        private readonly IBrowsableTypeInfo m_BrowsableTypeInfo;

        //=================================================================================

        public SfcElementGroup(Sequencer sequencer, string name, int elementTypeId)
        {
            m_Sequencer = sequencer;
            m_Name = name;
            m_ElementTypeId = elementTypeId;

            // The browsable type info is built once in the constructor and returned unchanged by
            // GetBrowsableType.
            m_BrowsableTypeInfo = CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(m_Sequencer, null,
                "Siemens.Welrator.FunctionCharts.SfcElementGroup", BrowsableHelper.EmptyBaseTypes, true);
        }

        //=================================================================================

        public override bool Equals(object obj)
        {
            var other = obj as SfcElementGroup;
            return other != null && Equals(other.m_Sequencer, m_Sequencer) && other.m_Name == m_Name && other.m_ElementTypeId == m_ElementTypeId;
        }

        //=================================================================================

        public override int GetHashCode()
        {
            return m_Sequencer.GetHashCode();
        }

        //=================================================================================
        //  PropertyContainerBase

        public override IWorkingContext WorkingContext
        {
            get { return m_Sequencer.GetWorkingContext(); }
        }

        //---------------------------------------------------------------------------------

        protected override IEnumerable<string> GetNames()
        {
            return new[] { "FunctionCharts.Name" };
        }

        //---------------------------------------------------------------------------------

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // Any other property name yields no adapter.
            if (name == "FunctionCharts.Name")
                return new PropertyAdapterConstant(name, this, typeof(string), m_Name);

            return null;
        }

        //=================================================================================
        //  IServiceProvider

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IBrowsable) || serviceType == typeof(IPropertyContainer))
                return this;

            return m_Sequencer.GetService(serviceType);
        }

        //=================================================================================
        //  IBrowsable

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return m_BrowsableTypeInfo;
        }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is read; an empty array throws
            // IndexOutOfRangeException, and unknown names return null.
            switch (relationNames[0])
            {
                case "LogicalPathParent":
                {
                    return BrowsableHelper.MakeCollection(((IDomainObject)m_Sequencer).GetService<IBrowsable>(), collectionBehavior, filter, sorter);
                }

                case "Elements":
                {
                    var elements = new BrowsableCollection(null, sorter, filter, collectionBehavior);
                    
                    int elementTypeId = m_ElementTypeId;
                    DomainObjectTools.DepthFirstSearch(m_Sequencer.Sequence,
                        obj =>
                        {
                            int objTypeId = obj.GetObjectType().Id;
                            // Objects with these type ids stop the descent into their children and
                            // are never collected themselves, even when elementTypeId equals one
                            // of them.
                            if (objTypeId == 52 || objTypeId == 53 ||
                                (objTypeId >= 59 && objTypeId <= 62))
                                return SearchMode.SkipChildren;

                            if (objTypeId == elementTypeId)
                                elements.Add(obj.GetService<IBrowsable>());

                            return SearchMode.Continue;
                        });

                    return elements;
                }

                default:
                    return null;
            }
        }

        //---------------------------------------------------------------------------------

        public bool IsDeleted { get { return m_Sequencer.IsDeleted; } }
        public bool IsLink { get { return false; } }
        public bool SupportsMultiRelationQuery { get { return false; } }
    }
}

/*
 * Represents one node of a chart group tree, with name-keyed maps of contained charts and child
 * groups and a sorted, name-keyed path of parent groups. The setters replace whole collections, so
 * anyone holding the old instance no longer sees changes.
 */
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>
    /// Represents Logical Group in group hierarchy of chart
    /// </summary>
    internal class Group : InternalObjectBase
    {
        /// <summary>
        /// Keys are names, so adding a second chart or group under an existing name through Add
        /// throws.
        /// </summary>
        private Dictionary<string, Chart> m_MapOfContainedChart = new Dictionary<string, Chart>();
        private Dictionary<string, Group> m_MapOfChilGroup = new Dictionary<string, Group>();
        /// <summary>
        /// SortedList orders entries by key string, not by depth in the tree.
        /// </summary>
        private SortedList<string, Group> m_ParentGroupPath = new SortedList<string, Group>();
        private InternalObjectBase m_Parent;

        /// <summary>
        /// Unlike ChartLayout.Parent, this returns null until a parent is assigned.
        /// </summary>
        internal InternalObjectBase Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        internal Dictionary<string, Chart> MapOfContainedChart
        {
            get
            {
                return m_MapOfContainedChart;
            }
            set
            {
                m_MapOfContainedChart = value;
            }
        }

        internal Dictionary<string, Group> MapOfChilGroup
        {
            get
            {
                return m_MapOfChilGroup;
            }
            set
            {
                m_MapOfChilGroup = value;
            }
        }

        internal SortedList<string, Group> ParentGroupPath
        {
            get
            {
                return m_ParentGroupPath;
            }
            set
            {
                m_ParentGroupPath = value;
            }
        }     
    }
}

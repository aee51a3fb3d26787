/*
 * Holds the objects that were selected when the wizard started, as a list of SelectedRoot entries.
 * Each entry records a project index and an object id. The selection's type is decided only by the
 * type name of the first entry, and HasObjects reports only that type. Contains scans the entries
 * one by one to test whether a given index and id pair was selected.
 */
using Siemens.AutomationInterface.Logic.Interfaces;

using ACS = Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Lists the different kind of objects that can be selected using the wizard
    /// </summary>
    public class SelectedObjects
    {
        public class SelectedRoot
        {
            /// <summary>
            /// An entry made this way is marked as not existing, so IsSameObject never matches it.
            /// </summary>
            public SelectedRoot()
            {
                m_ExistingObject = false;
            }

            public SelectedRoot(int projectIndex, ACS.CommonObjectId objectId)
            {
                m_ProjectIndex = projectIndex;
                m_Id = objectId;
                m_ExistingObject = true;
            }

            /// <summary>
            /// Matches only existing entries whose stored project index and id both equal the
            /// arguments.
            /// </summary>
            internal bool IsSameObject(int projectIndex, ACS.CommonObjectId objectId)
            {
                return m_ExistingObject && (projectIndex == m_ProjectIndex) && (objectId == m_Id);
            }

            private readonly int m_ProjectIndex;
            private readonly ACS.CommonObjectId m_Id;
            private readonly bool m_ExistingObject;
        }

        public enum SelectionType
        {
            None,
            Charts,
        };

        public SelectedObjects(ContextObjects contextObjects, System.Collections.Generic.IList<AutomationObjectSmartPointerAndTypeInfo> selObjs)
        {
            m_ContextObjects = contextObjects;
            m_Selection = new System.Collections.Generic.List<SelectedRoot>();

            // An empty list gives None. A null list throws here when Count is read.
            if (selObjs.Count < 1)
            {
                m_SelectionType = SelectionType.None;
            }
            else if ((selObjs[0].TypeName == "Program") || (selObjs[0].TypeName == "P"))
            {
                m_SelectionType = SelectionType.Charts;
            }
            else
            {
                m_SelectionType = SelectionType.None;
            } // if

            // Every entry is converted, whatever the selection type is. A list typed None can
            // still fill m_Selection, and Contains will search it.
            foreach (AutomationObjectSmartPointerAndTypeInfo objSPInfo in selObjs)
            {
                m_Selection.Add(m_ContextObjects.MakeSelectedRootObject(objSPInfo.ObjectHandle));
            }
        }

        /// <summary>
        /// False for an empty list, and also for a non-empty list whose first entry did not match
        /// either type name.
        /// </summary>
        public bool HasObjects()
        {
            return m_SelectionType != SelectionType.None;
        }

        /// <summary>
        /// handle is compared with each entry's stored project index. The scan is linear and stops
        /// at the first match.
        /// </summary>
        internal bool Contains(int handle, ACS.CommonObjectId id)
        {
            foreach (SelectedRoot r in m_Selection)
            {
                if (r.IsSameObject(handle, id))
                {
                    return true;
                }
            }

            return false;
        }

        private System.Collections.Generic.List<SelectedRoot> m_Selection;
        private ContextObjects m_ContextObjects;
        private SelectionType m_SelectionType;
    }
}

/*
 * Holds a set of DCC parameter numbers on top of a HashSet, so each number is kept only once. Add
 * returns false for a number that is already present, AddRange merges in another set, and
 * enumeration follows HashSet order, which is not sorted.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Set of Dcc parameter numbers.
    /// </summary>
    internal class DccParameterNumberSet : IEnumerable<ushort>
    {
        private readonly HashSet<ushort> m_Set = new HashSet<ushort>();

        public bool Add(ushort paramNum)
        {
            return m_Set.Add(paramNum);
        }

        public bool Contains(ushort paramNum)
        {
            return m_Set.Contains(paramNum);
        }

        /// <summary>
        /// A null parameterSet throws when the foreach starts; numbers that are already present are
        /// skipped.
        /// </summary>
        public void AddRange(DccParameterNumberSet parameterSet)
        {
            foreach (ushort parameterNumber in parameterSet)
            {
                m_Set.Add(parameterNumber);
            }
        }

        public IEnumerator<ushort> GetEnumerator()
        {
            return m_Set.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Set.GetEnumerator();
        }
    }
}

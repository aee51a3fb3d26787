/*
 * Pairs source descriptions with destination descriptions level by level, starting from one root
 * pair and recursing down the destination tree. At each level it first tries pairing by list
 * position. When the counts differ or any positional pair changed its data type, it falls back to
 * matching by name with an equal data type. Recursion follows the source object each destination
 * member ends up linked to, so destination members without one are not descended into.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// This visitor calculates the mapping between source and destination.
    /// </summary>
    internal sealed class VisitorCalculateMapping
    {
        private DescriptionSourceBase m_Source;
        private DescriptionDestinationBase m_Destination;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorCalculateMapping"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dest">The dest.</param>
        public VisitorCalculateMapping(DescriptionSourceBase source, DescriptionDestinationBase dest)
        {
            m_Source = source;
            m_Destination = dest;
        }

        /// <summary>
        /// Performs mapping between two graphs.
        /// </summary>
        public void CalcMapping()
        {
            Merge(m_Source, m_Destination);
        }

        private static void Merge(DescriptionSourceBase source, DescriptionDestinationBase dest)
        {
            if (!MergeOrdinal(source.MyMembers, dest.MyMembers))
            {
                MergeStandard(source.MyMembers, dest.MyMembers);
            }

            // visit recursivly the whole dest-graph
            foreach (DescriptionDestinationBase member in dest.MyMembers)
            {
                DescriptionSourceBase sourceChild = member.SourceObject;

                if (sourceChild != null)
                {
                    Merge(sourceChild, member);
                }
            }
        }

        private static bool MergeOrdinal(List<DescriptionSourceBase> sourceMembers,
            List<DescriptionDestinationBase> destMembers)
        {
            // Different member counts rule out positional pairing immediately.
            if (sourceMembers.Count != destMembers.Count)
                return false;

            for (int i = 0; i < destMembers.Count; i++)
            {
                DescriptionSourceBase currentSource = sourceMembers[i];
                DescriptionDestinationBase currentDest = destMembers[i];

                currentDest.MergeInternal(currentSource);

                // On the first data type change at index i, SplitInternal is called on members 0
                // through i, every pair merged so far. For example, a change at i = 2 splits
                // members 0, 1 and 2 before the name-based merge runs.
                if (currentDest.HasDataTypeChanged())
                {
                    for (int j = 0; j <= i; j++)
                        destMembers[j].SplitInternal();
                    return false;
                }
            }

            return true;
        }

        private static void MergeStandard(List<DescriptionSourceBase> sourceMembers,
            List<DescriptionDestinationBase> destMembers)
        {
            // If either list is empty, nothing is paired at this level.
            if (sourceMembers.Count > 0 && destMembers.Count > 0)
            {
                // Names are keyed case-insensitively. Two source members whose names differ only
                // in case make Add throw an ArgumentException.
                Dictionary<string, DescriptionSourceBase> map =
                    new Dictionary<string, DescriptionSourceBase>(sourceMembers.Count, StringComparer.OrdinalIgnoreCase);

                foreach (DescriptionSourceBase member in sourceMembers)
                {
                    map.Add(member.OldObject.Name, member);
                }

                foreach (DescriptionDestinationBase destMember in destMembers)
                {
                    DescriptionSourceBase sourceMember = map.GetValue(destMember.NewObject.Name);

                    if (sourceMember != null)
                    {
                        object sourceType = sourceMember.OldObject.GetAttribute(DomainObjectIds.IOVariable.Attributes.DataType);
                        object destType = destMember.NewObject.GetAttribute(DomainObjectIds.IOVariable.Attributes.DataType);

                        // A pair is merged only when the data type attributes are equal. The
                        // static Equals treats two null attributes as equal.
                        if (Equals(sourceType, destType))
                        {
                            destMember.MergeInternal(sourceMember);
                        }
                    }
                }
            }
        }
    }
}

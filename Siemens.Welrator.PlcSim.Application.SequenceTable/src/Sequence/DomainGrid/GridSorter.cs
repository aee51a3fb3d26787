/*
 * Orders the rows of a sequence table for display. Rows are first grouped by type, with the start
 * row first, job rows next and end rows last. Within each group, filled rows come before empty
 * ones. Only then is the first requested sort order applied, by time, name or address. The Time,
 * Name, Address and TimeAndName helpers build the sort order arrays that SortRows takes. SortRows
 * always returns a finished list, not a lazy query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.Common.Sequence;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BusinessLogic.Sorters;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
    public static class GridSorter
    {
        public static SortOrder[] Time()
        {
            return new[] { new SortOrder("time", SortDirection.Ascending) };
        }
        public static SortOrder[] Name()
        {
            return new[] { new SortOrder("name", SortDirection.Ascending) };
        }
        public static SortOrder[] Address()
        {
            return new[] { new SortOrder("address", SortDirection.Ascending) };
        }
        /// <summary>
        /// SortRows reads only the first entry, so the name entry here has no effect on its result.
        /// </summary>
        public static SortOrder[] TimeAndName()
        {
            return new[] { new SortOrder("time", SortDirection.Ascending), new SortOrder("name", SortDirection.Ascending) };
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No checking required, framework methods, are always called with valid arguments.")]
        public static IEnumerable<ICoreObject> SortRows(IEnumerable<ICoreObject> coreRows, ICoreObject table,
                                                        SortOrder[] sortOrders)
        {
            // Null input gives null, not an empty list, so callers must check the result.
            if (coreRows == null) return null;
            if (table == null) return null;

            // Row type is the primary key, so the start and end rows keep their places whatever
            // sort is chosen.
            var rows = GetRowsOrderedByType(coreRows);
            if ((sortOrders == null) || (sortOrders.Length == 0))
            {
                // False sorts before true, so empty rows go after filled ones in each group. LINQ
                // ordering is stable, so rows that tie keep their input order.
                return rows.ThenBy(r => r.IsEmpty()).ToList<ICoreObject>();
            }

            // Only one sort order is allowed for sorting. If a second should be added, the sortAttribute has to capable to do so.
            var sortOrder = sortOrders[0];
            if (!sortOrder.AttributeName.Exists()) return rows.ThenBy(r => r.IsEmpty()).ToList<ICoreObject>();

            // The empty-row key comes before the chosen key, so empty rows stay at the bottom of
            // each group even when the chosen direction is descending.
            rows = rows.ThenBy(r => r.IsEmpty());

            var addressTypeConverter = Ioc.Resolve<AddressTypeConverter>();
            // Lower-casing makes the match case-insensitive, so "Time" selects the time case.
            switch (sortOrder.AttributeName.ToLowerInvariant())
            {
                case "time":
                    // Direction is handled inside TimeComparer, which is why ThenBy is used for
                    // both directions.
                    return rows.ThenBy(r => r.GetAttributes<ISequenceRow>(), new TimeComparer(sortOrder.Direction)).ToList<ICoreObject>();

                case "name":
                    if (sortOrder.Direction == SortDirection.Ascending)
                        return rows.ThenBy(r => r.GetAttributes<IAddress>().Tag).ToList<ICoreObject>();
                    return rows.ThenByDescending(r => r.GetAttributes<IAddress>().Tag).ToList<ICoreObject>();

                case "address":
                        // The key is a pair made of the address and its converted text, and
                        // AddressComparer gets the direction.
                        return rows.ThenBy(r => new object[]
                                                        {
                                                            r.GetAttributes<IAddress>(),
                                                            addressTypeConverter.ConvertToString(
                                                                r.GetAttributes<IAddress>())
                                                        }, new AddressComparer(sortOrder.Direction))
                            .ToList<ICoreObject>();

                default:
                    // An unknown attribute name keeps only the type and empty-row ordering.
                    return rows.ToList<ICoreObject>();
            }
        }

        /// <summary>
        /// Gets Rows ordered first by type. StartRow than normal rows than EndRow.
        /// </summary>
        /// <param name="rows">The rows that should be sorted by type.</param>
        /// <returns></returns>
        private static IOrderedEnumerable<ICoreObject> GetRowsOrderedByType(IEnumerable<ICoreObject> rows)
        {
            // The int values are Start 0, Job 1 and End 2, so rows [Job A, End, Start, Job B]
            // become [Start, Job A, Job B, End].
            return rows.OrderBy(r => (int)GetRowType(r));
        }

        /// <summary>
        /// Gets the type of the row. Start = 0, Job = 1, End = 2.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private static RowType GetRowType(ICoreObject row)
        {
            var sequenceRow = row.GetAttributes<ISequenceRow>();
            // The start check comes first, so a Start_Sequence action is never classed as an end
            // row.
            if (sequenceRow.Action == ActionType.Start_Sequence) return RowType.Start;
            if (sequenceRow.Action.IsEndRow()) return RowType.End;
            return RowType.Job;
        }

        /// <summary>
        /// The declaration order sets the sort position of each row type, so reordering these
        /// members moves the rows.
        /// </summary>
        private enum RowType
        {
            Start,
            Job,
            End
        }
    }
}

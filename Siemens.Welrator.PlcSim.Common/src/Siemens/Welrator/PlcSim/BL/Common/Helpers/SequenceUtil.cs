/*
 * Reads the rows linked to a sequence table under "SequenceRows" and derives times from them.
 * FindEndTimeOfLastRow returns the Time of the earliest end-type row among the non-empty rows, and
 * GetLastJobTime returns the highest Time among job rows.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.Common.Sequence;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.Common.Helpers
{

    public static class SequenceUtil
    {
        public static int FindEndTimeOfLastRow(ICoreObject coreObject)
        {
            ISequenceRow currentRow;
            using (var currentCoreRows = coreObject.GetLinkedObjects("SequenceRows", default(GetLinkedObjectsFlags)))
            {
                // OrderBy is stable, so rows with equal Time keep their link order. With the
                // ascending order, the earliest end row wins: Stop_Sequence at 500 and
                // Repeat_Sequence at 800 give 500.
                var sortedRows = GetSortedRowsBasedOnTime(currentCoreRows.Cast<ICoreObject>().Where(x => !x.IsEmpty()))
                                                                         .Select(r => r.GetAttributes<ISequenceRow>());

                foreach (var sequeceRow in sortedRows)
                {
                    currentRow = sequeceRow;

                    if (currentRow.Action == ActionType.Stop_Sequence
                            || currentRow.Action == ActionType.Continuous_Sequence
                            || currentRow.Action == ActionType.Repeat_Sequence)
                    {
                        return currentRow.Time;
                    }
                }
            }
            // Also returned when the table has no rows at all.
            return 0;
        }

        public static IOrderedEnumerable<ICoreObject> GetSortedRowsBasedOnTime(IEnumerable<ICoreObject> coreRows)
        {
            //LINQ to handle the sorting of rows rather than a direct approach of using insert to insert
            //the rows in proper time order 
            return coreRows.OrderBy(r => r.GetAttributes<ISequenceRow>().Time);
        }

        public static int? GetLastJobTime(this ICoreObject sequenceTable)
        {
            using (var coreRows = sequenceTable.GetLinkedObjects("SequenceRows", default(GetLinkedObjectsFlags)))
            {
                // Max over int? gives null when there is no job row, for example in a table with
                // only Start_Sequence and Stop_Sequence. Empty rows are not filtered out here.
                return coreRows.Cast<ICoreObject>().Select(r => r.GetAttributes<ISequenceRow>()).Where(r => r.Action.IsJobRow()).Max(r => (int?)r.Time);
            }
        }
    }
}

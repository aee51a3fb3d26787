namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.Common.Helpers;
    using Siemens.Welrator.PlcSim.Common;

    public class TimeService
    {
        public TimeService()
        {
            this.RegisterSingleton();
        }

        /// <summary>
        /// Returns the later of the last row's end time and the last job time, and reports whether
        /// 50 ms should still be added. A null job time counts as 0 in the comparison; if the row
        /// end time is not later, the result is null and the addition stays requested.
        /// </summary>
        private int? GetRightTime(ICoreObject sequenceTable, out bool addAdditionalTime)
        {
            addAdditionalTime = true;
            int timeOfLastRow = SequenceUtil.FindEndTimeOfLastRow(sequenceTable);

            int? jobtime = SequenceUtil.GetLastJobTime(sequenceTable);

            if (timeOfLastRow > (jobtime ?? 0))
            {
                addAdditionalTime = false;
            }

            return timeOfLastRow > (jobtime ?? 0) ? timeOfLastRow : jobtime;
        }

        private int GetDefaultTimeWhenActionTypeHasBeenChanged(ICoreObject sequenceTable)
        {
            // Example: a row ending at 1200 with a job at 1000 gives 1200 unchanged. A job at 1300
            // gives 1350. No times at all give 50.
            int rightTime = GetRightTime(sequenceTable, out var addAdditionalTime) ?? 0;
            if (!addAdditionalTime)
            {
                return rightTime;
            }

            try
            {
                // The sum is computed in long so it cannot wrap. A result above int.MaxValue
                // throws on the checked cast and yields 0.
                return checked((int)(rightTime + 50L));
            }
            catch (System.OverflowException)
            {
                return 0;
            }
        }

        public int GetDefaultTime(ICoreObject sequenceTable)
        {
            return this.GetDefaultTimeWhenActionTypeHasBeenChanged(sequenceTable);
        }
    }
}

/*
 * Supplies an ISequenceRow with no core object behind it: CoreObject is always null, the
 * constructor fills only the three time fields, and every other property is a plain settable value
 * that starts at its type's default.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using System;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

    public class SequenceRowNonCoreObject : ISequenceRow
    {
        /// <summary>
        /// Only milliseconds is required; by default the time is marked valid and no invalid-time
        /// text is kept, so new SequenceRowNonCoreObject(250) gives a valid 250 ms row.
        /// </summary>
        public SequenceRowNonCoreObject(int milliseconds, bool timeIsValid = true, string invalidTime = null)
        {
            this.Time = milliseconds;
            this.TimeIsValid = timeIsValid;
            this.InvalidTime = invalidTime;
        }

        /// <summary>
        /// Does nothing, so calling it leaves every property at whatever value was last set.
        /// </summary>
        public void ResetToDefaultValues()
        {
        }

        public ICoreObject CoreObject => null;

        public ActionType Action { get; set; }

        public string Address { get; set; }

        public bool Empty { get; set; }

        public bool HasConflictingAddress { get; set; }

        public string InvalidTime { get; set; }

        public bool LastRow { get; set; }

        public string Name { get; set; }

        public CoreBlob Parameter { get; set; }

        public bool RunningStep { get; set; }

        public int Time { get; set; }

        public bool TimeIsValid { get; set; }

        public UnitType Unit { get; set; }

        public bool Valid { get; set; }
    }
}

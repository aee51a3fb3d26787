/*
 * Computes the time for a filled row as the source row's time plus repetitionCount steps of the
 * parent sequence's automatic time increment. The result never goes below zero and is written as a
 * new time value through the setAttribute delegate.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public class AutoFillTime
    {
        private Action<string, object> SetAttribute;

        public AutoFillTime(Action<string, object> setAttribute)
        {
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source, int repetitionCount)
        {
            var time = source?.GetAttribute("Time") as ISequenceRow;
            if (time == null)
            {
                return;
            }
            // A time marked invalid is not extended, and the fill writes nothing.
            if (!string.IsNullOrEmpty(time.InvalidTime))
            {
                return;
            }
            var currentTime = GetTimeInterval(source);
            // Example: a time of 1000 with a 500 ms step and count 3 gives 2500; count -3 gives
            // -500, which is clamped to 0 below.
            var newTimeValue = time.Time + repetitionCount * currentTime;
            if (newTimeValue < 0)
            {
                newTimeValue = 0;
            }

            SetAttribute("Time", new SequenceRowNonCoreObject(newTimeValue, true, null));
        }
        
        /// <summary>
        /// Reads the step, in milliseconds, from the AutomaticTimeIncrement logic of the parent of
        /// the row's core object.
        /// </summary>
        private static int GetTimeInterval(IDomainGridObject source)
        {
            var sequenceRowCoreObject = source.GetSequenceRowCoreObject();
            var coreObject = sequenceRowCoreObject.GetParent();
            var time = AutomaticTimeIncrement.GetBl(coreObject);
            var result = time.GetMilliseconds();

            return result;
        }
    }
}

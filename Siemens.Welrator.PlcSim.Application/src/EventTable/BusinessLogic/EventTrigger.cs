/*
 * Decides whether events may be fired against the simulated CPU, and fires one event row on
 * request. The row is deserialized from its core object and triggered on the current value of the
 * compact object, and the returned code goes into the shared trigger result store that the table
 * reads.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using PlcSim.Interproc;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal class EventTrigger
    {
        private readonly Compact          Compact;
        private readonly FullViewService  FullView;
        private readonly TriggerResults   TriggerResults;

        public EventTrigger(Compact compact, FullViewService fullView, TriggerResults triggerResults)
        {
            Compact = compact;
            FullView = fullView;
            TriggerResults = triggerResults;
        }

        /// <summary>
        /// Triggering needs the CPU powered on and in either RUN or STARTUP mode; any other
        /// operating mode blocks it.
        /// </summary>
        public bool CanTrigger()
        {
            bool GoneOnlineOrGoneOnlinePartial = FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_RUN || FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STARTUP;

            return FullView.CpuIsPoweredOn && GoneOnlineOrGoneOnlinePartial;
        }

        public void Trigger(ICoreObject eventCoreObject)
        {
            var eventRow = eventCoreObject.GetAttributes<IEventData>().DeserializeRow();

            // The result code is recorded instead of being returned, so callers read it later
            // through TriggerResults.
            var code = eventRow.Trigger(Compact.Current);
            
            TriggerResults.SetTriggerResult(eventCoreObject, code);
        }
    }
}

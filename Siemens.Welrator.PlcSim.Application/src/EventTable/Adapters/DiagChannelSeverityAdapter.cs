/*
 * Presents a ChannelEvent's Severity as a choice among localized names. EnumAdapterBase receives
 * the property name and data access, and Value reads and writes the model field directly.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelSeverityAdapter : EnumAdapterBase<ChannelEvent, EventSeverity>
    {
        public DiagChannelSeverityAdapter(ChannelEvent model, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.Severity), dataAccess)
        {
        }

        /// <summary>
        /// Rebuilt on every read. It lists Failure, MaintenanceRequired and MaintenanceDemanded, so
        /// any other EventSeverity value has no text entry here.
        /// </summary>
        protected override Dictionary<EventSeverity, MultiLanguageString> StringMappings => new Dictionary<EventSeverity, MultiLanguageString>
        {
            {EventSeverity.Failure, MultiLanguage.Load(()=>Resources.FailureText)},
            {EventSeverity.MaintenanceRequired, MultiLanguage.Load(()=>Resources.MaintenanceRequiredText)},
            {EventSeverity.MaintenanceDemanded, MultiLanguage.Load(()=>Resources.MaintenanceDemandedText)},
        };

        protected override EventSeverity Value
        {
            get => Model.Severity;
            set => Model.Severity = value;
        }
    }
}

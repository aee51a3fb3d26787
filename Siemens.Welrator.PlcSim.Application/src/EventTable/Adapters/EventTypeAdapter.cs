/*
 * Lets the user choose which kind of event a row holds. The selectable texts come from
 * StringMappings, and the current choice is read from the row's EventCase. Choosing a different
 * kind fills the row with a default event of that kind built by RowFactory. The adapter listens to
 * the row's EventTypeChanged event so the cell refreshes when the type changes elsewhere, and
 * Dispose removes that handler before disposing the base.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class EventTypeAdapter : EnumAdapterBase<EventRow, EventRow.EventOneofCase>
    {
        /// <summary>
        /// Supplies the default sub-events that the Value setter places into the row.
        /// </summary>
        private readonly RowFactory RowFactory = new RowFactory();

        /// <summary>
        /// A new dictionary is built on every get, covering five cases. None is shown as the prompt
        /// for adding a new event rather than as an event type.
        /// </summary>
        protected override Dictionary<EventRow.EventOneofCase, MultiLanguageString> StringMappings
        {
            get
            {
                return new Dictionary<EventRow.EventOneofCase, MultiLanguageString>
                {
                    {
                        EventRow.EventOneofCase.None,
                        MultiLanguage.Load(() => Resources.AddNewEventPrompt)
                    },
                    {
                        EventRow.EventOneofCase.PullOrPlugEvent,
                        MultiLanguage.Load(() => Resources.PullOrPlugOptionText)
                    },
                    {
                        EventRow.EventOneofCase.RackOrStationFaultEvent,
                        MultiLanguage.Load(() => Resources.RackOrStationFaultOptionText)
                    },
                    {
                        EventRow.EventOneofCase.HardwareInterrupt,
                        MultiLanguage.Load(() => Resources.HardwareInterruptOptionText)
                    },
                    {
                        EventRow.EventOneofCase.DiagnosticErrorInterrupt,
                        MultiLanguage.Load(() => Resources.DiagnosticErrorInterruptOptionText)
                    }
                };
            }
        }

        protected override EventRow.EventOneofCase Value
        {
            get
            {
                return base.Model.EventCase;
            }

            set
            {
                // Picking the type the row already has does nothing. This keeps an existing event
                // and its edited fields from being replaced by defaults.
                if (value != base.Model.EventCase)
                {
                    // Assigning one member of the protobuf oneof switches EventCase to that
                    // member. For example, setting HardwareInterrupt while the row holds
                    // PullOrPlugEvent drops the pull/plug data and leaves EventCase as
                    // HardwareInterrupt. None, or any case not listed, falls to default and leaves
                    // the row unchanged.
                    switch (value)
                    {
                        default:
                            return;
                        case EventRow.EventOneofCase.PullOrPlugEvent:
                            base.Model.PullOrPlugEvent = RowFactory.CreateDefaultPullOrPlugEvent();
                            return;
                        case EventRow.EventOneofCase.HardwareInterrupt:
                            base.Model.HardwareInterrupt = RowFactory.CreateDefaultHardwareInterrupt();
                            return;
                        case EventRow.EventOneofCase.RackOrStationFaultEvent:
                            base.Model.RackOrStationFaultEvent = RowFactory.CreateDefaultRackOrStationFaultEvent();
                            return;
                        case EventRow.EventOneofCase.DiagnosticErrorInterrupt:
                            base.Model.DiagnosticErrorInterrupt = RowFactory.CreateDefaultDiagnosticErrorInterrupt();
                            return;
                    }
                }
            }
        }

        protected override MultiLanguageString GetUndoDescription(string convertedValue)
        {
            // The undo text is formatted from the ChangeEventTypeDescription resource with two
            // arguments: the literal "EventType" and the converted display value.
            return new MultiLanguageString(Resources.ChangeEventTypeDescription, new object[2] { "EventType", convertedValue });
        }

        public EventTypeAdapter(IEventDataAccess dataAccess)
            : base(dataAccess.EventRow, "EventCase", dataAccess)
        {
            // From here on, FirePropertyChanged runs whenever the model raises EventTypeChanged.
            base.Model.EventTypeChanged += new System.Action(FirePropertyChanged);
        }

        public override void Dispose()
        {
            // A fresh delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor. The removal happens before base.Dispose runs.
            base.Model.EventTypeChanged -= new System.Action(FirePropertyChanged);
            base.Dispose();
        }
    }
}

/*
 * Binds the Direction of a ChannelEvent to the event table as an enum value. It passes the
 * property name and data access to EnumAdapterBase, and Value reads and writes the model field
 * directly.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Automation.Basics;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelDirectionAdapter : EnumAdapterBase<ChannelEvent, EventDirection>
    {
        public DiagChannelDirectionAdapter(ChannelEvent model, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.Direction), dataAccess)
        {
        }

        /// <summary>
        /// A new dictionary is built on every read. Only Incoming and Outgoing get display texts,
        /// and each text is loaded from resources through a lambda.
        /// </summary>
        protected override Dictionary<EventDirection, MultiLanguageString> StringMappings => new Dictionary<EventDirection, MultiLanguageString>
        {
            {EventDirection.Incoming, MultiLanguage.Load(()=>Resources.IncomingText)},
            {EventDirection.Outgoing, MultiLanguage.Load(()=>Resources.OutgoingText)},
        };

        protected override EventDirection Value
        {
            get => Model.Direction;
            set => Model.Direction = value;
        }
    }
}

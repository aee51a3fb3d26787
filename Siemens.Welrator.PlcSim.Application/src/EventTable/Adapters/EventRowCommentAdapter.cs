/*
 * Exposes the free-text Comment of the event row held by the data access as an event-table
 * property named "Comment".
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class EventRowCommentAdapter : EventAdapterBase<EventRow, string>
    {
        protected override string Value
        {
            get
            {
                return base.Model.Comment;
            }

            set
            {
                base.Model.Comment = value;
            }
        }

        /// <summary>
        /// The row is read from dataAccess.EventRow once, when the base constructor is called, and
        /// no separate model argument is taken.
        /// </summary>
        public EventRowCommentAdapter(IEventDataAccess dataAccess)
            : base(dataAccess.EventRow, "Comment", dataAccess)
        {
        }
    }
}

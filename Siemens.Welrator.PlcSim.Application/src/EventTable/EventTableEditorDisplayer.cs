/*
 * Passes the view name "EventTableView" to the EditorDisplayer base constructor and adds no
 * behavior of its own.
 */
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Util;

namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    [UsedImplicitly]
    internal class EventTableEditorDisplayer : EditorDisplayer
    {
        public EventTableEditorDisplayer() : base("EventTableView")
        {
        }
    }
}

/*
 * String ids for event table commands, kept as constants so each command has one shared key, and
 * every value starts with "EventTable.". They pair add and insert forms for events and channels,
 * plus triggering one event or the selected events.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    internal static class CommandIds
    {
        public const string AddCommand = "EventTable.Add";

        public const string InsertCommand = "EventTable.Insert";

        public const string AddNewEventCommand = "EventTable.AddNewEvent";

        public const string InsertNewEventCommand = "EventTable.InsertNewEvent";

        public const string AddNewChannelCommand = "EventTable.AddNewChannel";

        public const string InsertNewChannelCommand = "EventTable.InsertNewChannel";

        public const string TriggerSingleEventCommand = "EventTable.TriggerSingleEvent";

        public const string TriggerSelectedEventsCommand = "EventTable.TriggerSelectedEvents";
    }
}

/*
 * Defines the string keys that identify the event table's five grid columns, plus an array listing
 * all five in the same order the event table view builds its columns.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    internal static class ColumnIds
    {
        public const string InfoColumn = "EventTable.InfoColumn";
        public const string EventColumn = "EventTable.EventColumn";
        public const string ParameterColumn = "EventTable.ParameterColumn";
        public const string TriggerColumn = "EventTable.TriggerColumn";
        public const string CommentColumn = "EventTable.CommentColumn";

        public static string[] All = 
        {
            InfoColumn,
            EventColumn,
            ParameterColumn,
            TriggerColumn,
            CommentColumn
        };
    }
}

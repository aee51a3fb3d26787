/*
 * Collects the string ids for the simulation table editor, view, columns, slider bounds and
 * commands, and builds the ordered column list from them.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
   internal static class SimTableIds
   {
      public const string Editor = "SimTableEditor";

      public const string View = "SimTableView";

      public const string StatusColumn = "SimTable.StatusColumn";

      public const string NameColumn = "SimTable.NameColumn";

      public const string AddressColumn = "SimTable.AddressColumn";

      public const string FormatColumn = "SimTable.FormatColumn";

      public const string ValueColumn = "SimTable.ValueColumn";

      /// <summary>
      /// Used as a prefix: Columns appends the digits 0 to 7, giving eight ids such as
      /// SimTable.MonitorBitColumn3.
      /// </summary>
      public const string MonitorBitColumn = "SimTable.MonitorBitColumn";

      public const string ModifyValueColumn = "SimTable.ModifyValueColumn";

      public const string ModifyEnabledColumn = "SimTable.ModifyEnabledColumn";

      public const string ModifyWarningColumn = "SimTable.ModifyWarningColumn";

      public const string CommentColumn = "SimTable.CommentColumn";

      public const string SliderMin = "SimTable.SliderMin";

      public const string SliderMax = "SimTable.SliderMax";

      public const string InsertNewRowCommand = "SimTable.InsertNewRow";

      public const string AddNewRowCommand = "SimTable.AddNewRow";

      public const string ModifyCommand = "SimTable.Modify";

      public const string EnableMemoryOperationsCommand = "SimTable.EnableMemoryOperations";

      public const string OnlineStatusCommand = "SimTable.OnlineStatus";

      /// <summary>
      /// These two command ids carry their own prefixes and do not start with "SimTable." like the
      /// other commands.
      /// </summary>
      public const string ShowExportDialogCommand = "PlcSim.SimTable.ShowExportDialog";

      public const string FillValuesCommand = "UI.PlcSim.SimTable.FillValues";

      /// <summary>
      /// Holds 18 ids in display order: name, address, format, value, the eight monitor bits, three
      /// modify columns, comment and the two slider bounds; StatusColumn is not part of it.
      /// </summary>
      public static readonly string[] Columns =
      {
         NameColumn, AddressColumn, FormatColumn,
         ValueColumn,
         MonitorBitColumn + "0", MonitorBitColumn + "1", MonitorBitColumn + "2", MonitorBitColumn + "3",
         MonitorBitColumn + "4",
         MonitorBitColumn + "5", MonitorBitColumn + "6", MonitorBitColumn + "7",
         ModifyValueColumn, ModifyEnabledColumn, ModifyWarningColumn,
         CommentColumn, SliderMin, SliderMax
      };
   }
}

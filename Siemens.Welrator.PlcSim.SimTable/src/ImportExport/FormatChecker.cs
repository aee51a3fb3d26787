namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.BL.VariableService;

    /// <summary>
    /// Classifies imported column names, mostly by substring. ReadActionType maps every key other
    /// than Set_to_Value, including null or empty, to Toggle. IsStringColumn is true for any name
    /// that is not a format, monitor-bit or modify-warning column.
    /// </summary>
    public static class FormatChecker
    {
        /// <summary>
        /// Converts a key into an action type.
        /// </summary>
        public static ActionType ReadActionType(string key) => key == Common.Constants.ActionCode.Set_to_Value
                ? ActionType.Set_to_Value
                : ActionType.Set_to_Frequency;

        /// <summary>
        /// Checks if an attribute is a "ModifyWarning"
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns> A boolean check if the attribute is a "ModifyWarning" column.</returns>
        public static bool IsModifyWarning(string attrib)
        {
            // Contains is ordinal and case-sensitive, and a null name throws.
            return attrib.Contains(nameof(IMonitorValue.ModifyWarning));
        }

        /// <summary>
        /// Checks if an attribute is a "Format" column
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns> A boolean check if the attribute is a "Format" column.</returns>
        public static bool IsFormatColumn(string attrib)
        {
            // Any name containing "Format" matches, for example "SimTable.FormatColumn" from the
            // tag-list mapping.
            return attrib.Contains("Format");
        }

        /// <summary>
        /// Checks if an attribute is an "Action" column
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns>A boolean check if the attribute is an "Action" column.</returns>
        public static bool IsAction(string attrib) => attrib == nameof(IModifyValue.Action);

        /// <summary>
        /// Checks if an attribute is a "Monitor Bit" column
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns>A boolean check if the attribute is a "Monitor Bit" column.</returns>
        public static bool IsValueBit(string attrib)
        {
            // Matches by substring, so any longer name that includes the monitor-bit member name
            // also counts.
            return attrib.Contains(nameof(IMonitorValue.MonitorBit));
        }
        /// <summary>
        /// Checks if an attribute is an "Address" column
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns>A boolean check if the attribute is an "Address" column.</returns>
        public static bool IsAddress(string attrib)
        {
            // Both "Logical Address" and "SimTable.AddressColumn" match this check.
            return attrib.Contains("Address");
        }

        /// <summary>
        /// Checks if an attribute is a valid column
        /// </summary>
        /// <param name="attrib"> Name of the attribute that might have been imported.</param>
        /// <returns>A boolean check if the attribute is a valid column.</returns>
        public static bool IsStringColumn(string attrib)
            => !IsFormatColumn(attrib)
                && !IsValueBit(attrib)
                && !IsModifyWarning(attrib);
    }
}

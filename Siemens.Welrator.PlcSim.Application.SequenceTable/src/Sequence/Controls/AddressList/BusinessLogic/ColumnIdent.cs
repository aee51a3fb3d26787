/*
 * Supplies the localized column header strings, which also serve as the property names for the
 * checkbox, address and name columns.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic
{
    public static class ColumnIdent
    {
        public static string CheckBoxColumn => Resource.ColumnHeader_CheckBox;
        public static string AddressColumn => Resource.ColumnHeader_Address;
        public static string TagNameColumn => Resource.ColumnHeader_Name;
    }
}

using System;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    public partial class AddressAndTagParser
    {
        /// <summary>
        /// Trys to parse the area of the address ("M", "I"/"E", "Q"/"A", "DB", "T", "C"/"Z") and whether it is a
        /// peripheral access, given as a leading "P" ("PIW4") or a trailing ":P" ("IW4:P"). This also removes the parsed
        /// data from the string.
        /// </summary>
        private static bool TryParseArea(ref string address, out ObjectModel.Model.Area area, out bool isPeripheral)
        {
            area = ObjectModel.Model.Area.Memory;
            isPeripheral = address.EndsWith(":P", StringComparison.OrdinalIgnoreCase);
            if (isPeripheral)
            {
                address = address.Substring(0, address.Length - 2);
            }
            else if (address.StartsWith("P", StringComparison.OrdinalIgnoreCase) && address.Length > 1 && AreaLookup.ContainsKey(address.Substring(1, 1)))
            {
                isPeripheral = true;
                address = address.Substring(1);
            }

            string rest = address;
            string key = AreaLookup.Keys.OrderByDescending(k => k.Length).FirstOrDefault(k => rest.StartsWith(k, StringComparison.Ordinal));
            if (key == null)
            {
                return false;
            }

            area = AreaLookup[key];
            address = address.Substring(key.Length);
            return true;
        }
    }
}

/*
 * Resolves text ids of the form library-GUID:key, optionally with a leading extra part, against
 * the DcbTextTable of the library DcbTypeCatalog finds for that GUID. Returns null whenever the id
 * cannot be resolved.
 */
using System;
using System.Globalization;

using Siemens.Automation.Basics;

using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ResourceManagement
{
    /// <summary />
    internal class DcbResourceProvider : AbstractDlcBase, IMultiLanguageStringProvider
    {
        /// <see cref="Siemens.Automation.Basics.IMultiLanguageStringProvider.GetString(System.String,System.Globalization.CultureInfo)" />
        public string GetString(string stringId, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(stringId))
            {
                return null;
            }

            // Ids without a colon are not looked up and fall through to null.
            if (stringId.Contains(":"))
            {
                // Two parts: "PortConnectionColor:Black"
                //   or
                // Three parts: "Siemens.MC.Drives.Dcc.BasicDrives:066dd3a8-1be2-4385-bb9d-7a9cf072cd7f:PortConnectionColor:Black"
                var parts = stringId.Split(new[] { ':' });

                // Four or more parts, such as a key that itself contains a colon, give null.
                if (parts.Length != 2 && parts.Length != 3)
                {
                    return null;
                }

                // Picks where the GUID sits. Two parts give 2 % 2 = 0, so parts[0] is the GUID and
                // parts[1] the key. Three parts give 3 % 2 = 1, so the first part is skipped.
                int keyIndex = parts.Length % 2;
                Guid library;

                if (Guid.TryParse(parts[keyIndex], out library))
                {
                    var dcbLibrary = DcbTypeCatalog.FindLibraryByGuid(library);
                    // An unknown GUID yields null through the null-conditional.
                    return dcbLibrary?.DcbTextTable.GetString(parts[keyIndex + 1], culture);
                }
            }

            return null;
        }
    }
}

/*
 * Converts library licence ids into paper licence values by moving them onto a range that starts
 * at 101. Id 0 means no licence, and such entries are left out of the converted lists.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    using System;
    using System.Collections.Generic;

    internal static class DcbLicIdToPaperLicenceIdConverter
    {
        private const UInt32 FirstLibraryPaperLicenceId = 101;

        public static DccPaperLicenceTypes ConvertToPaperLicenceId(UInt32 libLicId)
        {
            if (libLicId < 1)
            {
                return DccPaperLicenceTypes.NoLicenceRequested;
            }

            // Id 1 maps to 101 and id 3 maps to 101 + 2 = 103. The result is a plain cast into
            // DccPaperLicenceTypes.
            return (DccPaperLicenceTypes)(FirstLibraryPaperLicenceId + (libLicId - 1));
        }

        public static List<DccPaperLicenceTypes> ConvertToPaperLicenceIdList(List<UInt32> libLicIds)
        {
            List<DccPaperLicenceTypes> paperLicIds = new List<DccPaperLicenceTypes>();
            foreach (UInt32 licId in libLicIds)
            {
                DccPaperLicenceTypes paperLicId = ConvertToPaperLicenceId(licId);
                // Zero ids are dropped. The remaining values keep their input order, and
                // duplicates are kept.
                if (paperLicId != DccPaperLicenceTypes.NoLicenceRequested)
                {
                    paperLicIds.Add(paperLicId);
                }
            }

            return paperLicIds;
        }
    }
}

/*
 * Decides whether an imported file's format version is unusable for Gen2. A null version is
 * rejected, and so is anything outside three accepted ranges.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Constants;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Import;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.Import
{
    internal class ImportVersionProviderGen2 : ImportVersionProviderBase
    {
        public override bool IsIncompatibleFormatVersion(Version importedFileFormatVersion)
        {
            if (importedFileFormatVersion == null)
            {
                return true;
            }

            // This range compares Major alone, so any minor, build or revision is accepted from
            // the KHP Gen2 major up to, but not including, the plain Gen3 major.
            if (importedFileFormatVersion.Major < ImportExportVersions.s_XmlFormatVersionForPlainGen3.Major &&
                importedFileFormatVersion.Major >= ImportExportVersions.s_XmlFormatVersionForKhpGen2.Major)
            {
                return false; // Compatible
            }

            // These two ranges use full Version ordering and run from the minimum expected version
            // to plain Gen2, then from plain Gen2 to KHP Gen2. Each lower bound is inclusive.
            if ((importedFileFormatVersion >= ImportExportVersions.s_XmlFormatVersionForPlainGen2 &&
                importedFileFormatVersion < ImportExportVersions.s_XmlFormatVersionForKhpGen2))
            {
                return false; // Compatible
            }

            if (importedFileFormatVersion >= ImportExportVersions.s_XmlFormatVersionMinimumExpected && 
                importedFileFormatVersion < ImportExportVersions.s_XmlFormatVersionForPlainGen2)
            {
                return false; // Compatible
            }

            return true; // InCompatible
        }
    }
}

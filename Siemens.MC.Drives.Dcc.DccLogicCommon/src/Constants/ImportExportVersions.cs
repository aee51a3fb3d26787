using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Constants
{
    /// <summary>
    /// Ordered versions: 2.0 minimum, 2.2 plain gen 2, 3.0 KHP gen 2, 4.0 gen 3, and 5.0, which is
    /// not used for gen 3.
    /// </summary>
    public static class ImportExportVersions
    {
        /// <summary>
        /// xml format version as expected at import and written as version to export
        /// this version shall be incremented, once a new format change is added
        /// The version is used to check if transformations of the imported xml content are required
        /// </summary>
        public static readonly Version s_XmlFormatVersionMinimumExpected = new Version(2, 0);

        /// <summary>
        /// Xml format versions smaller than this value require transformations of the imported xml content
        /// Version is inclusive
        /// </summary>
        public static readonly Version s_XmlFormatVersionTillTransformationIsRequired = new Version(2, 2);

        /// <summary>
        /// Charts without KHP blocks are exported with this xml format version
        /// </summary>
        public static readonly Version s_XmlFormatVersionForPlainGen2 = new Version(2, 2);

        //This constant is introduced to avoid multiple version mismatch problems between import and export.
        //xml-format-version for generation 2 (6.1, 5.2)

        /// <summary>
        /// Charts with KHP blocks are exported with this xml format version
        /// </summary>
        public static readonly Version s_XmlFormatVersionForKhpGen2 = new Version(3, 0);

        /// <summary>
        /// Xml format version for generation 3 (6.2), valid for both plain charts and KHP-containing charts
        /// </summary>
        public static readonly Version s_XmlFormatVersionForPlainGen3 = new Version(4, 0);

        /// <summary>
        /// Xml format version for generation 3 (6.2), disallowing KHP-containing charts, not used in 6.2 SP2 anymore, as the format version was already used for a different export purpose in 5.2 - update process
        /// </summary>
        public static readonly Version s_XmlFormatVersionGen3NotAllowed = new Version(5, 0);
    }
}

/*
 * Picks the export format version for Gen2 charts. The KHP Gen2 version is used when the flag
 * given to the base constructor says KHP charts are contained, and the plain Gen2 version
 * otherwise. Both values come from the shared ImportExportVersions constants.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Constants;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Export;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.Export
{
    /// <summary>
    /// This class provides the export format version
    /// according to current generation.
    /// </summary>
    internal class ExportVersionProviderGen2 : ExportVersionProviderBase
    {
        public ExportVersionProviderGen2(bool containsKhpCharts) : base(containsKhpCharts)
        {
        }

        public override Version GetExportVersion()
        {
            if (m_ContainsKhpChart)
            {
                return ImportExportVersions.s_XmlFormatVersionForKhpGen2;
            }
            else
            {
                return ImportExportVersions.s_XmlFormatVersionForPlainGen2;
            }
        }
    }
}

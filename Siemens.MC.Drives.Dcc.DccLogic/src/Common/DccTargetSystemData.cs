/*
 * Holds target options for automatic publishing and protected-chart insertion indices. The skip
 * list is created on first read; the dictionary stays null until it is set.
 */
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal class DccTargetSystemData
    {
        private List<ushort> m_SkipAutomaticPublishParameters;

        internal List<ushort> SkipAutomaticPublishParameters => m_SkipAutomaticPublishParameters ?? (m_SkipAutomaticPublishParameters = new List<ushort>());

        internal bool EschewAutomaticPublishing { get; set; }

        internal Dictionary<string, int> AdditionalProtectedChartsToInsertionIndices { get; set; }
    }
}

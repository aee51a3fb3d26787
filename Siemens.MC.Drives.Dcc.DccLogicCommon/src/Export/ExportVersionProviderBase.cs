/*
 * Base for export version providers that stores at construction whether the exported content has a
 * KHP chart, for subclasses choosing the version.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Export
{
    public abstract class ExportVersionProviderBase : IExportVersionProvider
    {
        protected readonly bool m_ContainsKhpChart;


        protected ExportVersionProviderBase(bool containsKhpChart)
        {
            m_ContainsKhpChart = containsKhpChart;
        }

        public abstract Version GetExportVersion();
    }
}

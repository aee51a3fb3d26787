/*
 * Supplies the format version to write on export.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    public interface IExportVersionProvider
    {
        Version GetExportVersion();
    }
}

using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    /// Simple importer to initiate a chart import
    /// </summary>
    public interface IChartImporter
    {
        /// <summary>
        /// Imports a chart
        /// </summary>
        /// <param name="driveObject">parent drive object of the chart</param>
        /// <param name="fullPath">Full path of the file</param>
        /// <param name="remappedParameters">Output parameter containing the parameter indexes remapped. Only valid for RenameOnconflict (else empty dictionary)</param>
        /// <returns>result of the operation</returns>
        SinamicsResult Import(ICoreObject driveObject, string fullPath, out System.Collections.Generic.Dictionary<ushort, ushort> remappedParameters);

        /// <summary>
        /// Imports a chart
        /// </summary>
        /// <param name="driveObject">parent drive object of the chart</param>
        /// <param name="fullPath">Full path of the file</param>
        /// <returns>result of the operation</returns>
        SinamicsResult Import(ICoreObject driveObject, string fullPath);
    }
}

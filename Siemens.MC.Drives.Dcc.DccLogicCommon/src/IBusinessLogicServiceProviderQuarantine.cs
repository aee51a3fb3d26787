using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// This is a temporary solution to streamline work. This interface shall be beaten to death as a whole once all factories and services
    /// have been moved to proper external libraries.
    /// </summary>
    public interface IBusinessLogicServiceProviderQuarantine : IServiceProvider
    {
        IPinDataTypeProvider CreatePinDataTypeProvider(IPin pin);

        IParameterNameFormatter CreateParameterNameFormatter();

        IBicoConnectionCreator CreateBicoConnectionCreator(IDriveObject driveObject);

        ITextProvider CreateTextProvider();

        IImportVersionProvider CreateImportVersionProvider();

        /// <summary>
        /// The KHP flag reaches the provider, matching the constructor argument of
        /// ExportVersionProviderBase.
        /// </summary>
        IExportVersionProvider CreateExportVersionProvider(bool containsKhpCharts);

        /// <summary>
        /// Takes both drive objects because copied pins are resolved against their originals in
        /// ResolveExternalBicoConnections.
        /// </summary>
        ICopyResolutionLogic CreateCopyResolutionLogic(IDriveObject sourceDriveObject, IDriveObject destinationDriveObject);
    }
}

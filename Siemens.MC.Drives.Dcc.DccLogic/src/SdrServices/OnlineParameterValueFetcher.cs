namespace Siemens.MC.Drives.Dcc.DccLogic.SdrServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
    using Siemens.MC.Drives.Dcc.Common.Tools;

    /// <summary>
    /// Provides functionality to fetch the parameter values from an online drive object
    /// </summary>
    internal static class OnlineParameterValueFetcher
    {
        /// <summary>
        /// Reads parameters requested. Blocking operation
        /// </summary>
        /// <param name="onlineDriveObjectCore">Cpre of the online drive object</param>
        /// <param name="parametersToRead">parameters to read</param>
        /// <param name="timeOutMillisecond">Timeout</param>
        /// <returns>paramValueDict of the correctly read parameters, or null if no connection is available or the operation has not terminated in given timeout</returns>
        public static Dictionary<DccParameterIdentifier, object> ReadParamsSync(ICoreObject onlineDriveObjectCore, List<DccParameterIdentifier> parametersToRead, int timeOutMillisecond = -1)
        {
            // Null means no parameter provider or no finished refresh within the timeout, unlike
            // an empty dictionary, which means nothing was read correctly.
            var readParams = OnlineParameterValueFetcher.SdrReadParamsSync(onlineDriveObjectCore, parametersToRead, timeOutMillisecond);
            if (readParams == null)
            {
                return null;
            }

            // Parameters flagged with ReadError are dropped, so the result can hold fewer entries
            // than requested. ToDictionary throws ArgumentException if two results share an
            // identifier.
            return OnlineParameterValueFetcher.RemoveParametersWithReadError(readParams).ToDccFormat();
        }

        /// <summary>
        /// Convert IEnumerable of IDccParameter to Dictionary of DccIdentifier: value
        /// </summary>
        /// <param name="correctlyReadParameters">The correctly read parameters.</param>
        /// <returns>The converted parameters.</returns>
        private static Dictionary<DccParameterIdentifier, object> ToDccFormat(this IEnumerable<IDccParameter> correctlyReadParameters)
        {
            return correctlyReadParameters.ToDictionary(p => p.DccParameterIdentifier, p => (object)p.Value);
        }

        /// <summary>
        /// Filter out non-readable parameters, in case value could not be read due to communication problems
        /// </summary>
        /// <param name="readResult">The read result.</param>
        /// <returns>IEnumerable of IDccParameter</returns>
        private static IEnumerable<IDccParameter> RemoveParametersWithReadError(IEnumerable<IDccParameter> readResult)
        {
            // Evaluated lazily; the filter runs when ToDccFormat enumerates it.
            return readResult.Where(p => !p.IsFlagSet(DccParameterInstanceFlags.ReadError));
        }

        /// <summary>
        /// Read named Online SDR parameters, blocking operation
        /// </summary>
        /// <param name="onlineDriveObjectCore">Core object of the online DO</param>
        /// <param name="parametersToRead">parameters to be read</param>
        /// <param name="timeOutMillisecond">Timeout value for the operation</param>
        /// <returns>Parameters when operation terminates in timeout, else value will be set to null</returns>
        private static IEnumerable<IDccParameter> SdrReadParamsSync(ICoreObject onlineDriveObjectCore, IEnumerable<DccParameterIdentifier> parametersToRead, int timeOutMillisecond = -1)
        {
            // The provider lookup runs through DccSyncJob.ExecuteFuncInMain.
            var paramProvider = TryGetParameterJobProvider(onlineDriveObjectCore);
            if (paramProvider == null)
            {
                return null;
            }

            var filter = new DccParameterFilter(parametersToRead);
            // The refresh must finish before the values are read back with the same filter.
            var refreshJob = paramProvider.RefreshOnlineParameterValuesSync(filter);

            // timeOutMillisecond is passed unchanged to Wait; when it expires, null is returned
            // and the refresh is not awaited further.
            if (!refreshJob.Wait(timeOutMillisecond))
            {
                return null;
            }

            // The same filter limits the result to the requested parameters; Result blocks until
            // they are available.
            return paramProvider.GetParametersSync(filter).Result;
        }

        /// <summary>
        /// Try get parameter job provider.
        /// </summary>
        /// <param name="onlineDriveObjectCore">Core object of the online DO</param>
        /// <returns>IDccParameterJobProvider or null if no connection is available</returns>
        private static IDccParameterJobProvider TryGetParameterJobProvider(ICoreObject onlineDriveObjectCore)
        {
            return DccSyncJob<IDccParameterJobProvider>.ExecuteFuncInMain(() => { return TryGetParameterJobProviderOnMain(onlineDriveObjectCore); }, "DCC param job get");
        }

        /// <summary>
        /// Try get parameter job provider on main thread.
        /// </summary>
        /// <param name="onlineDriveObjectCore">Core object of the online DO</param>
        /// <returns>IDccParameterJobProvider or null if no connection is available</returns>
        private static IDccParameterJobProvider TryGetParameterJobProviderOnMain(ICoreObject onlineDriveObjectCore)
        {
            // A dead core object gives null before any service is loaded.
            if (!Utilities.IsCoreObjectAlive(onlineDriveObjectCore))
            {
                return null;
            }

            var workingContext = Utilities.GetWorkingContextOfCoreObject(onlineDriveObjectCore);
            var sdrService = Utilities.LoadService<IDriveObjectServiceResolver>(workingContext);
            return sdrService.GetDriveObjectAs<IDccParameterJobProvider>(onlineDriveObjectCore);
        }
    }
}

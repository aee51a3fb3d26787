using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Class answering queries closely related to setting/resetting Bico-Connections.
    /// </summary>
    class BicoConnectionsQuerier
    {
        /// <summary>
        /// Constructor with device as argument.
        /// </summary>
        /// <param name="deviceCoreObject">Device.</param>
        internal BicoConnectionsQuerier(ICoreObject deviceCoreObject)
        {
            m_Device = deviceCoreObject;
            m_WorkingContext = Utilities.GetWorkingContextOfCoreObject(deviceCoreObject);
        }

        /// <summary>
        /// For a given drive object and a list of parameters, searches for sinks connected to that drive leading to the given parameters.
        /// </summary>
        /// <param name="sourceDriveObject">The drive object whose parameter are to be considered
        /// when searching for sinks connected to the given drive object.</param>
        /// <param name="sourceParameters">List of parameters whose sinks are to be retrieved.</param>
        /// <returns>A dictionary from the given source parameters pointing to dictionaries from
        /// drive objects the source parameter is connected to, to lists containing parameters which
        /// read the source parameter.</returns>
        internal Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> GetSinksConnectedTo(
            ICoreObject sourceDriveObject,
            IEnumerable<DccParameterIdentifier> sourceParameters)
        {
            // Maps raw address of communication parameters to parameter id
            Dictionary<uint, DccParameterIdentifier> sourceAddressToParamId = new Dictionary<uint, DccParameterIdentifier>();
            UDriveObject sourceUDriveObject = new UDriveObject(sourceDriveObject);
            ushort sourceDoId = sourceUDriveObject.DriveObjectId;

            // Dictionary.Add throws if sourceParameters holds the same identifier twice.
            foreach (DccParameterIdentifier id in sourceParameters)
            {
                DccBicoAddress paramAddress = new DccBicoAddress(sourceDoId, id);
                sourceAddressToParamId.Add(paramAddress.RawAddress, id);
            }

            Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> result =
                new Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>>();
            // Every source parameter gets an entry, even one with no sinks. The lookups in
            // GetSinksOnDriveObjectConnectedTo index this dictionary without checking for a
            // missing key.
            foreach (DccParameterIdentifier paramId in sourceParameters)
            {
                result.Add(paramId, new Dictionary<ICoreObject, List<IDccParameter>>());
            }

            UDevice device = new UDevice(m_Device);
            // All drive objects of the device are searched, the source drive object included.
            foreach (UDriveObject driveObject in device.DriveObjects)
            {
                GetSinksOnDriveObjectConnectedTo(driveObject, sourceAddressToParamId, result);
            }

            return result;
        }

        /// <summary>
        /// Adds each BICO sink on this drive object whose raw address matches a source address to
        /// resultContainer. Entries are grouped by source parameter and then by drive object.
        /// </summary>
        private void GetSinksOnDriveObjectConnectedTo(
            UDriveObject uDriveObject,
        Dictionary<uint, DccParameterIdentifier> sourceAddressToParamId,
        Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> resultContainer)
        {
            ICoreObject driveObjectCoreObject = uDriveObject.CoreObject;
            ushort driveObjectId = uDriveObject.DriveObjectId;

            foreach (IDccParameter parameter in BicoHandler.GetHandler(m_WorkingContext, m_Device).GatherBicoSinksFromDriveObject(uDriveObject))
            {
                // The sink's value is read as a raw BICO address, so it can be compared with the
                // addresses built from sourceDoId.
                DccBicoAddress rawAddressObj = new DccBicoAddress((uint)parameter.Value);

                // A sink that names its own drive object as DoSelf would never match a source
                // address. Replacing it with this drive object's id makes the raw address
                // comparable.
                if (DccBicoAddress.DoSelf == rawAddressObj.DriveObjectId)
                {
                    rawAddressObj.DriveObjectId = driveObjectId;
                }

                if (sourceAddressToParamId.TryGetValue(rawAddressObj.RawAddress, out DccParameterIdentifier sourceParamId))
                {
                    // A drive object entry is created only when it has at least one matching sink,
                    // so drive objects without sinks never appear in the result.
                    if (!resultContainer[sourceParamId].ContainsKey(driveObjectCoreObject))
                    {
                        resultContainer[sourceParamId].Add(driveObjectCoreObject, new List<IDccParameter>());
                    }

                    resultContainer[sourceParamId][driveObjectCoreObject].Add(parameter);
                }
            }
        }

        private readonly ICoreObject m_Device;
        private readonly IWorkingContext m_WorkingContext;
    }
}

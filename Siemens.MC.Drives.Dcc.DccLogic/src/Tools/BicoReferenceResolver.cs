namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

    /// <summary>
    /// Provides helper functions to resolve bico parameter references
    /// </summary>
    internal static class BicoReferenceResolver
    {
        /// <summary>
        /// The special drive object ID that always denotes the local drive object.
        /// </summary>
        private const ushort c_DoPartId = 63;

        /// <summary>
        /// Resolves an object into a DCC parameter.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="bicoReference">The bico parameter reference.</param>
        /// <param name="localDriveObject">The local drive object.</param>
        /// <returns>The resolved parameter.</returns>
        internal static IDccParameter GetReferencedParameter(IWorkingContext workingContext, BicoParameterReference bicoReference, UDriveObject localDriveObject)
        {
            UDriveObject partnerDriveObject = null;
            // For callers that do not need the partner drive object.
            return BicoReferenceResolver.GetReferencedParameter(workingContext, bicoReference, localDriveObject, out partnerDriveObject);
        }

        /// <summary>
        /// Resolves an object into a DCC parameter.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="bicoReference">THe bico parameters reference.</param>
        /// <param name="localDriveObject">The local drive object.</param>
        /// <param name="partnerDriveObject">The partner drive object.</param>
        /// <returns>The resolved parameter.</returns>
        internal static IDccParameter GetReferencedParameter(IWorkingContext workingContext, BicoParameterReference bicoReference, UDriveObject localDriveObject, out UDriveObject partnerDriveObject)
        {
            // The out value starts as the local drive object and stays so when the partner cannot
            // be found.
            partnerDriveObject = localDriveObject;
            if (!IsLocalDriveObjectId(bicoReference.DriveObjectId, localDriveObject.DriveObjectId))
            {
                // The partner is looked up only within the local drive object's device.
                UDriveObject partnerObject = localDriveObject.UDevice.GetDriveObjectById(bicoReference.DriveObjectId, null);
                if (partnerObject == null)
                {
                    // Null is returned when no drive object has the referenced ID.
                    return null;
                }

                partnerDriveObject = partnerObject;
            }

            // The parameter manager is built on whichever drive object owns the referenced
            // parameter.
            ParameterManager targetParameterManager = new ParameterManager(workingContext, partnerDriveObject.CoreObject);

            return targetParameterManager.GetParameter(bicoReference.ParameterIdentifier);
        }

        /// <summary>
        /// Indicates if the first ID is equal to a special ID or equal to the second ID
        /// </summary>
        /// <param name="comparableId">The source ID</param>
        /// <param name="localId">The second ID</param>
        /// <returns>True if source ID is one of the special ID or source and second ID are equal, otherwise false</returns>
        internal static bool IsLocalDriveObjectId(ushort comparableId, ushort localId)
        {
            // ID 63 always counts as local. Example: with local ID 5, references to 5 or 63
            // resolve locally, and 7 needs a partner lookup.
            return comparableId == localId || comparableId == c_DoPartId;
        }
    }
}

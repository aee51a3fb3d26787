using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Implements the business logic for rejecting the master copy of the DCC functional object.
    /// </summary>
    internal class DccRejectMasterCopyBusinessLogic : AbstractDlcBase, IRejectMasterCopyByObjectSupport
    {
        /// <summary>
        /// Checks, if the given function object (ICoreObj) is not allowed to copy as master copy
        /// and the reject reason.
        /// </summary>
        /// <param name="sourceObjects">Collection of source objects.</param>
        /// <param name="rejectionRationale">out-parameter that contains the reject reason.</param>
        /// <returns>
        /// true: to be rejected as master copy.
        /// false: not to be rejected as master copy.
        /// </returns>
        public bool Reject(IEnumerable<object> sourceObjects, out MultilingualText rejectionRationale)
        {
            Argument.VerifyNotNull(sourceObjects, "sourceObjects");

            try
            {
                // One matching object rejects the whole set. Objects that are not ICoreObject are
                // ignored, and an empty set is not rejected.
                foreach (object sourceObject in sourceObjects)
                {
                    ICoreObject frameObject = sourceObject as ICoreObject;
                    if (frameObject != null)
                    {
                        IDomainObject domainObject = Utilities.TryMapToDomainObject(frameObject);
                        bool isDomainObjectUnderSinamics = domainObject != null && TargetSystemResolver.IsDomainObjectUnderSinamics(domainObject);

                        // An object under the PNV chart container is rejected even when it does
                        // not map to a domain object.
                        if (isDomainObjectUnderSinamics || UPnvChartContainer.IsObjectUnderSinamicsPnvChartContainer(frameObject))
                        {
                            rejectionRationale = DccLogic.UI.Resources.ErrorInfo_MasterCopyNotSupported;
                            return true; // reject
                        }
                    }
                }

                rejectionRationale = null;
                return false;
            }
            catch (Exception exception) when (ExceptionHandlerForSQ.IsArgumentException(exception))
            {
                // After an argument exception the rationale is still filled in, but the copy is
                // not rejected. Other exceptions propagate to the caller.
                rejectionRationale = DccLogic.UI.Resources.ErrorInfo_MasterCopyNotSupported;
                return false; // not to reject
            }
        }
    }
}

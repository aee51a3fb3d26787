/*
 * Finishes copying a drive object's DCC content once the destination-to-source maps in the shared
 * copy hook context are filled. DoCopy acts only when the first mapped destination object is a
 * chart container. It first deletes global connections from the copied charts, then links each
 * copied non-standard block type to a local block version and library on the destination device.
 * After that it applies the chart container's NVRam step and, when a know-how protection handler
 * is set, updates the protected charts. The first failing step's result is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    internal class DriveObjectCopyHandler : ICopyHandler
    {
        /// <summary>
        /// Each private property below reads this context on every access, so values set on the
        /// context after construction are seen.
        /// </summary>
        private readonly IDccCopyHookContext m_DccCopyHookContext;

        private CopyType CopyType { get { return m_DccCopyHookContext.CopyType; } }
        private IWorkingContext WorkingContext { get { return m_DccCopyHookContext.WorkingContext; } }
        private IDictionary<IDomainObject, IDomainObject> DestToSourceDomainObjectMap { get { return m_DccCopyHookContext.DestToSourceDomainObjectMap; } }
        private ChartKhpCopyHandler ChartKhpCopyHandler { get { return m_DccCopyHookContext.ChartKhpCopyHandler; } }
        private IDictionary<UChart, UChart> DestToSourceCharts { get { return m_DccCopyHookContext.DestToSourceCharts; } }
        private KeyValuePair<UDriveObject, UDriveObject> DestinationAndSourceDriveObject { get { return m_DccCopyHookContext.DestinationAndSourceDriveObject; } }

        public DriveObjectCopyHandler(IDccCopyHookContext dccCopyHookContext)
        {
            this.m_DccCopyHookContext = dccCopyHookContext;
        }

        public void UpdateProgress()
        {
        }

        /// <summary>
        /// The map must not be empty, because First throws on an empty sequence. Only the first
        /// pair decides whether any work is done.
        /// </summary>
        public IEsResult DoCopy()
        {
            // Get the first mapping.
            KeyValuePair<IDomainObject, IDomainObject> destinationAndSource = DestToSourceDomainObjectMap.First();

            // Prepare the result object..
            IEsResult copyResult;

            // Ignore, we only copied a device.
            if (!destinationAndSource.Key.IsTypeOf(UChartContainer.TypeOaObject))
            {
                // The destination is not a chart container, so there is nothing DCC-specific to
                // adjust.
                return SinamicsResult.Ok;
            }

            // remove all global connections of all new charts which will not be adopted during copy to libraries
            CopyHandlerHelper.RemoveGlobalConnectionsFromDestinationCharts(WorkingContext, DestToSourceCharts, CopyType);

            // determine library version for all chart containers (used by this drive object)
            copyResult = AssignFunctionBlocksToDcbLibrary(WorkingContext, destinationAndSource.Key, destinationAndSource.Value);
            if (!copyResult.IsOK)
            {
                return copyResult;
            }

            // Reached only after the library assignment succeeded, so copyResult is OK here unless
            // the protection handler replaces it below.
            UChartContainer destionationObject = new UChartContainer(destinationAndSource.Key);
            destionationObject.ApplyNVRamWorkaround(WorkingContext);

            // When a protection handler exists, its result becomes the method's result in place of
            // the OK library result.
            if (ChartKhpCopyHandler != null)
            {
                copyResult = ChartKhpCopyHandler.UpdateProtectedChartsOnDriveObjectCopy();
                return copyResult;
            }

            return copyResult;
        }


        /// <summary>
        /// Pairs source and destination block types by name and rebinds each matching destination
        /// type to a block version and library. It stops at the first failure and returns OK when
        /// nothing fails, including when there are no block types.
        /// </summary>
        private IEsResult AssignFunctionBlocksToDcbLibrary(IWorkingContext workingContext,
                                                 IDomainObject destinationChartContainerDomainObject,
                                                 IDomainObject sourceChartContainerDomainObject)
        {
            UChartContainer destinationChartContainer = new UChartContainer(destinationChartContainerDomainObject);
            UChartContainer sourceChartContainer = new UChartContainer(sourceChartContainerDomainObject);

            IEnumerable<IDomainObject> destinationBlockTypes = destinationChartContainer.BlockTypes;
            IEnumerable<IDomainObject> sourceBlockTypes = sourceChartContainer.BlockTypes;

            // Dictionary.Add throws if two destination block types share a name.
            Dictionary<string, IDomainObject> destBlockTypesByName = CopyHandlerHelper.IndexBlockTypesByName(destinationBlockTypes);
            IEsResult resultSuccess = SinamicsResult.Ok;

            // for all block types of the chart container (already moved to the drive object)
            foreach (IDomainObject sourceChartObject in sourceBlockTypes)
            {
                UBlockType uSourceBlockType = new UBlockType(sourceChartObject);

                IDomainObject destinationBlockTypeObject;
                // Block types from a standard library, and source types with no same-named
                // destination type, are left unchanged.
                if (uSourceBlockType.ULibrary.OaDescriptor.IsStandardLibrary || !destBlockTypesByName.TryGetValue(uSourceBlockType.Name, out destinationBlockTypeObject))
                {
                    continue;
                }

                ICoreObject blockVersionObject = uSourceBlockType.DcbBlockVersionObject; //only the dcb library shall be changed.
                // Passed by ref, so the check may replace the version object with one found in the
                // destination container's declarations before it is assigned.
                resultSuccess = LibraryHelpers.CheckAndGetLocalBlockVersionObject(workingContext,
                                                                                  ref blockVersionObject,
                                                                                  destinationChartContainer.Declarations,
                                                                                  uSourceBlockType.Name);
                if (!resultSuccess.IsOK)
                {
                    return resultSuccess;
                }

                resultSuccess = OrgUnitResolver.AssignLibraryAndUpdate(workingContext,
                                                                       blockVersionObject,
                                                                       destinationChartContainer.DriveObject.UDevice,
                                                                       destinationBlockTypeObject);
                if (!resultSuccess.IsOK)
                {
                    return resultSuccess;
                }
            }

            return resultSuccess;
        }
    }
}

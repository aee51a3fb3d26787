/*
 * Runs a type update of an organization unit as a single write operation. It first checks that the
 * destination may update the source, and refuses to run in a multiuser local session persistence
 * context. It then opens a write context and a progress cascade. Inside them, a fixed chain of
 * visitors deletes objects and assignments, creates new objects, reconciles instances and updates
 * domain objects, each receiving the previous result. Target hooks, reference-assignment
 * restoration and status calculation follow only while that result stays null or OK, and the final
 * result goes to the write context's CommitOrAbort.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Diagnostics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.UserProjectManagement.BL;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// The class <c>TypeManagerUpdate</c> implements the UpdateType action of the type management.
    /// </summary>
    internal class TypeManagerUpdate : TypeManager
    {
        #region Fields
        /// <summary>
        /// Shared with the delete and update-domain-objects visitors, which fill it during the run.
        /// Reference assignments are restored from it near the end.
        /// </summary>
        private readonly TypeUpdateProcedure m_UpdateProcedure;
        #endregion


        #region CTOR
        /// <summary>
        /// Initializes a new instance of the <c>TypeManagerUpdate</c> class.
        /// </summary>
        /// <param name="orgUnit">The source organization unit.</param>
        /// <param name="destinationOrgUnit">The destination organization unit.</param>
        /// <param name="procedure">The procedure to apply.</param>
        public TypeManagerUpdate(OrganizationUnit orgUnit, DescriptionDestinationOrganizationUnit destinationOrgUnit,
            TypeUpdateProcedure procedure)
            : base(orgUnit, destinationOrgUnit)
        {
            m_UpdateProcedure = procedure;
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Updates the instances of the type.
        /// </summary>
        /// <returns>
        /// A EsResult-object which represents the operation result.
        /// </returns>
        public IEsResult Update()
        {
            //
            // Do checking.
            //
            IEsResult result = DestinationOrganizationUnit.CanUpdate(SourceOrganizationUnit);

            // A null check result counts as permission. Only a non-null, non-OK result stops the
            // update before anything is opened.
            if (result.IsNotNullAndNotOK())
                return result;

            IWorkingContext workingContext = SourceOrganizationUnit.WorkingContext;

            // In a multiuser local session persistence context the update is refused outright with
            // a dedicated result code.
            if (MultiuserInformation.IsLocalSessionPersistenceContext(workingContext))
                return new EsResult(ResultCode.MULTIUSER_UPDATETYPE_NOTALLOWED_IN_PERSISTENCECONTEXT);

            FunctionChartsFrame functionChartsFrame = FunctionChartsFrame.Load(workingContext);

            MultilingualText title = MultilingualTextFactory.CreateResourceBased(
                "TypeUpdateProgressTitle",
                typeof(SharedResources));

            string orgUnitDisplayName = DomainHelper.GetDisplayName(SourceOrganizationUnit);

            MultilingualText message = MultilingualTextFactory.CreateResourceBased(
                "TypeUpdateProgressMessage",
                typeof(SharedResources),
                MultilingualTextFactory.CreateStringBased(orgUnitDisplayName));

            MultilingualText detail = MultilingualTextFactory.CreateResourceBased(
                "TypeUpdateProgressDetail",
                typeof(SharedResources));

            Progress progress = new Progress(true, workingContext, title, message);

            using (OperationMonitor.WriteContext writeContext = functionChartsFrame.Monitor
                .EnterWriteContext(OperationConstraints.SkipAccessCheck, args: SourceOrganizationUnit))
            using (Progress.Cascade cascade = progress.BeginCascade())
            {
                //
                // Touch the root object anyway to check write access.
                //
                result = SourceOrganizationUnit.Touch(AccessArea.Interface);

                // A failed touch returns before any visitor runs and without reaching
                // CommitOrAbort.
                if (!result.IsOK)
                    return result;

                //
                // Start simple phases.
                //
                using (cascade.ExecutePhase(65, detail))
                using (Progress.Action block = progress.BeginAction(100))
                {
                    // Each visitor's Start runs only when the result passed in is null or OK, and
                    // otherwise returns that result unchanged. The first failure in this chain is
                    // therefore carried through to the end. The delete visitor walks the source
                    // description tree; the others start at the destination unit.
                    result = new VisitorDeleteObjects(
                        DescriptionSource,
                        functionChartsFrame,
                        m_UpdateProcedure).Start(result);

                    // Advances of 25, 10 and 40 units are spread over the 100-unit action inside
                    // the 65 percent phase.
                    block.Advance(25);

                    result = new VisitorCreateNewObjects(
                        DestinationOrganizationUnit).Start(result);

                    block.Advance(10);

                    result = new VisitorReconcileInstances(
                        DestinationOrganizationUnit).Start(result);

                    // Runs regardless of the reconcile result. The next visitor still skips itself
                    // when that result failed.
                    Context.SetNewCoreModel();

                    block.Advance(40);

                    result = new VisitorUpdateDomainObjects(
                        DescriptionSource,
                        functionChartsFrame,
                        m_UpdateProcedure).Start(result);
                }

                using (cascade.ExecutePhase(30, detail))
                {
                    //
                    // Call the HookFunctions of all variables, that were effected by the type update.
                    //
                    if (result.IsNullOrOK() && TargetSystem != null)
                    {
                        // Target hooks run only when every earlier step succeeded and a target
                        // system is registered; a null result counts as success.
                        result = TargetSystem.OnTypeUpdate(HookMode.Update, DestinationOrganizationUnit);
                    }
                }

                using (cascade.ExecutePhase(5, detail))
                {
                    if (result.IsNullOrOK())
                    {
                        // Restores the assignments that the delete visitor queued through
                        // AddAssignmentToRestore, which are those broken only by a data type
                        // mismatch. This is skipped after any failure.
                        m_UpdateProcedure.RestoreReferenceAssignments();
                    }
                }

                //
                // Calculate item status
                //
                if (result.IsNullOrOK())
                {
                    result = new VisitorCalculateStatus(DestinationOrganizationUnit).Start(result);

                    // VisitorCalculateStatus stores its result on the destination unit as
                    // StatusCompare when it visits the unit itself.
                    IEsResult statusResult = DestinationOrganizationUnit.StatusCompare;

                    // A failing compare status overrides the visitor's own result, and a null
                    // visitor result is replaced by the compare status.
                    if (result == null || statusResult.IsNotNullAndNotOK())
                    {
                        result = statusResult;
                    }
                }

                return writeContext.CommitOrAbort(result);
            }
        }
        #endregion

    }
}

/*
 * Handles copying and moving of a FunctionCharts resource. OnCopy refuses to copy while the
 * monitor still reports inconsistent objects, lets the base class copy, and then branches on the
 * environment type of the destination parent. For a project copy, OnCopyToProject works in three
 * phases. Inside one write context it buffers cross-target IO assignments whose other end was also
 * copied, then prepares and executes an entire-target copy hook on the target system and commits.
 * After that, each buffered assignment is restored in its own write context. The m_CopyHandled
 * flag on each resource lets a later resource see that its partner was copied first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.MicroSupport;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Implementation.Regular;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	partial class Resource
	{
	    #region OnCopy
	    
        /// <summary>
        /// Returns true for every environment type, so the resource can be the root of a copy
        /// anywhere.
        /// </summary>
        public override bool CanCopyAsRoot(EnvironmentType environment)
        {
            return true;    // Especially allow copying in Project environment
        }

        /// <summary>
        /// Like CanCopyAsRoot, no environment type is excluded for moves.
        /// </summary>
        public override bool CanMoveAsRoot(EnvironmentType environment)
        {
            return true;    // Especially allow moving in Project environment
        }

	    public override void OnCopy(ICoreObject sourceObject, ICopyContext copyContext)
	    {
	        // This check runs before any work, including the base copy, so a resource with pending
	        // consistency work is never partly copied; the exception aborts the copy operation.
	        if (Monitor.GetInconsistentObjects().Any())
                throw new CopyMoveException("FunctionCharts Resource has pending consistency operations and cannot be copied");

	        // The base copy runs first; the environment-specific steps below only run if it
	        // returns without throwing.
	        base.OnCopy(sourceObject, copyContext);

	        // The switch uses the destination's environment, not the source's; environment types
	        // other than Project and Target get no extra handling.
	        switch (copyContext.TargetParent.Context.EnvironmentType)
	        {
	            case EnvironmentType.Project:
	                var result = OnCopyToProject(sourceObject, copyContext);
	                // A null result counts as success; OnCopyToProject returns null when this
	                // resource's core target is not part of the copy.
	                if (!(result.IsNullOrOK()))
	                {
                        // The failure is first shown to the user, then turned into an internal
                        // message and thrown, which aborts the copy.
                        result.ShowFeedbackMessage(WorkingContext, null, null, false, null);
	                    var message = EsResultHelper.GetInternalMessage(WorkingContext, result);
                        throw new CopyMoveException(message, result);
	                }
	                break;

	            case EnvironmentType.Target:
	                // Only when this resource is a shell object in the copy is the order of its
	                // statements aligned with the source.
	                if (copyContext.IsShellObject(CoreObject))
	                    CopyHelper.FixObjectOrder(sourceObject, CoreObject, StatementParentData.Statements, copyContext);
	                break;
	        }
	    }

	    /// <summary>
	    /// Returns null when there is no core target or it is not being copied; otherwise returns
	    /// the result of the last hook or restore step, returning at the first failure from inside
	    /// a write context before its Commit is reached.
	    /// </summary>
	    private IEsResult OnCopyToProject(ICoreObject sourceObject, ICopyContext copyContext)
        {
            IEsResult result = null;
            var targetCore = GetCoreTarget();

            if(targetCore != null && copyContext.IsCopyObject(targetCore))
            {
                // Set before any work so that resources copied after this one find it marked and
                // can restore assignments that lead here.
                m_CopyHandled = true;
                var assignmentsToRestore = new List<AssignmentRestoreInfo>();

                using (var monitor = Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck))
                {
                    var microContext = Tools.LoadMicroContext(Factory.WorkingContext);

                    //********************************
                    // HANDLE ASSIGNMENTS
                    //********************************

                    // Restore connections (if possible)
                    var targetResource = sourceObject.Map<Resource>(true);
                    // The source resource's core target decides below which end of each assignment
                    // lies inside the copied target.
                    var targetCoreResource = targetResource.GetCoreTarget();

                    // Assignments whose host is itself part of the copy are skipped; only
                    // assignments hosted outside the copied hierarchy are handled.
                    foreach (var assignment in Environment.GetCrossTargetAssignments(targetResource.Parent.MicroObject, null))
                    {
                        // Valid if source and target are NOT in the same hierarchy
                        if (!copyContext.IsSourceObject(assignment.Host))
                        {
                            var expObj1 = assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SourceExpression);
                            var expObj2 = assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SinkExpression);

                            IMicroObject targetExpressionMicroObj = null;
                            IMicroObject referencedExpressionMicroObj = null;
                            var inbound = false;

                            // Direction: if the source expression lies in the copied target the
                            // assignment is inbound, if only the sink does it is outbound, and if
                            // neither does it is ignored.
                            if (Environment.IsInTarget(expObj1, targetCoreResource))
                            {
                                targetExpressionMicroObj = expObj1;
                                referencedExpressionMicroObj = expObj2;
                                inbound = true;
                            }
                            else if (Environment.IsInTarget(expObj2, targetCoreResource))
                            {
                                targetExpressionMicroObj = expObj2;
                                referencedExpressionMicroObj = expObj1;
                            }

                            if (targetExpressionMicroObj != null)
                            {
                                // The copy of the in-target expression is found in the copied host
                                // under the same LocalId as the original.
                                var targetExpressionCore = copyContext.GetCopy(targetExpressionMicroObj.Host);
                                var targetExpressionMicro = microContext.GetMicroObject(targetExpressionCore, targetExpressionMicroObj.LocalId);
                                var expressionSyncCopy = targetExpressionMicro.Map<Expression>(true);

                                // The reference type matches the direction chosen above:
                                // SourceAssignment for inbound, SinkAssignment otherwise.
                                expressionSyncCopy.OnReferenceRemoved(inbound ? RefTypes.SourceAssignment : RefTypes.SinkAssignment, true);

                                // ...just make a backup of the still existing links before deleting the assignment unless the Flatten/ResolveSymbolicReferences feature is used
                                if (copyContext.Action != Siemens.Automation.ObjectFrame.Meta.Action.Flatten)
                                {
                                    // referencedCore is null when the other end's host was not
                                    // copied; then nothing is buffered.
                                    var referencedCore = copyContext.GetCopy(referencedExpressionMicroObj.Host);

                                    // if the still connected expression is copied as well we have to restore the connection
                                    if (referencedCore != null && GetResource(referencedCore).m_CopyHandled)
                                    {
                                        var referencedExpressionMicroObjCopy = microContext.GetMicroObject(referencedCore, referencedExpressionMicroObj.LocalId);
                                        var expressionRefdCopy = referencedExpressionMicroObjCopy.Map<Expression>(true);

                                        assignmentsToRestore.Add(new AssignmentRestoreInfo()
                                        {
                                            CopiedInExpression = expressionSyncCopy,
                                            CopiedOutExpression = expressionRefdCopy,
                                            BufferedAssignment = new BufferedAssignment(assignment.Map<IOAssignment>(true), inbound)
                                        });
                                    }
                                }
                            }
                        }
                    }

                    //********************************
                    // CHANGE TARGET SYSTEM + UPDATE MODEL
                    //********************************

                    var targetSystem = GetTargetSystem();

                    // Registers this resource as the copy of targetResource under Parent, so the
                    // hook treats both as one entire-target replacement.
                    var copyHookContext = new EntireTargetCopyHookContext(copyContext);     // This local class helps to automatically add/set COMMON objects
                    copyHookContext.Add(targetResource, this, Parent);
                    copyHookContext.CommonParent = Parent;

                    // The write context is committed only when both the prepare and execute steps
                    // of the hook succeed.
                    result = copyHookContext.PrepareHook(targetSystem, HookCallContext.EntireTarget, false);
                    if (!result.IsOK)
                        return result;

                    result = copyHookContext.ExecuteHook();
                    if (!result.IsOK)
                        return result;

                    monitor.Commit();
                }

                //********************************
                // RESTORE ASSIGNED LINKS
                //********************************

                foreach (var assignment in assignmentsToRestore)
                {
                    // Use another write context since restoring the assignment will modify other objects too
                    using (var monitor = Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck))
                    {
                        // Each restore runs after the main write context has been committed; a
                        // failure stops the remaining restores, while those already committed
                        // stay.
                        result = assignment.BufferedAssignment.Restore(assignment.CopiedInExpression, assignment.CopiedOutExpression, HookCallContext.Copy);
                        if (!result.IsOK)
                            return result;

                        monitor.Commit();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps any core object inside a target to that target's domain Resource; FindInTarget
        /// throws if the target has none.
        /// </summary>
        private static Resource GetResource(ICoreObject objectInResource)
        {
            return FindInTarget(objectInResource.GetTarget(), true).Map<Resource>(true);
        }

		#endregion
	}
}

/*
 * Walks the source description tree before a type update and gathers three sets. The first is the
 * I/O variable micro objects of the topmost removed descriptions. The second is the non-inherited
 * instance variables of removed descriptions. The third is the I/O assignments that become
 * invalid, each tagged with flags giving the reason. OnBegin creates the collections, the
 * recursive Visit fills them, and OnEnd builds a message for each assignment for the update
 * procedure. OnEnd then deletes the assignments, the variable instances and the micro objects in
 * that order, stopping at the first failed delete.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// This visitor class collects objects to delete and deletes them as well as the invalid connectors
    /// </summary>
    internal sealed class VisitorDeleteObjects : VisitorBase
    {
        /// <summary>
        /// Flags that will determine why an assignment should be deleted before updating type
        /// </summary>
        [Flags]
        private enum AssignmentInvalidCause
        {
            None = 0, //this value exists for code completion
            Deleted = 1, //the underlying variable has requested deletion
            DataTypeMismatch = 2, //the underlying variable will be deleted before assignment
                                  //because of a data type update
            AssignableReset = 4,  //The assignable attribute of the variable is reset
        }

        /// <summary>
        /// Maps each assignment to the OR of every cause that reached it. An assignment found
        /// through several variables is therefore kept once.
        /// </summary>
        private PEDictionary<IDomainObject, AssignmentInvalidCause> m_AssignmentsToDelete;
        private PEArray<IDomainObject> m_VariableMembersToDelete;
        private PEArray<IMicroObject> m_IOVariablesToDelete;
        private TypeUpdateProcedure m_UpdateProcedure;
        /// <summary>
        /// Taken from the start object's micro object and used at the end to delete the collected
        /// I/O variable micro objects directly.
        /// </summary>
        private IMicroContext m_MicroContext;
        private FunctionChartsFrame m_FunctionChartsFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorDeleteObjects"/> class.
        /// </summary>
        /// <param name="startObject">The object, that is the start for visiting.</param>
        /// <param name="functionChartsFrame">The active instance of the FC frame.</param>
        /// <param name="procedure">The update procedure to get the callback methods for deleting connectors.</param>
        public VisitorDeleteObjects(DescriptionSourceBase startObject, FunctionChartsFrame functionChartsFrame, TypeUpdateProcedure procedure)
            : base(startObject)
        {
            m_MicroContext = startObject.MicroObject.Context;
            m_FunctionChartsFrame = functionChartsFrame;
            m_UpdateProcedure = procedure;
        }

        /// <summary>
        /// Called when visiting begins.
        /// </summary>
        protected override void OnBegin()
        {
            // Created here rather than in the constructor, so each Start begins with empty
            // collections. The numbers are only initial capacities.
            m_AssignmentsToDelete = new PEDictionary<IDomainObject, AssignmentInvalidCause>(128);
            m_VariableMembersToDelete = new PEArray<IDomainObject>(128);
            m_IOVariablesToDelete = new PEArray<IMicroObject>(64);
        }

        /// <summary>
        /// Visits the description source.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionSourceBase(DescriptionSourceBase myDescription)
        {
            // The root starts with parentDeleted false, so the first removed description on any
            // path is the one queued.
            Visit(myDescription, false);
        }

        private void Visit(DescriptionSourceBase myDescription, bool parentDeleted)
        {
            if (myDescription.IsRemoved)
            {
                // Only the topmost removed description's micro object is queued; its descendants
                // inherit parentDeleted = true. For example, a removed record with two removed
                // children queues one micro object, but instances are still collected at all three
                // levels.
                if (!parentDeleted)
                {
                    m_IOVariablesToDelete.Add(myDescription.MicroObject);
                    parentDeleted = true;
                }

                foreach (IVariable instance in myDescription.Instances)
                {
                    // Inherited instances are skipped here and in both branches below.
                    if (!instance.IsInherited())
                    {
                        m_VariableMembersToDelete.Add((IDomainObject)instance);

                        AddAssignmentsToDelete((IDomainObject)instance, AssignmentInvalidCause.Deleted);
                    }
                }
            }
            else
            {
                object assignable = myDescription.DestinationObject.NewObject.GetAttribute
                    (DomainObjectIds.IOVariable.Attributes.Assignable);

                // A null Assignable attribute leaves the assignments untouched.
                if (assignable != null)
                {
                    if (!(bool)assignable)
                    {
                        foreach (IVariable instance in myDescription.Instances)
                        {
                            if (!instance.IsInherited())
                            {
                                AddAssignmentsToDelete((IDomainObject)instance, AssignmentInvalidCause.AssignableReset);
                            }
                        }
                    }
                    else
                    {
                        // ForceReassign always invalidates the assignments. Automatic invalidates
                        // them only when the type info, including display name, differs between
                        // old and new object.
                        if (myDescription.DestinationObject.Reassignment == ReassignmentStrategy.ForceReassign ||
                            (myDescription.DestinationObject.Reassignment == ReassignmentStrategy.Automatic &&
                             HasDataTypeOrDisplayNameChanged(myDescription)))
                        {
                            foreach (IVariable instance in myDescription.Instances)
                            {
                                if (!instance.IsInherited())
                                {
                                    AddAssignmentsToDelete((IDomainObject)instance, AssignmentInvalidCause.DataTypeMismatch);
                                }
                            }
                        }
                    }
                }
            }

            // Recursion continues into members whether or not this description was removed.
            foreach (DescriptionSourceBase member in myDescription.MyMembers)
            {
                Visit(member, parentDeleted);
            }
        }

        private bool HasDataTypeOrDisplayNameChanged(DescriptionSourceBase myDescription)
        {
            IIecTypeInfo oldTypeInfo = myDescription.OldObject.GetService<IIecTypeInfo>();
            IIecTypeInfo newTypeInfo = myDescription.DestinationObject.NewObject.GetService<IIecTypeInfo>();
            // TypeDef.Compare is negated, so true here means the two type infos differ in the
            // compared aspects.
            return !TypeDef.Compare(oldTypeInfo, newTypeInfo, Interfaces.TypeInfoAspects.TypeInfoAspectsWithDisplayName);
        }

        /// <summary>
        /// Collects the variable's assignments in both directions, then those of each object linked
        /// under the members relation, one level deep.
        /// </summary>
        private void AddAssignmentsToDelete(IDomainObject variable, AssignmentInvalidCause cause)
        {
            AddAssignmentsToDelete(variable, true, cause);
            AddAssignmentsToDelete(variable, false, cause);

            using (IDomainObjectCollection members = variable.GetLinkedObjects(15503)) // ImageKindDef.Members
            {
                foreach (IDomainObject member in members)
                {
                    AddAssignmentsToDelete(member, true, cause);
                    AddAssignmentsToDelete(member, false, cause);
                }
            }
        }

        private void AddAssignmentsToDelete(IDomainObject expression, bool asSource, AssignmentInvalidCause cause)
        {
            using (IDomainObjectCollection assignments = ConnectorHelper.GetIOAssignments(expression, asSource))
            {
                foreach (IDomainObject assignment in assignments)
                {
                    AssignmentInvalidCause prevValue;
                    // When the assignment is not yet present, prevValue stays at the default None
                    // (0), so the OR yields cause alone. For example, Deleted followed by
                    // DataTypeMismatch stores 3.
                    m_AssignmentsToDelete.TryGetValue(assignment, out prevValue);

                    m_AssignmentsToDelete[assignment] = prevValue | cause;
                }
            }
        }

        /// <summary>
        /// Called when visiting ended.
        /// </summary>
        protected override void OnEnd()
        {
            foreach (KeyValuePair<IDomainObject, AssignmentInvalidCause> assignmentRecord in m_AssignmentsToDelete)
            {
                IDomainObject assignment = assignmentRecord.Key;
                AssignmentInvalidCause cause = assignmentRecord.Value;

                IDomainObject source = assignment.GetLinkedObject(30503); //RelationKindDef.AssignmentSource
                IDomainObject dest = assignment.GetLinkedObject(30504); //RelationKindDef.AssignmentDestination

                string sourceName = PathHelper.GetPath(source);
                string destName = PathHelper.GetPath(dest);

                EsResult resultToDisplay;

                // The message picks the strongest cause: Deleted before DataTypeMismatch before
                // AssignableReset. A stored value of 3 is reported as deleted.
                if ((cause & AssignmentInvalidCause.Deleted) != 0)
                {
                    resultToDisplay = new EsResult(ResultCode.TEXTOUT_IO_ASSINGMENT_DELETED, sourceName, destName);
                }
                else if ((cause & AssignmentInvalidCause.DataTypeMismatch) != 0)
                {
                    resultToDisplay = new EsResult(ResultCode.TEXTOUT_IO_ASSIGNMENT_BROKEN_DATATYPEMISMATCH, sourceName, destName);
                }
                else
                {
                    resultToDisplay = new EsResult(ResultCode.TEXTOUT_IO_ASSIGNMENT_BROKEN_ASSIGABLE_RESET, sourceName, destName);
                }

                // The location navigator points to the organization unit holding the I/O variable
                // end: the destination when it is an I/O variable, otherwise the source.
                IDomainObject currentDomainObject =
                    dest.IsTypeOf(DomainObjectIds.IOVariable.Type) ? dest : source;

                currentDomainObject = DomainObjectTools.FindParent(currentDomainObject, DomainObjectIds.OrganizationUnit.Type,
                    includeSelf: true);

                resultToDisplay.LocationNavigator = m_FunctionChartsFrame.GetLocationNavigator(currentDomainObject);

                // This is an exact comparison, not a flag test. Only a pure DataTypeMismatch (2)
                // is queued for restoration; 6, which combines DataTypeMismatch and
                // AssignableReset, is reported as deleted.
                if (cause == AssignmentInvalidCause.DataTypeMismatch)
                {
                    m_UpdateProcedure.AddAssignmentToRestore(assignment, resultToDisplay);
                }
                else
                {
                    m_UpdateProcedure.DeletedIOAssignments.Add(resultToDisplay);
                }
            }

            // Assignments are deleted before the variables they connect. Each failed delete ends
            // OnEnd with that result, which Start then returns.
            OperationResult = m_FunctionChartsFrame.Delete(m_AssignmentsToDelete.Keys, true,
                HookCallContext.UpdateType);

            if (!OperationResult.IsNullOrOK())
                return;

            OperationResult = m_FunctionChartsFrame.Delete(m_VariableMembersToDelete, true,
                HookCallContext.UpdateType);

            if (!OperationResult.IsNullOrOK())
                return;

            // The micro objects are deleted without a result being checked, and only after both
            // domain deletes succeeded.
            m_MicroContext.DeleteObjects(m_IOVariablesToDelete.ToArray());

            // Because of type update and reassignment this handling must be called here.
            Context.SetRemovedObjectsDeleted();
        }
    }
}

/*
 * Defines the abstract base for chart expressions. It answers whether an expression is wired
 * through I/O assignments or hard references, and it gathers the links to remove when the
 * expression is deleted. The IExpression assign and can-assign overloads all end in
 * IOAssignment.Create or CanCreate with the connector hook context. Reference checks run on the
 * underlying micro objects: the public IsReferenced overloads resolve the ignored assignment to
 * its micro object, the static IsReferenced and IsAssigned test the assignment relations, and
 * AreMembersReferenced walks member variables recursively. Nested relation classes bind the
 * relation ids to micro relations, and derived types use HaveReferencesChanged and
 * HaveMembersChanged to filter data events by those ids.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Siemens.Automation.Basics;
    using Siemens.Automation.FrameExtensions;
    using Siemens.Automation.MicroFrame;
    using Siemens.Welrator.ES.ErrorHandling;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
    using Siemens.Welrator.FunctionCharts.MicroModel;
    using Siemens.Welrator.FunctionCharts.Targets;

    internal abstract class Expression : DomainObject, IExpression, IAssignable
    {
        /// <summary>
        /// Relation ids. The first three are the source-side assignment, sink-side assignment and
        /// hard-reference relations bound by the nested relation classes below. MemberVarsId is the
        /// member-variable relation that CollectLinksToDelete and CollectLinksToDelete's recursion
        /// walk.
        /// </summary>
        private const int IOAssignmentsAsSourceId = 15501;
        private const int IOAssignmentsAsSinkId = 15502;
        private const int HardReferencesId = 15503;
        private const int MemberVarsId = 505;
        /// <summary>
        /// Link-change id that HaveMembersChanged looks for; it is a different value from
        /// MemberVarsId, so the two must not be swapped.
        /// </summary>
        private const int MemberVarsChangedId = 502;

        public abstract IIecTypeInfo GetTypeInfo();

        /// <summary>
        /// Deferred job that deletes the wrapped expression unless a source or sink assignment
        /// refers to it by the time it runs. Hard references alone do not keep the expression,
        /// because only SourceAssignment and SinkAssignment are tested.
        /// </summary>
        protected sealed class UnassignedDeletionJob : MaintenanceJob<Expression>
        {
            public UnassignedDeletionJob(Expression expression)
                : base(expression)
            {
            }

            public override IEsResult Execute(object args)
            {
                // Check whether the expression has been assigned in the meantime.
                if (!m_Object.IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment))
                {
                    // Delete the expression.
                    m_Object.Delete();
                }

                // Returns OK whether or not the expression was deleted.
                return EsResult.OK;
            }
        }

        protected Expression()
        {
        }

        /// <summary>
        /// Adds the assignments in which this expression is source or sink, and its hard
        /// references, to the caller's collection. It then recurses into member-variable
        /// expressions so their links are collected too; the member expressions themselves are not
        /// added. Duplicates are left to the collection passed in.
        /// </summary>
        public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
        {
            foreach (IOAssignment assignment in this.EnumerateLinkedObjects(IOAssignmentsAsSourceId))
            {
                objectsToDelete.Add(assignment);
            }

            foreach (IOAssignment assignment in this.EnumerateLinkedObjects(IOAssignmentsAsSinkId))
            {
                objectsToDelete.Add(assignment);
            }

            foreach (HardReference reference in this.EnumerateLinkedObjects(HardReferencesId))
            {
                objectsToDelete.Add(reference);
            }

            foreach (Expression expression in this.EnumerateLinkedObjects(MemberVarsId))
            {
                expression.CollectLinksToDelete(objectsToDelete);
            }
        }

        /// <summary>
        /// Notification about to be added refernence.
        /// Must throw if the reference is not allowed.
        /// </summary>
        /// <param name="type">The type of the future reference.</param>
        /// <param name="partner">The expression of which the hard-reference is or should be added.</param>
        public virtual void OnReferenceAdding(RefTypes type, Expression partner)
        {
        }

        /// <summary>
        /// Notification about removed refernence.
        /// Must throw on error.
        /// </summary>
        /// <param name="type">The type of addition reference.</param>
        /// <param name="hooksEnabled">Specified whether the hooks are enabled for parameters setting (set to true) or not (set to false).</param>
        public virtual void OnReferenceRemoved(RefTypes type, bool hooksEnabled = true)
        {
        }

        /// <summary>
        /// Default returns no callback for any reference type; derived expressions override this
        /// when they need one.
        /// </summary>
        public virtual Func<IDomainObject, IEsResult> SaveReferenceRelatedState(RefTypes type)
        {
            return null;
        }

        /// <summary>
        /// Default has no associated positionable, whatever the type or visibility flag.
        /// </summary>
        public virtual IPositionable GetAssociatedPositionable(RefTypes type, bool respectVisibility)
        {
            return null;
        }

        public virtual string GetConnectorLayout(bool asSource)
        {
            // The source side uses the out-connector layout and the sink side uses the
            // in-connector layout.
            return asSource ? "OutConnector" : "InConnector";
        }

        /// <summary>
        /// Finds an io-assignment related to expression.
        /// </summary>
        /// <param name="asSource">Whether the expression is source or sink in the assignment. If false, source = expression (returned object) and sink = partner.</param>
        /// <param name="partner">The second assignment's expression if the search should be restricted to a pair of expressions, otherwise a null reference.</param>
        public IOAssignment FindIOAssignment(bool asSource, IDomainObject partner)
        {
            // Returns the first assignment on the requested side. When partner is given, it
            // returns the first assignment whose expression at the other end equals partner. It
            // returns null if none matches. The collection is disposed when the method returns,
            // including the early return.
            using (IDomainObjectCollection assignments = ConnectorHelper.GetIOAssignments(this, asSource))
            {
                foreach (IOAssignment assignment in assignments)
                {
                    // A null partner matches any assignment. GetExpression(!asSource) reads the
                    // opposite end from this expression.
                    if (object.ReferenceEquals(null, partner) || partner.Equals(assignment.GetExpression(!asSource)))
                    {
                        return assignment;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false when there is no micro object or the micro object is not an expression
        /// type. Otherwise only this expression is checked, not its parents or members.
        /// </summary>
        public bool IsReferenced(RefTypes types, IDomainObject ignoredAssignment = null)
        {
            IMicroObject microThis = this.MicroObject;

            return microThis != null && microThis.IsTypeOf(ExpressionData.TypeId) && IsReferenced(microThis, types, GetMicroObject(ignoredAssignment));
        }

        /// <summary>
        /// Checks the requested targets in the order Self, Parents, Members, and stops at the first
        /// hit. Parents recurses upward with Self|Parents, so each expression ancestor is tested on
        /// its own references but not on its members. Example: with targets = Parents, a member
        /// whose parent expression has a sink assignment returns true even if the member itself has
        /// none.
        /// </summary>
        public bool IsReferenced(RefTypes types, RefTargets targets, IDomainObject ignoredAssignment = null)
        {
            if ((targets & RefTargets.Self) != 0 && this.IsReferenced(types, ignoredAssignment))
            {
                return true;
            }

            if ((targets & RefTargets.Parents) != 0)
            {
                if (this.Parent is Expression parentExpr && parentExpr.IsReferenced(types, RefTargets.Self | RefTargets.Parents, ignoredAssignment))
                {
                    return true;
                }
            }

            if ((targets & RefTargets.Members) != 0)
            {
                // The member relation's data id is looked up from the implementation. If the
                // relation, its data access or the id is absent, members are skipped and the check
                // falls through to false.
                if (Implementation.GetRelation(MemberVarsId)?.DataAccess?.GetDataId() is MicroRelationId memberRelationId &&
                    AreMembersReferenced(MicroObject, memberRelationId, types, GetMicroObject(ignoredAssignment)))
                {
                    return true;
                }
            }

            return false;
        }

        public override object GetService(Type serviceType)
        {
            // Exposes the expression's IEC type info as a service; all other service types go to
            // the base.
            if (serviceType == typeof(IIecTypeInfo))
            {
                return this.GetTypeInfo();
            }

            return base.GetService(serviceType);
        }

        ICreationResult IExpression.CanAssign(object partner)
        {
            // Checks only: there is no previous assignment and no parameters.
            return IOAssignment.CanCreate(this, partner, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.CanAssign(object partner, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // A non-null old assignment that is not an IOAssignment is rejected with
            // OperationNotSupported instead of being treated as no previous assignment.
            IOAssignment assignment = oldIOAssignment as IOAssignment;
            if (assignment == null && !object.ReferenceEquals(null, oldIOAssignment))
            {
                return new CreationResult(null, EsResult.OperationNotSupported);
            }

            return IOAssignment.CanCreate(this, partner, assignment, assignmentParams, HookCallContext.Connector);
        }

        ICreationResult IExpression.Assign(object partner)
        {
            return IOAssignment.Create(this, partner, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.Assign(object partner, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // Applies the same type check as the CanAssign overload before creating anything.
            IOAssignment assignment = oldIOAssignment as IOAssignment;
            if (assignment == null && !object.ReferenceEquals(null, oldIOAssignment))
            {
                return new CreationResult(null, EsResult.OperationNotSupported);
            }

            return IOAssignment.Create(this, partner, assignment, assignmentParams, HookCallContext.Connector);
        }

        ICreationResult IExpression.CanAssignPath(LogicalPath logicalPath)
        {
            return IOAssignment.CanCreate(this, logicalPath, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.CanAssignPath(LogicalPath logicalPath, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // Forwards with the path as partner, so the old-assignment type check in CanAssign
            // applies here too.
            return ((IExpression)this).CanAssign(logicalPath, oldIOAssignment, assignmentParams);
        }

        ICreationResult IExpression.AssignPath(LogicalPath logicalPath)
        {
            return IOAssignment.Create(this, logicalPath, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.AssignPath(LogicalPath logicalPath, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // Forwards to Assign with the path as partner, which reuses its old-assignment check.
            return ((IExpression)this).Assign(logicalPath, oldIOAssignment, assignmentParams);
        }

        ICreationResult IExpression.CanAssignOperand(OperandDescriptor operandDescriptor)
        {
            return IOAssignment.CanCreate(this, operandDescriptor, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.CanAssignOperand(OperandDescriptor operandDescriptor, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // Forwards to CanAssign with the operand descriptor as partner.
            return ((IExpression)this).CanAssign(operandDescriptor, oldIOAssignment, assignmentParams);
        }

        ICreationResult IExpression.AssignOperand(OperandDescriptor operandDescriptor)
        {
            return IOAssignment.Create(this, operandDescriptor, null, null, HookCallContext.Connector);
        }

        ICreationResult IExpression.AssignOperand(OperandDescriptor operandDescriptor, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams)
        {
            // Forwards to Assign with the operand descriptor as partner.
            return ((IExpression)this).Assign(operandDescriptor, oldIOAssignment, assignmentParams);
        }
        
        IDomainObject IExpression.FindAssignment(IDomainObject expression)
        {
            // Returns early here because FindIOAssignment treats a null partner as "any
            // assignment" and would otherwise return an unrelated one.
            if (object.ReferenceEquals(null, expression))
            {
                return null;
            }

            // Searches with asSource false first, then with asSource true; the first match found
            // wins.
            return this.FindIOAssignment(false, expression) ?? this.FindIOAssignment(true, expression);
        }

        bool IExpression.IsWatched()
        {
            return TrendWatchHelper.IsWatched(this.MicroObject);
        }

        /// <summary>
        /// Binds the hard-reference relation id to the micro relation that the static IsReferenced
        /// reads directly.
        /// </summary>
        [Implements(HardReferencesId)]
        private sealed class HardReferencesRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(ExpressionData.Relations.HardReferences);
            }
        }

        [Implements(IOAssignmentsAsSinkId)]
        private sealed class IOAssignmentsAsSinkRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(ExpressionData.Relations.IOAssignmentsAsSink);
            }
        }

        [Implements(IOAssignmentsAsSourceId)]
        private sealed class IOAssignmentsAsSourceRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(ExpressionData.Relations.IOAssignmentsAsSource);
            }
        }

        /// <summary>
        /// Registers plain DomainAttribute handling for each listed attribute id.
        /// </summary>
        [Implements(9)]
        [Implements(10)]
        [Implements(21)]
        [Implements(22)]
        private sealed class DefaultValueAttribute : DomainAttribute
        {
        }

        /// <summary>
        /// The listed attribute ids use the no-value attribute base.
        /// </summary>
        [Implements(12)]
        [Implements(13)]
        [Implements(15001)]
        [Implements(15002)]
        [Implements(15003)]
        private sealed class NoValueAttribute : DomainAttributeNoValue
        {
        }
        
        /// <summary>
        /// An expression is its own underlying expression and is never a local connector.
        /// </summary>
        Expression IAssignable.UnderlyingExpression
        {
            get { return this; }
        }

        bool IAssignable.IsLocalConnector
        {
            get { return false; }
        }

        /// <summary>
        /// On object creation, returns true only if the new expression already has a source or sink
        /// assignment that does not lead to a symbolic reference. This branch returns even if
        /// LinkChanged is also set. On a link change, returns true as soon as one changed id is an
        /// assignment or hard-reference relation. Example: ids {MemberVarsId,
        /// IOAssignmentsAsSinkId} return true at the second id.
        /// </summary>
        protected bool HaveReferencesChanged(DataEventSource.Reasons reasons, IEnumerable<int> linkChanges)
        {
            if ((reasons & DataEventSource.Reasons.ObjectCreated) != 0)
            {
                return this.IsReferenced(RefTypes.SourceAssignment | RefTypes.SinkAssignment | RefTypes.IgnoreSymbolicRef);
            }

            if ((reasons & DataEventSource.Reasons.LinkChanged) != 0)
            {
                foreach (int linkChange in linkChanges)
                {
                    switch (linkChange)
                    {
                        case IOAssignmentsAsSourceId:
                        case IOAssignmentsAsSinkId:
                        case HardReferencesId:
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only link changes carrying MemberVarsChangedId count; object creation alone returns
        /// false.
        /// </summary>
        protected static bool HaveMembersChanged(DataEventSource.Reasons reasons, IEnumerable<int> linkChanges)
        {
            if ((reasons & DataEventSource.Reasons.LinkChanged) != 0)
            {
                foreach (int linkChange in linkChanges)
                {
                    if (linkChange == MemberVarsChangedId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static IMicroObject GetMicroObject(IDomainObject obj)
        {
            // Returns null for a null input or for an object that is not a DomainObject, which
            // makes the ignored-assignment filter inactive.
            return (obj as DomainObject)?.MicroObject;
        }

        /// <summary>
        /// Depth-first search over the member relation. It returns true if any member, or any
        /// nested member, is referenced by itself. A null expression or a missing relation yields
        /// false.
        /// </summary>
        private static bool AreMembersReferenced(IMicroObject expression, MicroRelationId memberRelationId, RefTypes types, IMicroObject ignoredAssignment)
        {
            using (var members = expression?.TryGetLinkedObjects(memberRelationId))
            {
                if (members != null)
                {
                    // Make sure that each member is referenced independently.
                    foreach (IMicroObject member in members)
                    {
                        if (IsReferenced(member, types, ignoredAssignment) || AreMembersReferenced(member, memberRelationId, types, ignoredAssignment))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private static bool IsReferenced(IMicroObject expression, RefTypes types, IMicroObject ignoredAssignment)
        {
            // The IgnoreSymbolicRef flag is passed to both assignment checks but not to the
            // hard-reference check below.
            if ((types & RefTypes.SourceAssignment) != 0 && IsAssigned(expression, true, (types & RefTypes.IgnoreSymbolicRef) != 0, ignoredAssignment))
            {
                return true;
            }

            if ((types & RefTypes.SinkAssignment) != 0 && IsAssigned(expression, false, (types & RefTypes.IgnoreSymbolicRef) != 0, ignoredAssignment))
            {
                return true;
            }

            // The expression counts as referenced if any of its hard-reference objects has an
            // assignment on either side. Symbolic references are not ignored here.
            if ((types & RefTypes.HardRef) != 0)
            {
                using (var hardRefs = expression.TryGetLinkedObjects(ExpressionData.Relations.HardReferences))
                {
                    if (hardRefs != null)
                    {
                        foreach (IMicroObject microDummy in hardRefs)
                        {
                            if (IsAssigned(microDummy, true, false, ignoredAssignment) || IsAssigned(microDummy, false, false, ignoredAssignment))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Decides from the count alone. No assignments gives false, and two or more gives true
        /// without inspecting them, so ignoredAssignment and ignoreSymbRef only matter when exactly
        /// one assignment exists. Example: a single assignment equal to ignoredAssignment gives
        /// false, while two assignments with one ignored still give true.
        /// </summary>
        private static bool IsAssigned(IMicroObject expression, bool asSource, bool ignoreSymbRef, IMicroObject ignoredAssignment)
        {
            using (IMicroObjectCollection assignments = ConnectorHelper.TryGetIOAssignments(expression, asSource))
            {
                // Note: Counting io-assigments is much faster than iterating over them!
                if (assignments == null)
                {
                    return false;
                }

                int count = assignments.Count;
                if (count < 1)
                {
                    return false;
                }

                if (count == 1)
                {
                    if (!object.ReferenceEquals(null, ignoredAssignment) && ignoredAssignment.Equals(assignments[0]))
                    {
                        return false;
                    }

                    if (ignoreSymbRef)
                    {
                        // Reads the expression at the other end of the single assignment. If it is
                        // a symbolic reference, that assignment is not counted.
                        IMicroObject assignedExpression = ConnectorHelper.GetAssignedExpression(assignments[0], !asSource);
                        if (assignedExpression != null && assignedExpression.IsTypeOf(SymbolicReferenceData.TypeId))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
    }
}

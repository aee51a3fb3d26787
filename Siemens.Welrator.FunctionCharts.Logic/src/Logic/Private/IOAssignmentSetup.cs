/*
 * Works out, for a pending I/O assignment between an assignable expression and a partner, which
 * side acts as source and which as sink, which object will own the assignment, and whether the
 * assignment may be created at all. PrepareEndpoints turns the partner (another assignable, a
 * logical path, an operand descriptor or a raw operand) into a second Endpoint. EvaluateEndpoints
 * then substitutes operands, symbolic references and foreign variables with local referential
 * objects, asks the s_RoleCheckers table for the possible roles, and tries the first endpoint as
 * source and then as sink. Each try runs DetermineEnvironment and then CanCreateAssignment, and
 * the first that passes fixes Source, Sink and Parent. CreateDomainObject then picks the
 * assignment class from the sink and the parent, while the check-only flag decides whether
 * resolution only checks or also creates referential objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// One instance holds the state of a single preparation: PrepareEndpoints must run before
    /// Source, Sink or Parent are read, and a new call overwrites the endpoints, the old assignment
    /// and the parent left by the previous one.
    /// </summary>
    internal sealed class IOAssignmentSetup
    {
        /// <summary>
        /// checkOnly selects ResolutionMode.Check instead of Import and is handed to
        /// SymbolicReference.GetOrCreateInstance and DomainCreator; callContext is passed to every
        /// operand resolution and object creation this instance starts.
        /// </summary>
        public IOAssignmentSetup(bool checkOnly, HookCallContext callContext)
        {
            m_CheckOnly = checkOnly;
            m_CallContext = callContext;
        }


        /// <summary>
        /// Written by every DetermineEnvironment attempt, even a failing one, so it only means
        /// something after PrepareEndpoints returned OK; it is then either the body of the owning
        /// organization unit as a WiringChart or the common ancestor found by GetCommonParent.
        /// </summary>
        public DomainObject Parent { get { return m_Parent; } }
        /// <summary>
        /// Assigned only when an attempt in EvaluateEndpoints succeeds, together with Sink; after a
        /// failed call both keep the values of an earlier successful call.
        /// </summary>
        public Endpoint Source { get; private set; }
        public Endpoint Sink { get; private set; }

        /// <summary>
        /// Returns OperationNotSupported for a null assignable, otherwise dispatches on the runtime
        /// type of partner, and the first matching type test wins. oldAssignment is the assignment
        /// being replaced, if any; CanCreateAssignment tolerates it in the pair check.
        /// </summary>
        public IEsResult PrepareEndpoints(
            IAssignable assignable, object partner, IOAssignment oldAssignment)
        {
            Debug.Assert(assignable != null);
            if (assignable == null)
                return EsResult.OperationNotSupported;

            // A null underlying expression gives an endpoint with TypeId 0 and no representative.
            m_Endpoint1 = new Endpoint(assignable.UnderlyingExpression);
            m_OldAssignment = oldAssignment;

            // A null partner yields an expression-less endpoint with TypeId 0, which the
            // s_RoleCheckers entries keyed with 0 handle.
            if (partner == null)
            {
                // No other endpoint has been specified, which can only mean that we shall 
                // create an unconnected sink.
                m_Endpoint2 = new Endpoint(null); 
                return this.EvaluateEndpoints();
            }

            IAssignable otherAssignable;
            if ((otherAssignable = partner as IAssignable) != null)
            {
                // The other partner is of IAssignable. It can either be an Expression or an
                // I/O connector.
                m_Endpoint2 = new Endpoint(otherAssignable.UnderlyingExpression);
                return this.EvaluateEndpoints();
            }

            LogicalPath logicalPath;
            if ((logicalPath = partner as LogicalPath) != null)
            {
                // The other partner is a path, which has to be resolved.
                return this.PrepareLogicalPath(logicalPath);
            }

            OperandDescriptor operandDescriptor;
            if ((operandDescriptor = partner as OperandDescriptor) != null)
            {
                // The other partner is an operand descriptor, which has to be resolved.
                return this.PrepareOperand(operandDescriptor);
            }

            // Any partner that is not a DomainObject is wrapped as an operand and resolved in the
            // first endpoint's unit; a DomainObject that is not IAssignable falls through to the
            // failure below.
            if (!(partner is DomainObject))
            {
                // If the other partner is a safe nonempty object, try an operand resolution.
                return this.PrepareOperand(new OperandDescriptor(partner));
            }

            // Otherwise the other partner is not valid (e. g. wiring chart connector)
            Debug.Assert(false, "CreateAssignment: Invalid connection");
            return new EsResult(ResultCode.CannotCreateAssignment);
        }


        /// <summary>
        /// Returns the roles endpoint1 may take against endpoint2. The table is first searched with
        /// the type pair in the given order. If nothing is found and the types differ, the reversed
        /// pair is tried with swapped arguments and the answer is inverted, because it then
        /// describes endpoint2. Example: endpoint1 is an ExternalVariable and endpoint2 a
        /// VariableMember flagged SinkRole. The key (VariableMember, ExternalVariable) matches, and
        /// Check_VM_ExtRef returns Sink for the member when both share a representative. Invert
        /// then makes endpoint1 the Source. Pairs absent in both orders give None.
        /// </summary>
        public static Roles DetermineRoles(Endpoint endpoint1, Endpoint endpoint2)
        {
            Func<Endpoint, Endpoint, Roles> roleChecker = 
                s_RoleCheckers.GetValue((endpoint1.TypeId, endpoint2.TypeId));
            if (roleChecker != null)
                return roleChecker(endpoint1, endpoint2);

            // For equal types the reversed key is the same key, so a second lookup would only
            // repeat the first.
            if (endpoint1.TypeId != endpoint2.TypeId)
            {
                roleChecker = s_RoleCheckers.GetValue((endpoint2.TypeId, endpoint1.TypeId));
                if (roleChecker != null)
                    return Invert(roleChecker(endpoint2, endpoint1));
            }

            return Roles.None;
        }

        /// <summary>
        /// Finds the unit on each side, records on the endpoints the unit the sink writes into
        /// (Unit, used later for the write and loupe checks) and outputs the owning object. Within
        /// one unit, that unit is the parent. Across units, both representatives must be Programs,
        /// and the parent is their nearest common Program, Resource or Environment. If only one
        /// side has a unit, that unit is used. An organization unit parent is finally replaced by
        /// its body as WiringChart, and a null parent fails.
        /// </summary>
        public static IEsResult DetermineEnvironment(
            Endpoint source, Endpoint sink, out DomainObject parent)
        {
            // GetEnvironment asks for the source role on one side and the sink role on the other,
            // so an I/O variable contributes the parent of its representative only when its flags
            // match that role.
            DomainObject sourceUnit = GetEnvironment(source, Roles.Source);
            DomainObject sinkUnit = GetEnvironment(sink, Roles.Sink);

            if (sourceUnit != null && sinkUnit != null)
            {
                // Same unit on both sides: only the sink records a unit, and it must be an
                // OrganizationUnit; otherwise WrongParentObject is returned with parent already
                // set to sinkUnit.
                if (sourceUnit.Equals(sinkUnit))
                {
                    parent = sinkUnit;
                    source.Unit = null;
                    sink.Unit = sinkUnit as OrganizationUnit;
                    if (sink.Unit == null)
                    {
                        IEsResult oresult =  new EsResult(
                            ResultCode.WrongParentObject,
                            PathHelper.GetPath(source.Expression), PathHelper.GetPath(sink.Expression));
                        return oresult;
                    }
                }
                else
                {
                    // Assignments between different units are only allowed when both endpoints are
                    // represented by Programs.
                    if (!(source.Representative is Program) || !(sink.Representative is Program))
                    {
                        parent = null;
                        return new EsResult(ResultCode.CannotCreateAssignment);
                    }

                    source.Unit = sourceUnit as Program;
                    sink.Unit = sinkUnit as Program;

                    parent = GetCommonParent(sourceUnit, sinkUnit);
                    if (parent == null)
                        return new EsResult(ResultCode.CannotCreateAssignment);

                    // If the assignment runs through an environment then this link 
                    // will be automatically created when accepting the chart. 
                    // But in this case we have to verify whether  the link would 
                    // be valid according to the target systems.

                    if (parent is Environment)
                    {
                        // Crossing an Environment needs the sink unit's target system to support
                        // CrossTargetAssignment and a known source target meta; the two metas must
                        // then be the same instance, or the sink target must accept the source as
                        // compatible for an external reference.
                        TargetProxy targetSystem = sinkUnit.GetTargetSystem();
                        TargetMeta sourceMeta = sourceUnit.GetTargetMeta();
                        if (targetSystem == null || sourceMeta == null ||
                            !((targetSystem.Meta.Features & TargetFeatures.CrossTargetAssignment) != 0L))
                        {
                            return new EsResult(ResultCode.ExternalLinkageNotSupported);
                        }

                        if (!object.ReferenceEquals(targetSystem.Meta, sourceMeta) &&
                            !targetSystem.IsCompatibleSystem(
                                sourceMeta, CompatibilityCallContext.ExternalReference))
                        {
                            IEsResult oresult = new EsResult(
                                ResultCode.TargetSystemsNotCompatible, sourceMeta.GetDisplayName());
                            return oresult;
                        }
                    }
                }
            }
            else
            {
                // One side has no unit, for example an endpoint built from a null expression,
                // whose Representative is null. The other side's unit is used, and as above only
                // the sink records it. If both are null, parent stays null and the final check
                // fails.
                parent = (sinkUnit != null)? sinkUnit : sourceUnit;
                source.Unit = null;
                sink.Unit = parent as OrganizationUnit;
            }

            // Example: source and sink in the same OrganizationUnit whose Body is a WiringChart
            // give that chart as parent; with any other body the cast yields null and
            // CannotCreateAssignment follows.
            if (parent is OrganizationUnit orgUnit)
            {
                // Note that we also have Programs as possible environment.
                parent = orgUnit.Body as WiringChart;
            }

            if (parent == null)
                return new EsResult(ResultCode.CannotCreateAssignment);

            return EsResult.OK;
        }

        /// <summary>
        /// Checks, in this order: write access to the sink's unit, assignability of both
        /// expressions, the connector and optional-pin flag rules, that the same source-sink pair
        /// is not already assigned, that a sink type taking only one assignment is still free, and,
        /// for loupe sinks, external-reference write access and feedback loops. The first failing
        /// check returns its result. oldAssignment is excused in the pair check and handed to the
        /// reference checks.
        /// </summary>
        public static IEsResult CanCreateAssignment(
            Endpoint source, Endpoint sink, DomainObject oldAssignment = null)
        {
            IEsResult result;

            // When creating input or output assignments in an environment, verify
            // that the environment allows write access.
            if (sink.Unit != null)
            {
                // Unit is null unless DetermineEnvironment recorded one on the sink, so this check
                // relies on DetermineEnvironment having run on the same endpoints.
                result = sink.Unit.WriteCheck(AccessArea.General);
                if (!result.IsOK)
                    return result;
            }

            // Check whether source and sink can be used for creating assignments

            result = IsAssignable(source);
            if (!result.IsOK)
                return result;

            result = IsAssignable(sink);
            if (!result.IsOK)
                return result;

            // A sink carrying both SinkRole and Connection flags rejects a source that has
            // SinkRole without Connection, or a source that is a HardReference.
            if ((sink.Flags & (VariableFlags.SinkRole | VariableFlags.Connection)) ==
                (VariableFlags.SinkRole | VariableFlags.Connection))
            {
                if ((source.Flags & (VariableFlags.SinkRole | VariableFlags.Connection)) ==
                    VariableFlags.SinkRole || source.Expression is HardReference)
                {
                    // The output side of a wiring chart connector cannot be assigned to 
                    // an input connector of wiring chart or a hard reference. 
                    return new EsResult(ResultCode.CannotCreateAssignment);
                }
            }

            // Example: a source flagged SinkRole | OptionalConnection, or a sink flagged
            // OptionalConnection without SinkRole, ends here with CannotCreateAssignment.
            if ((source.Flags & (VariableFlags.SinkRole | VariableFlags.OptionalConnection)) ==
                (VariableFlags.SinkRole | VariableFlags.OptionalConnection) ||
                (sink.Flags & (VariableFlags.SinkRole | VariableFlags.OptionalConnection)) ==
                VariableFlags.OptionalConnection)
            {
                // An optional unconnected macro pin contains no direction information, 
                // and consequently can neither act as source or sink of an input or 
                // output assignment (see WI 20815).
                return new EsResult(ResultCode.CannotCreateAssignment);
            }

            // Check uniqueness of the sink

            if (sink.Expression != null)
            {
                if (source.Expression != null)
                {
                    // An existing assignment between exactly these two expressions is rejected,
                    // unless it is the assignment being replaced.
                    IOAssignment assignment = sink.Expression.FindIOAssignment(
                        false, source.Expression);
                    if (assignment != null && !assignment.Equals(oldAssignment))
                    {
                        result = new EsResult(ResultCode.CannotAssign,
                            PathHelper.GetPath(source.Expression),
                            PathHelper.GetPath(sink.Expression));
                        return result;
                    }
                }

                // ExternalVariable, SymbolicReference and HardReference sinks may take several
                // assignments; every other sink type is tested for existing references in three
                // steps, each with its own result code.
                if (!AllowsMultipleAssignments(sink.Expression))
                {
                    
                    // This first error also carries a location navigator for the sink expression,
                    // loaded from its working context.
                    if (sink.Expression.IsReferenced(
                        RefTypes.SinkAssignment | RefTypes.IgnoreSymbolicRef, oldAssignment) )
                    {
                        FunctionChartsFrame frame = FunctionChartsFrame.Load(
                            sink.Expression.GetWorkingContext());

                        ILocationNavigator navigator = frame.GetLocationNavigator(
                            sink.Expression, null, null);
                        result = new EsResult(ResultCode.MultipleSinkAssignmentsNotAllowed,
                            PathHelper.GetPath(sink.Expression));
                        ((EsResult)result).LocationNavigator = navigator;
                        return result;
                    }
                    if (sink.Expression.IsReferenced(
                        RefTypes.HardRef, RefTargets.Self, oldAssignment) )
                    {
                        result = new EsResult(ResultCode.ExtRefAlreadyAssigned,
                            PathHelper.GetPath(sink.Expression));
                        return result;
                    }
                    if (sink.Expression.IsReferenced(
                        RefTypes.SinkAssignment, RefTargets.Self, oldAssignment))
                    {
                        result = new EsResult(ResultCode.SymRefAlreadyAssigned,
                            PathHelper.GetPath(sink.Expression));
                        return result;
                    }
                }
            }

            // Only sinks whose unit is a Loupe get the next two checks: ExternalVariable and
            // HardReference sinks need write access on the loupe, and no member sink may close a
            // cycle of output assignments between units.
            if (sink.Unit is Loupe loupe)
            {
                switch (sink.TypeId)
                {
                    case DomainObjectIds.ExternalVariable.Type:
                    case DomainObjectIds.HardReference.Type:
                        if (loupe.NoWriteAccess)
                        {
                            result = new EsResult(ResultCode.ExternalReferenceNotPossible);
                            return result;
                        }
                        break;
                }

                // Don't create feedback loops
                if (IntroducesFeedbackLoop(source.Expression, sink.Expression))
                {
                    result = new EsResult(ResultCode.WouldGenerateFeedbackLoop);
                    return result;
                }
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Picks the assignment class. ExternalVariable and HardReference sinks get an output
        /// assignment. IOVariable sinks get one when their flags do not match the sink role
        /// (CorrespondsToRole with false, as GetEnvironment passes for the sink). Otherwise an
        /// input assignment is created, micro-based when the parent is a WiringChart and core-based
        /// for any other parent.
        /// </summary>
        public static IOAssignment CreateDomainObject(DomainObject parent, Endpoint sink)
        {
            switch (sink.TypeId)
            {
                case DomainObjectIds.IOVariable.Type:
                    if (!ConnectorHelper.CorrespondsToRole(sink.Flags, false))
                        return new OutputAssignmentMicroBased();

                    break;

                case DomainObjectIds.ExternalVariable.Type:
                case DomainObjectIds.HardReference.Type:
                    return new OutputAssignmentMicroBased();
            }

            if (parent is WiringChart)
                return new InputAssignmentMicroBased();

            return new InputAssignmentCoreBased();
        }


        /// <summary>
        /// Resolves a logical path to the partner endpoint. An existing Expression at the path is
        /// used directly, and a non-Expression object fails. When nothing is found, a symbolic
        /// reference to the path is fetched or created in the first endpoint's unit and marked as
        /// substitute.
        /// </summary>
        private IEsResult PrepareLogicalPath(LogicalPath logicalPath)
        {
            IDomainObject parsedObject = null;
            IEsResult parsingResult = null;

            // Without a resolution context no parsing happens and parsingResult stays null, so the
            // symbolic branch below runs with no parse result to fall back on.
            if (logicalPath.ResolutionContextObject != null)
            {
                parsingResult = PathHelper.ParsePath(
                    logicalPath.Path, logicalPath.ResolutionContextObject, false, out parsedObject);
            }

            if (parsedObject == null)
            {
                // Path does not refer to any existing object. Therefore create a symbolic 
                // reference to the absolute variable path if possible. 
                // For this purpose we have to know in which unit the variable is located.
                // This could be computed from the parent of the first endpoint unless the
                // latter is a wiring chart connector.

                if (m_Endpoint1.IsDeleted)
                    return new EsResult(ResultCode.ObjectAlreadyDeleted);

                // With Roles.None, an I/O variable endpoint always yields the parent of its
                // representative, and any other endpoint yields its representative.
                OrganizationUnit orgUnit = GetEnvironment(m_Endpoint1, Roles.None) as OrganizationUnit;
                if (orgUnit == null)
                {
                    return new EsResult(ResultCode.WrongParentObject,
                        PathHelper.GetPath(m_Endpoint1.Expression),
                        DomainObjectType.GetLocalizedTypeName(
                            m_Endpoint1.Expression.Meta, DomainObjectIds.SymbolicReference.Type));
                }

                IEsResult result = SymbolicReference.GetOrCreateInstance(
                    m_CheckOnly, orgUnit, logicalPath.Path, out parsedObject);

                // An InvalidOperandPath error from symbolic resolution is replaced by the earlier
                // parse result when one exists; any other failure is returned as is.
                if (!result.IsOK)
                {
                    // If parsing failed despite symbolic resolution then the parsing error.
                    // Otherwise propagate the error from symbolic resolution.
                    if (EsResult.HasCode(result, ResultCode.InvalidOperandPath) &&
                        parsingResult != null)
                    {
                        return parsingResult;
                    }

                    return result;
                }

                // The parse result is passed on as the fallback that EvaluateEndpoints returns
                // when no role applies to the symbolic reference.
                m_Endpoint2 = new Endpoint((Expression)parsedObject, true);
                return EvaluateEndpoints(parsingResult);
            }
            else
            {
                Expression expression = parsedObject as Expression;
                if (expression == null)
                    return new EsResult(ResultCode.CannotCreateAssignment);

                m_Endpoint2 = new Endpoint(expression);
                return EvaluateEndpoints();
            }
        }

        /// <summary>
        /// Resolves a raw operand within the first endpoint's organization unit; when the first
        /// endpoint yields no such unit, WrongParentObject names the ExternalVariable type.
        /// </summary>
        private IEsResult PrepareOperand(OperandDescriptor operandDescriptor)
        {
            if (m_Endpoint1.IsDeleted)
                return new EsResult(ResultCode.ObjectAlreadyDeleted);

            OrganizationUnit orgUnit = GetEnvironment(m_Endpoint1, Roles.None) as OrganizationUnit;
            if (orgUnit == null)
            {
                return  new EsResult(ResultCode.WrongParentObject,
                    PathHelper.GetPath(m_Endpoint1.Expression),
                    DomainObjectType.GetLocalizedTypeName(
                        m_Endpoint1.Expression.Meta, DomainObjectIds.ExternalVariable.Type));
            }

            IEsResult result = ResolveOperand(
                orgUnit, m_Endpoint1.Expression, operandDescriptor.Operand,
                operandDescriptor.OperandType, out m_Endpoint2);

            if (!result.IsOK)
                return result;

            // TypeId 0 means resolution produced no object, which ResolveOperand allows only in
            // check-only mode. The endpoint is then rebuilt without expression, with
            // ExternalVariable as its type and the unit as its representative, so the role table
            // still has an entry to match against.
            if (m_Endpoint2.TypeId == 0)
                m_Endpoint2 = new Endpoint(DomainObjectIds.ExternalVariable.Type, orgUnit);

            return this.EvaluateEndpoints();
        }

        /// <summary>
        /// Substitutes the endpoints, then tries endpoint1 as source and, if that is not possible
        /// or fails, as sink. roleMismatchResult is returned when no role applies; when both
        /// attempts run and fail, the sink attempt's result is returned.
        /// </summary>
        private IEsResult EvaluateEndpoints(IEsResult roleMismatchResult = null)
        {
            // Reset for each evaluation; the substitution helpers set it whenever they call a
            // target system or create objects, and it decides whether the deletion check is
            // repeated.
            m_ExternalCall = false;

            if (m_Endpoint1.IsDeleted || m_Endpoint2.IsDeleted)
                return new EsResult(ResultCode.ObjectAlreadyDeleted);

            // Evaluate substitutes such as symbolic and external/hard references to
            // local objects if a hook is being called.

            IEsResult result = SubstituteEndpoint(m_Endpoint2, ref m_Endpoint1);
            // SubstituteEndpoint returns null when its case does not apply and OK or an error
            // otherwise; null counts as success here.
            if (!result.IsNullOrOK())
                return result;

            // Runs after endpoint1 may already have been replaced, so endpoint2 is resolved
            // against the new endpoint1.
            result = SubstituteEndpoint(m_Endpoint1, ref m_Endpoint2);
            if (!result.IsNullOrOK())
                return result;

            // Because of ??, the second call runs only when the first returned null, so at most
            // one of the two calls does any work in each evaluation.
            result = SubstituteWithLocalEquivalent(m_Endpoint1, ref m_Endpoint2) ??
                     SubstituteWithLocalEquivalent(m_Endpoint2, ref m_Endpoint1);
            if (!result.IsNullOrOK())
                return result;

            if (m_ExternalCall)
            {
                // Check again whether substitutes are deleted...
                if (m_Endpoint1.IsDeleted || m_Endpoint2.IsDeleted)
                    return new EsResult(ResultCode.ObjectAlreadyDeleted);
            }

            // Determine source and sink

            Roles roles = DetermineRoles(m_Endpoint1, m_Endpoint2);
            // Starts from the caller's fallback, which is usually null, so a None role result ends
            // with either that fallback or CannotCreateAssignment.
            result = roleMismatchResult;

            if ((roles & Roles.Source) != 0)
            {
                // Endpoint1 may act as a source. Determine environment and verify that an
                // assignment as per the current assignment context (input or output) can 
                // be created.

                result = DetermineEnvironment(m_Endpoint1, m_Endpoint2, out m_Parent);
                // On success, the Unit values DetermineEnvironment stored on both endpoints feed
                // CanCreateAssignment.
                if (result.IsOK)
                {
                    result = CanCreateAssignment(m_Endpoint1, m_Endpoint2, m_OldAssignment);
                    if (result.IsOK)
                    {
                        Source = m_Endpoint1;
                        Sink = m_Endpoint2;
                        return result;
                    }
                }

            }

            // Reached when endpoint1 cannot be a source or its source attempt failed; the same two
            // checks run with the endpoints swapped, and m_Parent is overwritten.
            if ((roles & Roles.Sink) != 0)
            {
                // Unless it failed before Endpoint2 may act as a source (that is a sink for
                // Endpoint1 may act as a source for the current assignment context). Now do
                // the same analogously for Endpoint2.

                result = DetermineEnvironment(m_Endpoint2, m_Endpoint1, out m_Parent);
                if (result.IsOK)
                {
                    result = CanCreateAssignment(m_Endpoint2, m_Endpoint1, m_OldAssignment);
                    if (result.IsOK)
                    {
                        Source = m_Endpoint2;
                        Sink = m_Endpoint1;
                        return result;
                    }
                }
            }

            // Example: roles Source | Sink with both attempts failing return the sink attempt's
            // error; roles None without a fallback return CannotCreateAssignment.
            return result ?? new EsResult(ResultCode.CannotCreateAssignment);
        }

        /// <summary>
        /// Replaces otherEndpoint when it is an unsubstituted IOVariable of kind Direct and
        /// localEndpoint has an expression. The operand is then resolved by the target system of
        /// the other endpoint's representative, with the local expression as context. Returns null
        /// when this case does not apply, and otherwise an error or OK. When the target leaves the
        /// item unprocessed, the endpoint is kept.
        /// </summary>
        private IEsResult SubstituteEndpoint(
            Endpoint localEndpoint, ref Endpoint otherEndpoint)
        {
            // We want to determine the real representation of the valid operand. This may be:

            // - An existing object of the respective unit (including the unit itself):
            // then we store a hard reference to it (if not yet existing) and use the 
            // hard reference for further processing.

            // - An absolute variable: then we either store a hard reference to the variable
            // or (if available) look for an existing object associated with that variable. 
            // In the latter case we refer to that object directly.

            // - An unavailable object whose type is known from the resolution context: in
            // this case we store a symbolic reference with the respective path and use 
            // that symbolic reference for further processing.

            if (!otherEndpoint.IsSubstitute)
            {
                // The other endpoint has not been substituted yet by some referential object.

                if (otherEndpoint.Expression is IOVariable otherIOVariable &&
                    (VariableKind)otherIOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableKind) == VariableKind.Direct &&
                    localEndpoint.Expression != null)
                {
                    // The other endpoint represents an operand. Let's ask for symbolic resolution.

                    m_ExternalCall = true;

                    DomainObject otherUnit = otherEndpoint.Representative;
                    TargetProxy targetSys = otherUnit.GetTargetSystem();
                    ResolutionMode resolutionMode = (m_CheckOnly)?
                        ResolutionMode.Check : ResolutionMode.Import;
                    ResolutionItem item = new ResolutionItem(otherIOVariable);
                    OperandResolutionContext operandContext = new OperandResolutionContext(
                        m_CallContext, item, otherUnit, localEndpoint.Expression, null);
                    IEsResult result = targetSys.ResolveOperand(resolutionMode, operandContext);
                    if (!result.IsNullOrOK())
                        return result;

                    if (item.IsProcessed)
                    {
                        // A processed item without an object is accepted only in check-only mode,
                        // where the endpoint becomes an expression-less one with TypeId 0.
                        if (item.ResolvedObject == null && !m_CheckOnly)
                            return EsResult.OperationNotSupported;

                        // The symbolic replacement of the other related object may either be
                        // a hard reference to an existing object, a symbolic reference to a
                        // non-existing object or, in impossible cases, an external variable.

                        otherEndpoint = ResolvedOperandToEndpoint(item.ResolvedObject);
                    }

                    return EsResult.OK;
                }
            }

            // Null tells EvaluateEndpoints that this case did not apply, unlike OK, which means it
            // did.
            return null;
        }

        /// <summary>
        /// Replaces otherEndpoint by an object of the local unit. An unsubstituted ExternalVariable
        /// or SymbolicReference whose representative is not the local unit is re-resolved in that
        /// unit. Otherwise, when the local side belongs to a Loupe and the other to an
        /// OrganizationUnitMain, a hard reference from the loupe is looked up or created. Returns
        /// null when no case applies.
        /// </summary>
        private IEsResult SubstituteWithLocalEquivalent(
            Endpoint localEndpoint, ref Endpoint otherEndpoint)
        {

            // We want to convert any direct external variable, local symbolic reference as well
            // as I/O and variable members that belong to other units into a hard reference that
            // refers to the real local variable. Local I/O and variable members should already
            // be handled because of their representative.

            if (!otherEndpoint.IsSubstitute)
            {
                // The other endpoint has not been substituted yet by some referential object.

                if (otherEndpoint.Expression is ExternalVariable extVar)
                {
                    // The other endpoint represents an operand. Let's check whether this operand
                    // refers to some variable of the local unit.

                    OrganizationUnit localUnit = GetEnvironment(localEndpoint, Roles.None) as OrganizationUnit;
                    // A null local unit, or a reference that already belongs to the local unit,
                    // leaves the endpoint as it is but still returns OK, which keeps the second
                    // call in EvaluateEndpoints from running.
                    if (localUnit != null && !localUnit.Equals(otherEndpoint.Representative))
                    {
                        m_ExternalCall = true;

                        // The external variable itself is handed to the target system as the
                        // operand, with the local expression as assignment context.
                        IEsResult result = ResolveOperand(
                            localUnit, localEndpoint.Expression, extVar, null, out otherEndpoint);

                        if (!result.IsOK)
                            return result;
                    }

                    return EsResult.OK;
                }

                if (otherEndpoint.Expression is SymbolicReference symRef)
                {
                    // The other endpoint represents some symbolic object. 
                    // Let's check whether this object is defined by some variable of the local unit.

                    OrganizationUnit localUnit = GetEnvironment(localEndpoint, Roles.None) as OrganizationUnit;
                    if (localUnit != null && !localUnit.Equals(otherEndpoint.Representative))
                    {
                        m_ExternalCall = true;

                        // The path attribute of the foreign symbolic reference becomes the key of
                        // the symbolic reference fetched or created in the local unit.
                        string objKey = (string)symRef.GetAttribute(DomainObjectIds.SymbolicReference.Attributes.Path);

                        IEsResult result = SymbolicReference.GetOrCreateInstance(
                            m_CheckOnly, localUnit, objKey, out IDomainObject localRelatedObject);

                        if (!result.IsOK)
                            return result;

                        otherEndpoint = new Endpoint((Expression)localRelatedObject, true);
                    }

                    return EsResult.OK;
                }
            }

            // Reached when the other endpoint is already a substitute, or is neither an
            // ExternalVariable nor a SymbolicReference.
            if (localEndpoint.Representative is Loupe sourceLoupe &&
                otherEndpoint.Representative is OrganizationUnitMain)
            {
                // A hard reference found for the loupe and the other expression is reused; only
                // when none is found is one built.
                HardReference localReference = HardReference.Lookup(
                    sourceLoupe.MicroObject, otherEndpoint.Expression.MicroObject);

                if (localReference == null)
                {
                    m_ExternalCall = true;

                    ExpressionReferenceParams referenceParams = new ExpressionReferenceParams(
                        DomainObjectIds.HardReference.Type)
                    {
                        Expression = otherEndpoint.Expression as IDomainObject
                    };

                    // The new reference points to the other endpoint's expression and is placed in
                    // the loupe's external variable declaration at HardReferenceCreationPosition.
                    HardReference.Builder referenceBuilder = new HardReference.Builder(
                        referenceParams,
                        sourceLoupe.ExternalVarDeclaration,
                        HardReferenceCreationPosition);

                    DomainCreator domainCreator = new DomainCreator(m_CheckOnly, m_CallContext);

                    IEsResult result = domainCreator.CreateInstance(referenceBuilder);
                    if (!result.IsOK)
                        return result;

                    // The builder reports the created object through
                    // referenceParams.CreatedObject.
                    localReference = (HardReference)referenceParams.CreatedObject;
                }

                otherEndpoint = new Endpoint(localReference, true);
                return EsResult.OK;
            }

            return null;
        }

        /// <summary>
        /// Resolves operand in orgUnit through its target system, with the unit's
        /// ExternalVarDeclaration as resolution target and assignmentContext as context. If the
        /// target does not process the item, a non-null operand is resolved by name among
        /// ExternalVariables. A null resolved object is otherwise accepted only in check-only mode.
        /// endpoint stays null on every failure.
        /// </summary>
        private IEsResult ResolveOperand(OrganizationUnit orgUnit, Expression assignmentContext,
                object operand, string operandType, out Endpoint endpoint)
        {
            endpoint = null;

            m_ExternalCall = true;

            TargetProxy targetSys = orgUnit.GetTargetSystem();
            ResolutionMode resolutionMode = (m_CheckOnly)?
                ResolutionMode.Check : ResolutionMode.Import;
            ResolutionItem item = new ResolutionItem(operand);
            OperandResolutionContext operandContext = new OperandResolutionContext(
                m_CallContext, item, orgUnit.ExternalVarDeclaration, assignmentContext, operandType);
            IEsResult result = targetSys.ResolveOperand(resolutionMode, operandContext);
            if (!result.IsNullOrOK())
                return result;

            IDomainObject resolvedObject = item.ResolvedObject;

            // A target that leaves IsProcessed false falls back to name lookup; its last argument
            // is the ExternalVariable type in import mode and 0 in check mode, and a null answer
            // gives OperationNotSupported in both.
            if (!item.IsProcessed && operand != null)
            {
                // Targets that do not implement operand resolution at all, provide normal
                // resolution of variables by name.

                resolvedObject = DomainHelper.ResolveInputByName(
                    operand, orgUnit.ExternalVarDeclaration,
                    new int[] { DomainObjectIds.ExternalVariable.Type },
                    m_CheckOnly ? 0 : DomainObjectIds.ExternalVariable.Type);

                if (resolvedObject == null)
                    return EsResult.OperationNotSupported;
            }
            else if (resolvedObject == null && !m_CheckOnly)
                return EsResult.OperationNotSupported;

            endpoint = ResolvedOperandToEndpoint(resolvedObject);
            return EsResult.OK;
        }

        /// <summary>
        /// Null becomes an expression-less endpoint with TypeId 0 (IsSubstitute stays false,
        /// because the constructor only sets it together with an expression); a non-Expression
        /// object throws FunctionChartException.
        /// </summary>
        private Endpoint ResolvedOperandToEndpoint(IDomainObject resolvedObject)
        {
            Expression resultExpression = resolvedObject as Expression;
            if (resolvedObject != null && resultExpression == null)
            {
                throw new FunctionChartException(
                    "ResolveOperand: Resolved object must be of type Expression");
            }

            return new Endpoint(resultExpression, true);
        }


        /// <summary>
        /// Returns the unit an endpoint belongs to: for an IOVariable matching role, or any
        /// IOVariable when role is None, the parent of its representative; otherwise the
        /// representative itself, which is null for an endpoint built from a null expression.
        /// </summary>
        private static DomainObject GetEnvironment(Endpoint endpoint, Roles role)
        {
            DomainObject result = endpoint.Representative;

            if (endpoint.Expression is IOVariable &&
                (role == Roles.None ||
                ConnectorHelper.CorrespondsToRole(endpoint.Flags, role == Roles.Source)))
            {
                // For I/O variables acting in the sought role, the environment is the parent
                // of the representative.
                return result.Parent;
            }

            // Otherwise the sought object is the representative of this endpoint.

            return result;
        }

        /// <summary>
        /// Collects every Program, Resource and Environment on obj1's ancestor chain, obj1
        /// included. It then walks obj2's chain, obj2 included, and returns the first object found
        /// in that set, or null. Example: two Programs under one Resource give that Resource.
        /// </summary>
        private static DomainObject GetCommonParent(DomainObject obj1, DomainObject obj2)
        {
            HashSet<DomainObject> objects = new HashSet<DomainObject>();
            while (obj1 != null)
            {
                if (obj1 is Program || obj1 is Resource || obj1 is Environment)
                    objects.Add(obj1);

                obj1 = obj1.Parent;
            }

            while (obj2 != null)
            {
                if (objects.Contains(obj2))
                    return obj2;

                obj2 = obj2.Parent;
            }

            return null;
        }

        /// <summary>
        /// A null expression passes. The Assignable attribute blocks only when it is explicitly
        /// false, so a missing attribute counts as assignable. Pins flagged InvalidConnector always
        /// fail, and references to macro pins fail only when the target meta is known and lacks
        /// NestedCharts.
        /// </summary>
        private static IEsResult IsAssignable(Endpoint endpoint)
        {
            IEsResult result;

            if (endpoint.Expression != null)
            {
                object isValid = endpoint.Expression.GetAttribute(DomainObjectIds.Common.Attributes.Assignable);
                if (false.Equals(isValid))
                {
                    result = new EsResult(ResultCode.CannotCreateUnitAssignment,
                        PathHelper.GetPath(endpoint.Expression));
                    return result;
                }

                if ((endpoint.Flags & VariableFlags.InvalidConnector) != 0)
                {
                    result = new EsResult(ResultCode.AssignmentToMacroInstanceNotAllowed);
                    return result;
                }

                if ((endpoint.Flags & VariableFlags.ReferenceToMacroPin) != 0)
                {
                    TargetMeta targetMeta = endpoint.Expression.GetTargetMeta();
                    if (targetMeta != null &&
                         ((targetMeta.Features & TargetFeatures.NestedCharts) == 0L))
                    {
                        result = new EsResult(
                                ResultCode.AssignmentToMacroInstanceNotAllowed);
                        return result;
                    }
                }
            }

            return EsResult.OK;
        }

        /// <summary>
        /// Only member-to-member assignments are analysed. A breadth-first search starts at the
        /// sink's unit and follows existing output assignments, tracing each unit's variables from
        /// the static section on to the units owning their sink members. Reaching the source unit
        /// means the new assignment would close a cycle. Example: source in unit A, sink in unit B,
        /// and B already assigns a member of A; A is queued and matched, so the result is true.
        /// </summary>
        private static bool IntroducesFeedbackLoop(IDomainObject source, IDomainObject sink)
        {
            if (source != null && source.GetObjectType().Id == DomainObjectIds.VariableMember.Type &&
                sink != null && sink.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
            {
                // Analyze output assignments only...

                IDomainObject sourceUnit = source.FindParent(
                    DomainObjectIds.OrganizationUnit.Type, false);

                IDomainObject sinkUnit = sink.FindParent(
                    DomainObjectIds.OrganizationUnit.Type, false);

                if (sourceUnit != null && sinkUnit != null)
                {
                    // visited holds the units already queued, so each of them is expanded at most
                    // once and the search ends even when cycles already exist.
                    HashSet<IDomainObject> visited = new HashSet<IDomainObject>();
                    Queue<IDomainObject> toVisit = new Queue<IDomainObject>();
                    toVisit.Enqueue(sinkUnit);

                    while (toVisit.Count > 0)
                    {
                        IDomainObject unit = toVisit.Dequeue();
                        if (sourceUnit.Equals(unit))
                        {
                            // The first output assignment within the sink unit that transitively
                            // leads to the source unit so that the output assignment path connecting
                            // the source and the sink would become closed by creating the new output
                            // assignment will be closing the circle!
                            return true;
                        }

                        // Iterate over all variables of the current unit in order to trace any
                        // existing output assignments to actual unit sinks. Consider how this
                        // unit, if available, is related to a unit sink and remember it for
                        // further tracing in that case.

                        using (IDomainObjectCollection eiVariables =
                            unit.GetLinkedObject(DomainObjectIds.OrganizationUnit.Relations.IOVarDeclaration).GetLinkedObjects(DomainObjectIds.IOVarDeclaration.Relations.Members))
                        {
                            // Scanning starts at the index FindSection returns for the static
                            // section and runs to the end of the member collection.
                            int startIndex = IOVarDeclaration.FindSection(eiVariables,
                                IOVarDeclaration.GetSectionPos(SectionType.Static));

                            for (int varIndex = startIndex;
                                 varIndex < eiVariables.Count; ++varIndex)
                            {
                                TraceAssignmentsToSinks(eiVariables[varIndex], visited, toVisit);
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the assignments in which the member is source and queues the unvisited units of
        /// sink variable members; sinks of other types are ignored. It then recurses into the
        /// member's components, so nested members are traced too.
        /// </summary>
        private static void TraceAssignmentsToSinks(
             IDomainObject member, HashSet<IDomainObject> visited, Queue<IDomainObject> toVisit)
        {
            using (IDomainObjectCollection sources =
                member.GetLinkedObjects(DomainObjectIds.VariableMember.Relations.IOAssignmentsAsSource))
            {
                foreach (IDomainObject outputAssignment in sources)
                {
                    IDomainObject sink = outputAssignment.GetLinkedObject(
                        DomainObjectIds.IOAssignment.Relations.SinkExpression);

                    if (sink.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
                    {
                        IDomainObject unit = sink.FindParent(
                            DomainObjectIds.OrganizationUnit.Type, false);

                        if (unit != null && visited.Add(unit))
                            toVisit.Enqueue(unit);
                    }
                }
            }

            using (IDomainObjectCollection components =
                member.GetLinkedObjects(DomainObjectIds.VariableMember.Relations.Members))
            {
                foreach (IDomainObject component in components)
                {
                    TraceAssignmentsToSinks(component, visited, toVisit);
                }
            }
        }

        /// <summary>
        /// Returns true for ExternalVariable, SymbolicReference and HardReference sinks; a null
        /// sink maps to -1 and returns false.
        /// </summary>
        private static bool AllowsMultipleAssignments(Expression sink)
        {
            int typeId = sink?.DomainType.Id ?? -1;

            return typeId == DomainObjectIds.ExternalVariable.Type ||
                   typeId == DomainObjectIds.SymbolicReference.Type ||
                   typeId == DomainObjectIds.HardReference.Type;
        }


        // Check prototypes...

        private static Roles Check_IO_IO(Endpoint ioVariable1, Endpoint ioVariable2)
        {
            // Two I/O variables with different flag roles keep endpoint1's role. With equal roles,
            // the role is inverted when endpoint1's representative is the parent of endpoint2's,
            // and kept when endpoint2's representative is the parent of endpoint1's; any other
            // pair gets None. Example: both are Source by flags, and endpoint2's representative
            // has endpoint1's representative as parent, so endpoint1 becomes Sink.
            Roles roles = ioVariable1.RoleFromFlags();
            if (roles == ioVariable2.RoleFromFlags())
            {
                if (ioVariable1.Representative.Equals(ioVariable2.Representative.Parent))
                    return Invert(roles);

                if (!ioVariable2.Representative.Equals(ioVariable1.Representative.Parent))
                    return Roles.None;
            }

            return roles;
        }

        /// <summary>
        /// Two variable members need opposite flag roles: endpoint1's flag role is returned, for
        /// example Source against a SinkRole member, and None when both flags agree.
        /// </summary>
        private static Roles Check_VM_VM(Endpoint varMember1, Endpoint varMember2)
        {
            Roles roles = varMember1.RoleFromFlags();
            if (roles == varMember2.RoleFromFlags())
                return Roles.None;
            
            return roles;
        }

        /// <summary>
        /// Equal flag roles are allowed only when both endpoints share a representative; in every
        /// other case endpoint1's flag role is returned.
        /// </summary>
        private static Roles Check_VM_IO(Endpoint varMember1, Endpoint ioVariable2)
        {
            Roles roles = varMember1.RoleFromFlags();
            if (roles == ioVariable2.RoleFromFlags() &&
                !varMember1.Representative.Equals(ioVariable2.Representative))
                return Roles.None;

            return roles;
        }

        /// <summary>
        /// Serves both ExternalVariable and HardReference partners: the member and the reference
        /// must share a representative, and then the member's flag role decides.
        /// </summary>
        private static Roles Check_VM_ExtRef(Endpoint varMember1, Endpoint extRef2)
        {
            if (!varMember1.Representative.Equals(extRef2.Representative))
                return Roles.None;

            return varMember1.RoleFromFlags();
        }

        /// <summary>
        /// The parent of the I/O variable's representative must be the representative of the
        /// external reference.
        /// </summary>
        private static Roles Check_IO_ExtRef(Endpoint ioVariable1, Endpoint extRef2)
        {
            if (!ioVariable1.Representative.Parent.Equals(extRef2.Representative))
                return Roles.None;

            return ioVariable1.RoleFromFlags();
        }

        /// <summary>
        /// Besides a shared representative, the member must have the sink role, so the symbolic
        /// reference can only be the source; this matches the table entry that gives a lone
        /// symbolic reference only Source.
        /// </summary>
        private static Roles Check_VM_SymRef(
            Endpoint varMember1, Endpoint symRef2)
        {
            if (!varMember1.Representative.Equals(symRef2.Representative))
                return Roles.None;

            Roles roles = varMember1.RoleFromFlags();
            if (roles != Roles.Sink)
                return Roles.None;

            return roles;
        }

        /// <summary>
        /// Applies the same rule as Check_VM_SymRef, but compares the parent of the I/O variable's
        /// representative.
        /// </summary>
        private static Roles Check_IO_SymRef(
             Endpoint ioVariable1, Endpoint symRef2)
        {
            if (!ioVariable1.Representative.Parent.Equals(symRef2.Representative))
                return Roles.None;

            Roles roles = ioVariable1.RoleFromFlags();
            if (roles != Roles.Sink)
                return Roles.None;

            return roles;
        }

        /// <summary>
        /// Swaps a single Source or Sink; None and Source | Sink are returned unchanged.
        /// </summary>
        private static Roles Invert(Roles roles)
        {
            switch (roles)
            {
                case Roles.Source:
                    return Roles.Sink;

                case Roles.Sink:
                    return Roles.Source;
            }

            return roles;
        }


        /// <summary>
        /// Position argument for HardReference.Builder when SubstituteWithLocalEquivalent creates a
        /// hard reference in a loupe.
        /// </summary>
        private const int HardReferenceCreationPosition = 20502;

        /// <summary>
        /// Maps an ordered pair of endpoint type ids to the function giving endpoint1's roles, and
        /// DetermineRoles also tries the reversed pair. Entries with 0 as second type cover a
        /// partner without expression. I/O variables, external variables and hard references may
        /// then take either side, a variable member follows its flags, and a symbolic reference is
        /// only a source.
        /// </summary>
        static private readonly Dictionary<(int type1, int type2), Func<Endpoint, Endpoint, Roles>> 
            s_RoleCheckers = 
            new Dictionary<(int type1, int type2), Func<Endpoint, Endpoint, Roles>>
            {
                { (DomainObjectIds.IOVariable.Type     , DomainObjectIds.IOVariable.Type     ), (e1, e2) => Check_IO_IO        (e1, e2) },
                { (DomainObjectIds.VariableMember.Type , DomainObjectIds.VariableMember.Type ), (e1, e2) => Check_VM_VM        (e1, e2) },
                { (DomainObjectIds.VariableMember.Type , DomainObjectIds.IOVariable.Type     ), (e1, e2) => Check_VM_IO        (e1, e2) },
                { (DomainObjectIds.VariableMember.Type , DomainObjectIds.ExternalVariable.Type ), (e1, e2) => Check_VM_ExtRef    (e1, e2) },
                { (DomainObjectIds.VariableMember.Type , DomainObjectIds.HardReference.Type ), (e1, e2) => Check_VM_ExtRef    (e1, e2) },
                { (DomainObjectIds.VariableMember.Type , DomainObjectIds.SymbolicReference.Type ), (e1, e2) => Check_VM_SymRef    (e1, e2) },
                { (DomainObjectIds.IOVariable.Type     , DomainObjectIds.ExternalVariable.Type ), (e1, e2) => Check_IO_ExtRef    (e1, e2) },
                { (DomainObjectIds.IOVariable.Type     , DomainObjectIds.SymbolicReference.Type ), (e1, e2) => Check_IO_SymRef    (e1, e2) },

                { (DomainObjectIds.IOVariable.Type     , 0      ), (e1, e2) => Roles.Source | Roles.Sink },
                { (DomainObjectIds.VariableMember.Type , 0      ), (e1, e2) => e1.RoleFromFlags() },
                { (DomainObjectIds.ExternalVariable.Type, 0     ), (e1, e2) => Roles.Source | Roles.Sink },
                { (DomainObjectIds.HardReference.Type, 0      ), (e1, e2) => Roles.Source | Roles.Sink },
                { (DomainObjectIds.SymbolicReference.Type, 0     ), (e1, e2) => Roles.Source }
            };


        #region Inner types

        /// <summary>
        /// One side of an assignment, computed once from an expression: type id, variable flags,
        /// representative and whether it replaces the original partner. Only Unit is set later, by
        /// DetermineEnvironment.
        /// </summary>
        public sealed class Endpoint
        {
            /// <summary>
            /// With a null expression every property keeps its default: TypeId 0, no flags,
            /// IsSubstitute false whatever isSubstitute says, and no representative.
            /// </summary>
            public Endpoint(Expression expression, bool isSubstitute = false)
            {
                if (expression != null)
                {
                    this.Expression = expression;
                    TypeId = expression.DomainType.Id;

                    object attribute = expression.GetAttribute(DomainObjectIds.Common.Attributes.VariableFlags);
                    Flags = (attribute == null) ? 0 : (VariableFlags)attribute;
                    IsSubstitute = isSubstitute;

                    Representative = expression.GetRepresentative();
                }
            }

            /// <summary>
            /// Builds an endpoint without expression that still has a type and a representative, so
            /// role checks and GetEnvironment can work with it.
            /// </summary>
            public Endpoint(int typeId, DomainObject representative)
            {
                TypeId = typeId;
                Representative = representative;
            }

            public Expression Expression { get; }
            public int TypeId { get; }
            public VariableFlags Flags { get; }
            public bool IsSubstitute { get; }

            /// <summary>
            /// An endpoint without expression is never reported as deleted.
            /// </summary>
            public bool IsDeleted { get { return Expression != null && Expression.IsDeleted; } }
            public DomainObject Representative { get; }
            public OrganizationUnit Unit { get; set; }

            /// <summary>
            /// Never returns None: the SinkRole flag gives Sink, and its absence gives Source.
            /// </summary>
            public Roles RoleFromFlags()
            {
                if (((Flags & VariableFlags.SinkRole) == 0))
                    return Roles.Source;

                return Roles.Sink;
            }
        }

        /// <summary>
        /// A flags enum, so DetermineRoles can report Source | Sink when either direction is
        /// possible; EvaluateEndpoints tests each bit separately.
        /// </summary>
        [Flags]
        public enum Roles
        {
            None = 0,
            Source = 1,
            Sink = 2
        }

        #endregion


        private readonly bool m_CheckOnly;
        private readonly HookCallContext m_CallContext;

        /// <summary>
        /// The assignment being replaced, passed into every CanCreateAssignment call this instance
        /// makes.
        /// </summary>
        private IOAssignment m_OldAssignment;
        private Endpoint m_Endpoint1;
        private Endpoint m_Endpoint2;

        /// <summary>
        /// Backs Parent and is overwritten by each DetermineEnvironment attempt.
        /// </summary>
        private DomainObject m_Parent;

        /// <summary>
        /// Whether the current EvaluateEndpoints run called a target system or created objects; it
        /// is set by SubstituteEndpoint, SubstituteWithLocalEquivalent and ResolveOperand.
        /// </summary>
        private bool m_ExternalCall;
    }
}

/*
 * Models an assignment that links a source expression to a sink expression. It stores both ends,
 * the charts they sit on, their partition ids and an optional connector location and size for each
 * end on an underlying micro object. The static Create overloads prepare the endpoints with
 * IOAssignmentSetup. When an old assignment is given, they carry over its attributes and layout
 * and delete it, then build the new object through Builder and DomainCreator. The static copy and
 * delete hooks rebuild assignments whose endpoints were copied and remove those that lack an
 * endpoint. UpdateConnectors derives from the endpoints' partitions whether each end shows a
 * connector, and runs after creation and after Copy.
 */
using System;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
internal abstract partial class IOAssignment : DomainObject, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IIOAssignment, Siemens.Welrator.ES.Interfaces.IDomainObject, System.IServiceProvider
{
/// <summary>
/// Values 1 to 4 match the literal cases in ResolveCommonObjectId, so changing a value here also
/// requires changing that switch.
/// </summary>
public const byte CommonObjectId_SourceConnector = 1;

public const byte CommonObjectId_SinkConnector = 2;

public const byte CommonObjectId_SourceConnection = 3;

public const byte CommonObjectId_SinkConnection = 4;

/// <summary>
/// For each assignment linked to sourceObject through relationId, skips it when its own host is
/// among the copy's source objects. Otherwise it needs copies of both endpoint hosts and leaves the
/// assignment out when either is missing. It then resolves the copied expressions by their local
/// ids and duplicates the assignment onto them. Any non-OK result aborts the whole copy with
/// CopyMoveException.
/// </summary>
public static void CopyInHook(Siemens.Automation.MicroFrame.IMicroObject sourceObject, Siemens.Automation.MicroFrame.MicroRelationId relationId, Siemens.Automation.ObjectFrame.ICopyContext copyContext)
{
    using (Siemens.Automation.MicroFrame.IMicroObjectCollection microObjectCollection = sourceObject.TryGetLinkedObjects(relationId))
    {
        // No linked collection means there are no assignments to process.
        if (microObjectCollection == null)
        {
            return;
        }

        foreach (Siemens.Automation.MicroFrame.IMicroObject microObject in microObjectCollection)
        {
            if (copyContext.IsSourceObject(microObject.Host))
            {
                continue;
            }

            Siemens.Automation.MicroFrame.IMicroObject sourceExpression = microObject.GetLinkedObject(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceExpression);
            Siemens.Automation.ObjectFrame.ICoreObject sourceCopy = copyContext.GetCopy(sourceExpression.Host);
            if (sourceCopy == null)
            {
                continue;
            }

            Siemens.Automation.MicroFrame.IMicroObject sinkExpression = microObject.GetLinkedObject(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkExpression);
            Siemens.Automation.ObjectFrame.ICoreObject sinkCopy = copyContext.GetCopy(sinkExpression.Host);
            if (sinkCopy == null)
            {
                continue;
            }

            // Both new endpoints are resolved through the micro context loaded from the sink
            // copy's working context.
            Siemens.Automation.MicroFrame.IMicroContext workingContext = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.LoadMicroContext(Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(sinkCopy));
            Siemens.Automation.MicroFrame.IMicroObject newSource = workingContext.GetMicroObject(sourceCopy, sourceExpression.LocalId);
            Siemens.Automation.MicroFrame.IMicroObject newSink = workingContext.GetMicroObject(sinkCopy, sinkExpression.LocalId);
            IOAssignment assignment = DomainFactory.Map<IOAssignment>(microObject, throwOnError: true);
            // resetConnectors is false, so existing connector locations are kept where present.
            // IsNullOrOK accepts the null that Copy returns on success.
            if (Siemens.Welrator.FunctionCharts.Logic.Common.EsResultHelper.IsNullOrOK(assignment.Copy(newSource, newSink, resetConnectors: false, out var _)))
            {
                continue;
            }

            throw new Siemens.Automation.ObjectFrame.CopyMoveException();
        }
    }
}

/// <summary>
/// Deletes every assignment linked through relationId that lacks its source or its sink expression
/// link, so no assignment is left with only one end.
/// </summary>
public static void DeleteInHook(Siemens.Automation.MicroFrame.IMicroObject copiedObject, Siemens.Automation.MicroFrame.MicroRelationId relationId)
{
    using Siemens.Automation.MicroFrame.IMicroObjectCollection microObjectCollection = copiedObject.TryGetLinkedObjects(relationId);
    if (microObjectCollection == null)
    {
        return;
    }

    foreach (Siemens.Automation.MicroFrame.IMicroObject item in microObjectCollection)
    {
        if (item.GetLinkedObject(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceExpression) == null || item.GetLinkedObject(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkExpression) == null)
        {
            item.Delete();
        }
    }
}

/// <summary>
/// Read straight from the micro object. Unboxing throws if the attribute is null.
/// </summary>
public bool Negation => (bool)MicroObject.GetAttribute(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.Negation);

public IOAssignment()
{
}

/// <summary>
/// Produces debug text such as TypeName plus tag followed by "(source -&gt; sink)". Null endpoints
/// print as empty text.
/// </summary>
public override string ToString()
{
    DomainObject source = GetSource();
    DomainObject sink = GetSink();
    return $"{DomainType.Name}{Implementation.GetDebugTag()}({source} -> {sink})";
}

/// <summary>
/// Turns the dependent type byte of a common object id into a helper for one end. Each call returns
/// a new instance, and unknown types go to the base.
/// </summary>
public override object ResolveCommonObjectId(Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader, byte dependentType)
{
    switch (dependentType)
    {
        case 1:
            return new FloatingConnector(this, source: true);
        case 2:
            return new FloatingConnector(this, source: false);
        case 3:
            return new WiringEditorConnection(this, source: true);
        case 4:
            return new WiringEditorConnection(this, source: false);
    }

    return base.ResolveCommonObjectId(reader, dependentType);
}

public override bool IsDeleteEnabled()
{
    return true;
}

public override Siemens.Welrator.ES.ErrorHandling.IEsResult PrepareDelete(DeleteSet deleteSet)
{
    // Touches the sink side's chart or expression representative only when it differs from the
    // parent's. A failure stops the delete preparation here.
    Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = Touch(this, sourceEnvironment: false, deleteSet.TargetSystemData);
    if (!esResult.IsOK)
    {
        return esResult;
    }

    Expression source = (Expression)GetSource();
    Expression sink = (Expression)GetSink();
    // Values are transferred only when a sink exists, the call is not an Exchange, and the
    // deletion argument TransferValues is true. They are transferred only when FindValueSource
    // resolves a source.
    if (sink != null && deleteSet.CallContext != Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext.Exchange && deleteSet.DeletionParams.GetArgument<bool>("TransferValues"))
    {
        Siemens.Welrator.ES.Interfaces.IDomainObject valueSource = FindValueSource(source);
        if (valueSource != null)
        {
            ScheduleValueCopy(valueSource, sink);
        }
    }

    // Runs after the delete set is processed. Endpoints that were deleted in the same set are not
    // notified.
    deleteSet.OnPostDelete(delegate
    {
        if (source != null && !source.IsDeleted)
        {
            source.OnReferenceRemoved(RefTypes.SourceAssignment, true);
        }

        if (sink != null && !sink.IsDeleted)
        {
            sink.OnReferenceRemoved(RefTypes.SinkAssignment, true);
        }
    });
    return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
}

/// <summary>
/// Navigates to the source expression only when contextObject maps to a domain object with the same
/// representative as the linked source chart. Otherwise, including when no source chart is linked,
/// it navigates to the sink expression.
/// </summary>
public override Siemens.Automation.Basics.Browsing.IDomainContext GetNavigatorDestination(object contextObject)
{
    bool useSource = false;
    DomainObject domainObject = DomainFactory.Map<DomainObject>(contextObject);
    if (domainObject != null)
    {
        DomainObject linkedObject = GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceCfc);
        if (linkedObject != null)
        {
            DomainObject representative = linkedObject.GetRepresentative();
            useSource = object.Equals(representative, domainObject.GetRepresentative());
        }
    }

    DomainObject expression = GetExpression(useSource);
    return expression.GetNavigatorDestination(null);
}

protected override Siemens.Automation.Basics.DataBinding.IPropertyContainer CreatePropertyContainer()
{
    return new PropertyContainerIOAssignment(this);
}

public DomainObject GetSource()
{
    return GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
}

public DomainObject GetSink()
{
    return GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);
}

public DomainObject GetExpression(bool source)
{
    if (!source)
    {
        return GetSink();
    }

    return GetSource();
}

/// <summary>
/// Reads the ids stored by UpdateConnectors. There the source id is cleared when both ends share a
/// partition and no source chart is linked.
/// </summary>
public object GetPartitionId(bool source)
{
    return GetAttribute(source ? DomainObjectIds.IOAssignment.Attributes.SourcePartitionId : DomainObjectIds.IOAssignment.Attributes.SinkPartitionId);
}

/// <summary>
/// For the source end, falls back to the sink chart when no source chart is linked. The sink end
/// has no fallback.
/// </summary>
public DomainObject GetWiringChart(bool source)
{
    if (source)
    {
        return GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceCfc) ?? GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkCfc);
    }

    return GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkCfc);
}

/// <summary>
/// An end has a connector exactly when its location attribute is non-null, which UpdateConnector
/// controls.
/// </summary>
public bool HasConnector(bool source)
{
    object attribute = GetAttribute(source ? DomainObjectIds.IOAssignment.Attributes.SourceLocation : DomainObjectIds.IOAssignment.Attributes.SinkLocation);
    return attribute != null;
}

/// <summary>
/// Chooses connectors from the partitions of the positionables associated with each endpoint.
/// Example: source in P1 and sink in P2 gives both connectors and stores P1 and P2. With only a
/// sink partition, only the source end gets a connector; with only a source partition, only the
/// sink end. The same partition with no source chart link gives no connectors and a null source id.
/// No partitions at all gives no connectors.
/// </summary>
public void UpdateConnectors(bool reset)
{
    Expression source = (Expression)GetSource();
    Expression sink = (Expression)GetSink();
    Siemens.Automation.MicroFrame.IMicroObject microObject = MicroObject;
    bool hasSourceConnector = false;
    bool hasSinkConnector = false;
    object sourcePartitionId = PositionHelper.GetPartitionId(source.GetAssociatedPositionable(RefTypes.SourceAssignment, true));
    object sinkPartitionId = PositionHelper.GetPartitionId(sink.GetAssociatedPositionable(RefTypes.SinkAssignment, true));
    if (sourcePartitionId == null)
    {
        if (sinkPartitionId != null)
        {
            hasSourceConnector = true;
        }
    }
    else if (sinkPartitionId == null)
    {
        hasSinkConnector = true;
    }
    else if (!sinkPartitionId.Equals(sourcePartitionId) || microObject.GetLinkedObject(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceChart) != null)
    {
        hasSourceConnector = true;
        hasSinkConnector = true;
    }
    else
    {
        // Both ends are in one partition, so only the sink id is stored.
        sourcePartitionId = null;
    }

    microObject.SetAttribute(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourcePartitionId, sourcePartitionId);
    microObject.SetAttribute(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkPartitionId, sinkPartitionId);
    UpdateConnector(hasSourceConnector, reset, microObject, Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourceLocation, Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourceSize);
    UpdateConnector(hasSinkConnector, reset, microObject, Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkLocation, Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkSize);
}

/// <summary>
/// Creates a new assignment between newSource and newSink under the parent that
/// DetermineEnvironment picks for them, persisted in aggregation 504. It copies this assignment's
/// attributes and target attribute set, then adds the expression links and any chart links. Returns
/// null on success with copiedAssignment set. On an environment error it returns that result and
/// copiedAssignment stays null.
/// </summary>
public Siemens.Welrator.ES.ErrorHandling.IEsResult Copy(Siemens.Automation.MicroFrame.IMicroObject newSource, Siemens.Automation.MicroFrame.IMicroObject newSink, bool resetConnectors, out IOAssignment copiedAssignment)
{
    copiedAssignment = null;
    IOAssignmentSetup.Endpoint source = new IOAssignmentSetup.Endpoint(DomainFactory.Map<Expression>(newSource, throwOnError: true));
    IOAssignmentSetup.Endpoint sink = new IOAssignmentSetup.Endpoint(DomainFactory.Map<Expression>(newSink, throwOnError: true));
    Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = IOAssignmentSetup.DetermineEnvironment(source, sink, out var parent);
    if (!Siemens.Welrator.FunctionCharts.Logic.Common.EsResultHelper.IsNullOrOK(esResult))
    {
        return esResult;
    }

    IOAssignment copy = IOAssignmentSetup.CreateDomainObject(parent, sink);
    DomainImplementation implementation = parent.Factory.GetImplementation(copy.GetType());
    copy.ApplyParent(parent);
    DomainRelation relation = parent.Implementation.GetRelation(504);
    relation.PersistInstance(copy, implementation, -1, null);
    Siemens.Automation.MicroFrame.IMicroObject originalData = (Siemens.Automation.MicroFrame.IMicroObject)GetData(forWrite: false);
    Siemens.Automation.MicroFrame.IMicroObject copyData = (Siemens.Automation.MicroFrame.IMicroObject)copy.GetData(forWrite: false);
    // Attributes are copied before links are added, so the later UpdateConnectors sees any copied
    // location and size. It keeps them unless resetConnectors is true.
    DataHelper.CopyAttributes(originalData, copyData, Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.TypeId);
    DataHelper.CopyAttributeSet(originalData, copyData, Siemens.Welrator.FunctionCharts.MicroModel.TargetAttributeData.AttributeSets.TargetAttributes);
    Siemens.Automation.MicroFrame.IMicroContext context = copyData.Context;
    copyData.AddLink(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkExpression, newSink);
    copyData.AddLink(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceExpression, newSource);
    // Chart links are added only for endpoints that sit in a unit.
    if (source.Unit != null)
    {
        Siemens.Automation.MicroFrame.IMicroObject sourceChart = context.GetMicroObject(source.Unit.CoreObject);
        copyData.AddLink(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SourceChart, sourceChart);
    }

    if (sink.Unit != null)
    {
        Siemens.Automation.MicroFrame.IMicroObject sinkChart = context.GetMicroObject(sink.Unit.CoreObject);
        copyData.AddLink(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Relations.SinkChart, sinkChart);
    }

    // Must run after the links are added, because UpdateConnectors reads the SourceChart link and
    // both endpoint expressions.
    copy.UpdateConnectors(resetConnectors);
    copiedAssignment = copy;
    return null;
}

/// <summary>
/// Dry run of Create that takes the checkOnly path without a write context. It reports whatever
/// CreatedObject the params received, for example the old assignment when the replacement is
/// rejected.
/// </summary>
public static Siemens.Welrator.ES.Interfaces.ICreationResult CanCreate(Expression expression, object partner, IOAssignment oldAssignment, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams assignmentParams, Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext callContext = Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext.None)
{
    if (assignmentParams == null)
    {
        assignmentParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams();
    }

    Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = Create(checkOnly: true, callContext, expression, partner, oldAssignment, assignmentParams);
    return new Siemens.Welrator.FunctionCharts.Logic.Common.CreationResult(assignmentParams.CreatedObject, esResult);
}

/// <summary>
/// Creates inside a write context that commits on an OK result and aborts otherwise. The created
/// object is then passed through the factory's replacement tracker before it is reported.
/// </summary>
public static Siemens.Welrator.ES.Interfaces.ICreationResult Create(Expression expression, object partner, IOAssignment oldAssignment, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams assignmentParams, Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext callContext = Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext.None)
{
    using OperationMonitor.WriteContext writeContext = expression.Monitor.EnterWriteContext(OperationConstraints.None, args: (expression, partner, oldAssignment));
    if (assignmentParams == null)
    {
        assignmentParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams();
    }

    Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = Create(checkOnly: false, callContext, expression, partner, oldAssignment, assignmentParams);
    writeContext.CommitOrAbort(esResult);
    DomainCreator.ReplaceCreatedObject(expression.Factory.ReplacementTracker, assignmentParams);
    return new Siemens.Welrator.FunctionCharts.Logic.Common.CreationResult(assignmentParams.CreatedObject, esResult);
}

/// <summary>
/// Shared path for checking and creating. A given old assignment must not be deleted, and it turns
/// a None call context into Replace. After the endpoints are prepared, data is collected from the
/// old assignment, and the old assignment is deleted, or checked for deletion. The builder then
/// creates the new object in aggregation 504, and saved endpoint state is restored only after a
/// successful creation.
/// </summary>
public static Siemens.Welrator.ES.ErrorHandling.IEsResult Create(bool checkOnly, Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext callContext, IAssignable assignable, object partner, IOAssignment oldAssignment, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams assignmentParams)
{
    if (oldAssignment != null)
    {
        if (oldAssignment.IsDeleted)
        {
            return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ElementDeleted);
        }

        if (callContext == Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext.None)
        {
            callContext = Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext.Replace;
        }
    }

    IOAssignmentSetup assignmentSetup = new IOAssignmentSetup(checkOnly, callContext);
    if (assignmentParams == null)
    {
        assignmentParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams();
    }

    Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = assignmentSetup.PrepareEndpoints(assignable, partner, oldAssignment);
    if (!esResult.IsOK)
    {
        return esResult;
    }

    Func<Siemens.Welrator.ES.Interfaces.IDomainObject, Siemens.Welrator.ES.ErrorHandling.IEsResult> restoreSourceState = null;
    Func<Siemens.Welrator.ES.Interfaces.IDomainObject, Siemens.Welrator.ES.ErrorHandling.IEsResult> restoreSinkState = null;
    if (oldAssignment != null)
    {
        // Reconnecting the same source and sink is rejected, and the old assignment is reported as
        // the created object.
        if (!CollectDataFromOldAssignment(checkOnly, oldAssignment, assignmentSetup.Source.Expression, assignmentSetup.Sink.Expression, assignmentParams, ref restoreSourceState, ref restoreSinkState))
        {
            assignmentParams.CreatedObject = oldAssignment;
            return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ElementRefRejected);
        }

        esResult = oldAssignment.Frame.Delete(checkOnly, new IOAssignment[1] { oldAssignment }, false, callContext);
        if (!esResult.IsOK)
        {
            return esResult;
        }

        if (!checkOnly)
        {
            // Endpoints are prepared again without the old assignment, which is now deleted. In
            // check mode it still exists, so the first preparation stands.
            esResult = assignmentSetup.PrepareEndpoints(assignable, partner, null);
            if (!esResult.IsOK)
            {
                return esResult;
            }
        }
    }

    assignmentParams.TypeId = 0;
    assignmentParams.Source = assignmentSetup.Source.Expression;
    assignmentParams.Sink = assignmentSetup.Sink.Expression;
    assignmentParams.OldIOAssignment = oldAssignment;
    Builder builder = new Builder(assignmentParams, assignmentSetup.Parent, 504, assignmentSetup.Source, assignmentSetup.Sink);
    DomainCreator domainCreator = new DomainCreator(checkOnly, callContext);
    esResult = domainCreator.CreateInstance(builder);
    if (esResult.IsOK)
    {
        // Restores the reference state saved for endpoints that the new assignment keeps
        // unchanged.
        restoreSourceState?.Invoke(assignmentSetup.Source.Expression);
        restoreSinkState?.Invoke(assignmentSetup.Sink.Expression);
    }

    return esResult;
}

Siemens.Welrator.FunctionCharts.Logic.Interfaces.IAssignmentSnapshot Siemens.Welrator.FunctionCharts.Logic.Interfaces.IIOAssignment.CreateSnapshot()
{
    return new Siemens.Welrator.FunctionCharts.Logic.Private.Replace.AssignmentSnapshot(this);
}

/// <summary>
/// A wanted connector keeps its location and size unless reset is set or no location exists, in
/// which case both get the auto value. An unwanted connector has both cleared, which makes
/// HasConnector false.
/// </summary>
private static void UpdateConnector(bool hasConnector, bool reset, Siemens.Automation.MicroFrame.IMicroObject microObject, Siemens.Automation.MicroFrame.MicroAttributeId locationAttribute, Siemens.Automation.MicroFrame.MicroAttributeId sizeAttribute)
{
    if (hasConnector)
    {
        if (reset || microObject.GetAttribute(locationAttribute) == null)
        {
            object autoValue = DataHelper.GetULongAutoValue();
            microObject.SetAttribute(locationAttribute, autoValue);
            microObject.SetAttribute(sizeAttribute, autoValue);
        }
    }
    else
    {
        microObject.SetAttribute(locationAttribute, null);
        microObject.SetAttribute(sizeAttribute, null);
    }
}

/// <summary>
/// Schedules an attribute job that gives sink the non-null value of attribute 12 from source. It
/// then recurses pairwise over the members in relation 502 when both sides have the same count. A
/// count mismatch skips the members but keeps the top-level value.
/// </summary>
private void ScheduleValueCopy(Siemens.Welrator.ES.Interfaces.IDomainObject source, Siemens.Welrator.ES.Interfaces.IDomainObject sink)
{
    object attribute = source.GetAttribute(12);
    if (attribute != null)
    {
        new AttributeJob((DomainObject)sink, 12).NewValue(attribute);
    }

    using Siemens.Welrator.ES.Interfaces.IDomainObjectCollection sourceMembers = source.GetLinkedObjects(502);
    using Siemens.Welrator.ES.Interfaces.IDomainObjectCollection sinkMembers = sink.GetLinkedObjects(502);
    if (sourceMembers != null && sinkMembers != null && sourceMembers.Count == sinkMembers.Count)
    {
        for (int i = 0; i < sourceMembers.Count; i++)
        {
            ScheduleValueCopy(sourceMembers[i], sinkMembers[i]);
        }
    }
}

/// <summary>
/// Walks a chain while the current object is of type 23 and has the CopyByLink flag in attribute
/// 20. Each step goes through the first object in relation 15502 to its source expression. Returns
/// null when the start object does not qualify. Returns the current object when no linked object is
/// found. When the chain ends at a non-qualifying object, it returns the original start object, not
/// the chain end.
/// </summary>
private static Siemens.Welrator.ES.Interfaces.IDomainObject FindValueSource(Siemens.Welrator.ES.Interfaces.IDomainObject source)
{
    Siemens.Welrator.ES.Interfaces.IDomainObject originalSource = source;
    bool linked = false;
    while (Siemens.Welrator.ES.Interfaces.DomainObjectTools.IsTypeOf(source, 23) && ((Siemens.Welrator.FunctionCharts.Logic.Interfaces.VariableFlags)source.GetAttribute(20)).HasFlag(Siemens.Welrator.FunctionCharts.Logic.Interfaces.VariableFlags.CopyByLink))
    {
        linked = true;
        Siemens.Welrator.ES.Interfaces.IDomainObject firstLinkedObject = Siemens.Welrator.ES.Interfaces.DomainObjectTools.GetFirstLinkedObject(source, 15502);
        if (firstLinkedObject == null)
        {
            return source;
        }

        source = firstLinkedObject.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
    }

    if (!linked)
    {
        return null;
    }

    return originalSource;
}

private static Siemens.Welrator.ES.ErrorHandling.IEsResult Touch(DomainObject assignment, bool sourceEnvironment, object targetSystemData)
{
    // Takes the chart on the requested side, falling back to that side's expression. It touches
    // the representative for CfcData only when it differs from the parent's representative, and
    // returns OK otherwise.
    DomainObject domainObject = assignment.GetLinkedObject(sourceEnvironment ? DomainObjectIds.IOAssignment.Relations.SourceCfc : DomainObjectIds.IOAssignment.Relations.SinkCfc) ?? assignment.GetLinkedObject(sourceEnvironment ? DomainObjectIds.IOAssignment.Relations.SourceExpression : DomainObjectIds.IOAssignment.Relations.SinkExpression);
    DomainObject representative = domainObject?.GetRepresentative();
    if (representative != null && !representative.Equals(assignment.Parent.GetRepresentative()))
    {
        return representative.Touch(Siemens.Welrator.FunctionCharts.Targets.AccessArea.CfcData, targetSystemData);
    }

    return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
}

/// <summary>
/// Always copies negation and substitute value into the params. With both new endpoints known, it
/// returns false when both equal the old ones, which rejects the replacement. In real mode it saves
/// the reference state of each endpoint that stays the same. It also copies an end's location and
/// size when the new endpoint has the same representative as the old one.
/// </summary>
private static bool CollectDataFromOldAssignment(bool checkOnly, IOAssignment oldAssignment, Expression source, Expression sink, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams assignmentParams, ref Func<Siemens.Welrator.ES.Interfaces.IDomainObject, Siemens.Welrator.ES.ErrorHandling.IEsResult> restoreSourceState, ref Func<Siemens.Welrator.ES.Interfaces.IDomainObject, Siemens.Welrator.ES.ErrorHandling.IEsResult> restoreSinkState)
{
    assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.Negation, oldAssignment);
    assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.SubstituteValue, oldAssignment);
    if (source != null && sink != null)
    {
        DomainObject oldSource = oldAssignment.GetSource();
        bool sameSource = source.Equals(oldSource);
        DomainObject oldSink = oldAssignment.GetSink();
        bool sameSink = sink.Equals(oldSink);
        if (sameSource && sameSink)
        {
            return false;
        }

        if (!checkOnly)
        {
            if (sameSource)
            {
                restoreSourceState = ((Expression)oldSource).SaveReferenceRelatedState(RefTypes.SourceAssignment);
            }

            if (sameSink)
            {
                restoreSinkState = ((Expression)oldSink).SaveReferenceRelatedState(RefTypes.SinkAssignment);
            }

            if (object.Equals(source.GetRepresentative(), oldSource.GetRepresentative()))
            {
                assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.SourceLocation, oldAssignment);
                assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.SourceSize, oldAssignment);
            }

            if (object.Equals(sink.GetRepresentative(), oldSink.GetRepresentative()))
            {
                assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.SinkLocation, oldAssignment);
                assignmentParams.CopyAttribute(DomainObjectIds.IOAssignment.Attributes.SinkSize, oldAssignment);
            }
        }
    }

    return true;
}
}
}

/*
 * Wraps a CFC connection together with the input or output assignment domain object behind it, for
 * use in the drive logic. One constructor takes an existing connection and another takes the
 * domain object. Sink and Source are decorated through an object factory, while expression links,
 * type checks and deletion go directly to the domain object. OnCreateCheck validates a new
 * assignment through the static CanAssign rules, which depend on the object types at both ends.
 * OnCreate sets up the bico connection through BicoHandler, using a spare value as the default
 * where one exists. OnDelete removes the external continuation and resets the bico at the attached
 * pin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.HwCn.Constants;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Every instance holds both the wrapped connection and its assignment domain object, and each
    /// member reads from one or the other.
    /// </summary>
    internal class UConnection : IConnection, IDccObject, Siemens.MC.Drives.Dcc.DccLogic.Common.IDeletable
    {
        /// <summary>
        /// Used for Sink, Source and equality; each constructor sets it in a different way.
        /// </summary>
        readonly IConnection m_DecoratedConnection;
        readonly IDccObjectBLFactory m_ObjectFactory;
        /// <summary>
        /// The assignment object that all expression, type and delete queries run against.
        /// </summary>
        readonly IDomainObject m_DomainObject;

        /// <summary>
        /// The domain object is not passed in but extracted from the connection by
        /// HackAssignmentFromBLConnection.
        /// </summary>
        public UConnection(IConnection decoratedConnection, IDccObjectBLFactory objectFactory)
        {
            m_DecoratedConnection = decoratedConnection;
            m_ObjectFactory = objectFactory;
            m_DomainObject = HackAssignmentFromBLConnection(decoratedConnection);
        }

        /// <summary>
        /// Each read decorates the wrapped connection's current sink through the factory; the
        /// direct cast throws InvalidCastException if the result is not an IConnectablePartner.
        /// </summary>
        public IConnectablePartner Sink => (IConnectablePartner)m_ObjectFactory.DecorateObject(m_DecoratedConnection.Sink);

        public IConnectablePartner Source => (IConnectablePartner)m_ObjectFactory.DecorateObject(m_DecoratedConnection.Source);

        /// <summary>
        /// Equality depends only on the wrapped connections, so two wrappers built by different
        /// constructors can be equal; null or any non-UConnection object is never equal.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherConnection = other as UConnection;
            return otherConnection != null && m_DecoratedConnection.Equals(otherConnection.m_DecoratedConnection);
        }

        public override int GetHashCode()
        {
            // Adds a fixed constant to the wrapped connection's hash, so equal wrappers still get
            // equal hashes, as Equals requires.
            return -2072232654 + m_DecoratedConnection.GetHashCode();
        }

        #region TemporaryUnmanagedStuff

        // Pins are either source or sink depending where the pin is attached to the connection
        // Where the pin is attached is indicated by a linked object with the following meanings
        internal IDomainObject SinkExpression => m_DomainObject.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);
        /// <summary>
        /// Used by the pin getters below, which treat null as meaning there is no pin at the source
        /// end.
        /// </summary>
        internal IDomainObject SourceExpression => m_DomainObject.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);

        public bool IsBicoOrTextualBicoConnection
        {
            get
            {
                // Only the sink end decides: an external variable always counts, a block pin
                // counts only if it is itself bico, and a missing sink or any other type gives
                // false.
                var sinkObject = SinkExpression;
                if (sinkObject == null)
                {
                    return false;
                }

                switch (sinkObject.GetObjectType().Id)
                {
                    case DomainObjectIds.ExternalVariable.Type:
                        return true;
                    case DomainObjectIds.VariableMember.Type:
                        // A throwaway pin wrapper is created only to read its bico flag.
                        var pin = new UBlockPin(sinkObject);
                        return pin.IsBico;
                    default:
                        return false;
                }
            }
        }

        public IDomainObject AssignmentDomainObject => m_DomainObject;

        /// <summary>
        /// True only for input assignments; GetExternalContinuation uses this to choose which end
        /// holds the external variable.
        /// </summary>
        public bool IsInputAssignment => m_DomainObject.GetObjectType().Id == DomainObjectIds.InputAssignment.Type;

        #endregion

        #region Create + Delete

        /// <summary>
        /// Any object other than an input or output assignment is rejected with
        /// NotSupportedException before any service lookup happens.
        /// </summary>
        public UConnection(IDomainObject domainObject)
        {
            if (!IsConnection(domainObject))
            {
                throw new NotSupportedException(string.Format("{0} type not supported", domainObject.GetObjectType().Name));
            }

            m_DomainObject = domainObject;

            var workingContext = domainObject.GetWorkingContext();
            // The service provider is resolved for the working context, with the device found by
            // navigating from the domain object through the delegate; both the connection wrapper
            // and the object factory come from that provider.
            IBusinessLogicServiceProviderQuarantine serviceProvider =
                TargetSystemResolver.HackInBLServiceProvider(workingContext, () => NavigationHelper.GetDevice(workingContext, domainObject));
            IESObjectWrapperFactory wrapperFactory = serviceProvider.GetService<IESObjectWrapperFactory>();
            m_DecoratedConnection = wrapperFactory.CreateConnection(domainObject);
            m_ObjectFactory = serviceProvider.GetService<IDccObjectBLFactory>();
        }

        /// <summary>
        /// Creates the bico connection behind a new assignment and returns Ok on every path. It
        /// returns early without creating anything for partial assignments, chart interface ends,
        /// textual bico references, and external variables that reference drive object 0.
        /// </summary>
        public IEsResult OnCreate(IWorkingContext workingContext, HookCallContext callContext, ObjectParams initializer, IList<IDomainObject> rewiredConnections)
        {
            var result = SinamicsResult.Ok;
            // Stays null unless a pin fed by an external variable finds a boxed value-type spare
            // value; CreateBicoConnection receives it either way.
            ValueType defaultValue = null;
            var connectionInitializer = initializer as IOAssignmentParams;
            var source = connectionInitializer.Source;
            var sink = connectionInitializer.Sink;

            // A partial assignment, where one end is still unset, gets no bico until both ends are
            // known.
            if (source == null || sink == null)
            {
                return result;
            }

            if (UChartInterface.IsChartInterface(sink) || UChartInterface.IsChartInterface(source))
            {
                return result; // bico is not needed for chart interfaces
            }

            // Block pin fed by an external variable: this is the only case in which a spare value
            // is looked up.
            if (UBlockPin.IsPin(sink) && UExternalVariable.IsExternalVariable(source))
            {
                var externalVariable = new UExternalVariable(source);
                var blockPin = new UBlockPin(sink);

                // chart variable connections are created with hook call context "UserPaste",
                // textual bico connections are created with "OriginMS"
                // Do not change the value of the referenced parameter in the graphical block pin, if the textual bico connection is created
                var isTextualBicoConnection = callContext == HookCallContext.OriginMS && externalVariable.IsTextualReference && !blockPin.IsBico;

                if (isTextualBicoConnection)
                {
                    return SinamicsResult.Ok;
                }

                // With a referenced drive object id of 0, the method returns before any spare
                // value lookup and before any bico connection is made.
                BicoParameterReference reference = externalVariable.ReferencedParameter;
                if (reference.DriveObjectId == 0)
                {
                    return SinamicsResult.Ok;
                }

                // The spare value comes from the drive object of the sink pin's block, not from
                // the drive object that the external variable references.
                var blockPinDriveObject = blockPin.Block.DriveObject.CoreObject;

                var spareValueHandler = GetSpareValueHandler(workingContext, blockPinDriveObject);
                // If the pin has no parameter identifier, no spare value is read and defaultValue
                // stays null.
                var paramId = ParameterHandler.GetParameterIdentifier(blockPin);
                if(paramId != null)
                {
                    DccParameterIdentifier driveParameter = paramId.Value;
                    // The 'as ValueType' cast keeps only value types, so a null or reference-type
                    // spare value leaves defaultValue null.
                    var defValue = spareValueHandler.GetSpareValue(driveParameter) as ValueType;
                    if(defValue != null)
                    {
                        defaultValue = defValue;
                    }
                }                
            }
            else if (UBlockPin.IsPin(source) && UExternalVariable.IsExternalVariable(sink))
            {
                // For a block pin feeding an external variable, only textual references are
                // skipped; non-textual ones fall through with a null default.
                var externalVariable = new UExternalVariable(sink);

                if (externalVariable.IsTextualReference)
                {
                    return result;
                }
            }

            // Every combination that reaches this point gets a bico connection from the handler
            // chosen for the sink, pin-to-pin assignments included.
            BicoHandler bicoHandler = BicoHandler.GetHandler(workingContext, sink);

            bicoHandler.CreateBicoConnection(sink, source, defaultValue);

            return result;
        }

        /// <summary>
        /// Partial assignments pass without checks, while complete ones go through CanAssign with
        /// the same call context and list of rewired connections.
        /// </summary>
        public IEsResult OnCreateCheck(HookCallContext callContext, ObjectParams initializer, IList<IDomainObject> rewiredConnections)
        {
            var connectionParams = initializer as IOAssignmentParams;
            var source = connectionParams.Source;
            var sink = connectionParams.Sink;

            if (source == null || sink == null)
            {
                return SinamicsResult.Ok; // partial connections are always allowed
            }

            return CanAssign(source, sink, callContext, rewiredConnections);
        }

        /// <summary>
        /// Deletes the assignment inside a HookSemaphore token of category EschewCompletely; the
        /// using block releases the token even if Delete throws.
        /// </summary>
        public IEsResult DeleteWithoutHook()
        {
            using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewCompletely))
            {
                return m_DomainObject.Delete();
            }
        }

        /// <summary>
        /// BL Hook
        /// </summary>
        public IEsResult OnDelete(HookCallContext callContext, BicoHandler bicoHandler)
        {
            // Runs on every deletion, before the pin check and whether or not the attached pin is
            // bico.
            DeleteExternalContinuation(bicoHandler);
            // Prefers the sink pin of an input assignment and falls back to the source pin; if
            // neither end is a block pin, nothing is reset.
            var blockPin = GetSinkOrSourcePin();
            if (blockPin != null && blockPin.IsBico)
            {
                // If callContext is HookCallContext.ContractsTest, the connection is already deleted. Nevertheless we delete bico connections
                // connected to the bico. Create-Delete tests fail otherwise
                if (callContext == HookCallContext.ContractsTest || blockPin.IsValid)
                {
                    bicoHandler.ResetBicoAtSinkOfConnection(this);
                }
            }
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Deletes persistent external continuations of bico connections, if it is not an undead.
        /// </summary>
        private void DeleteExternalContinuation(BicoHandler bicoHandler)
        {
            // The continuation is kept when none exists or when the handler has acknowledged it as
            // undead; otherwise it is removed through DeleteWithoutHook.
            var continuation = GetExternalContinuation();
            if (continuation is null || bicoHandler.IsConnectionAcknowledgedAsUndead(continuation.AssignmentDomainObject))
            {
                return;
            }
            continuation.DeleteWithoutHook();
        }

        /// <summary>
        /// SI6 BL Hook
        /// </summary>
        public void OnDelete(BicoHandler bicoHandler)
        {
            // Passes OriginMS as the call context, so the ContractsTest branch never applies and a
            // bico is reset only when the pin is valid.
            OnDelete(HookCallContext.OriginMS, bicoHandler);
        }
        #endregion Create + Delete

        #region Static Methods

        /// <summary>
        /// Only input and output assignments count; the domain-object constructor rejects
        /// everything else on the basis of this check.
        /// </summary>
        public static bool IsConnection(IDomainObject domainObject)
        {
            return domainObject.IsTypeOf(DomainObjectIds.OutputAssignment.Type) || domainObject.IsTypeOf(DomainObjectIds.InputAssignment.Type);
        }

        #endregion

        #region IDeletable Members

        /// <summary>
        /// Deletes the domain object directly and returns its result, without the hook token used
        /// by DeleteWithoutHook.
        /// </summary>
        public object Delete()
        {
            // Connections are not hooked, so the result is always a esresult here.
            return m_DomainObject.Delete();
        }

        /// <summary>
        /// Gets a value that indicates whether the object is deleted or will be deleted within the
        /// current transaction.
        /// </summary>
        public bool IsDeleted => m_DomainObject.IsDeleted;

        #endregion IDeletable Members

        /// <summary>
        /// Picks the rule set from the object types of sink and source and returns
        /// OperationNotSupported or Error_PinIsNotConnectable for the first rule that fails. Type
        /// pairs that match no branch return Ok. The branches are tried in order, so the typed pair
        /// checks have to stay ahead of the general sink-type branches at the end.
        /// </summary>
        internal static IEsResult CanAssign(IDomainObject source, IDomainObject sink, HookCallContext callContext, IList<IDomainObject> rewiredConnections = null)
        {
            // Pin to pin: both data types are converted to DCC types up front, but they are
            // compared only when the sink is neither bico nor a simple input parameter.
            if (source.GetObjectType().Id == DomainObjectIds.VariableMember.Type && sink.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
            {
                var sinkType = (IecDataType)sink.GetAttribute(DomainObjectIds.VariableMember.Attributes.DataType);
                var sourceType = (IecDataType)source.GetAttribute(DomainObjectIds.VariableMember.Attributes.DataType);
                var sinkDataType = Drives.Dcc.Common.DataType.DataTypeHelper.ConvertToDcc(sinkType);
                var sourceDataType = Drives.Dcc.Common.DataType.DataTypeHelper.ConvertToDcc(sourceType);

                var sinkBlockPin = new UBlockPin(sink);
                var sourceBlockPin = new UBlockPin(source);

                // The sink must not be an output and the source must not be an input.
                if (sinkBlockPin.IsOutput || sourceBlockPin.IsInput)
                {
                    return SinamicsResult.OperationNotSupported;
                }

                if (!sinkBlockPin.IsConnectable || !sourceBlockPin.IsConnectable)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_PinIsNotConnectable);
                }

                // A bico sink accepts any bico-compatible source, whatever its data type. A simple
                // input parameter also requires the source pin to be bico. Any other pin requires
                // assignable data types.
                if (sinkBlockPin.IsBico)
                {
                    if (BicoHandler.CheckBicoCompatibility(sinkBlockPin, sourceBlockPin))
                    {
                        return SinamicsResult.Ok;
                    }

                    return SinamicsResult.OperationNotSupported;
                }
                else if (sinkBlockPin.IsSimpleInputParameter)
                {
                    // to input pin that implicitly are bico input single bico connections are only possible from bico source pins with same utype number
                    if (!sourceBlockPin.IsBico || !BicoHandler.CheckBicoCompatibility(sinkBlockPin, sourceBlockPin))
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
                else
                {
                    if (!Drives.Dcc.Common.DataType.DataTypeHelper.CanAssign(sourceDataType, sinkDataType))
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
            }
            else if (sink.IsTypeOf(DomainObjectIds.IOVariable.Type) && source.IsTypeOf(DomainObjectIds.IOVariable.Type))
            {
                // Chart interface to chart interface: both data types must be supported on chart
                // interfaces and assignable, and the directions must pass
                // IsChartIntarfaceConnectableToChartInterface.
                var sourceChartInterface = new UChartInterface(source);
                var sinkChartInterface = new UChartInterface(sink);

                if (!IsChartInterfaceConnectable(sink, source) || !IsChartIntarfaceConnectableToChartInterface(sinkChartInterface, sourceChartInterface))
                {
                    return SinamicsResult.OperationNotSupported;
                }
            }
            else if (sink.IsTypeOf(DomainObjectIds.VariableMember.Type) && source.IsTypeOf(DomainObjectIds.IOVariable.Type))
            {
                // Chart interface feeding a block pin: the pin must be connectable and
                // unpublished, and both types must be supported on chart interfaces and
                // assignable.
                var sinkIOPin = new UBlockPin(sink);
                var sourceChartInterface = new UChartInterface(source);

                if (!sinkIOPin.IsConnectable)
                {
                    return SinamicsResult.OperationNotSupported;
                }

                if (sinkIOPin.IsPublished)
                {
                    return SinamicsResult.OperationNotSupported; // published block pins cannot be external source or external sink
                }

                if (!IsChartInterfaceConnectable(sink, source))
                {
                    return SinamicsResult.OperationNotSupported;
                }

                // On the pin's own chart, pin and interface must have the same direction, for
                // example a chart input to a block input; across charts, the directions must be
                // opposite.
                if (sinkIOPin.Block.Chart == sourceChartInterface.Chart) // local declaration
                {
                    if (sinkIOPin.IsInput != sourceChartInterface.IsInput)
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
                else // external declaration
                {
                    if (sinkIOPin.IsInput == sourceChartInterface.IsInput)
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
            }
            else if (sink.IsTypeOf(DomainObjectIds.IOVariable.Type) && source.IsTypeOf(DomainObjectIds.VariableMember.Type))
            {
                // Mirrors the previous branch with the pin as source, and the same direction rule
                // applies.
                var sinkChartInterface = new UChartInterface(sink);
                var sourceIOPin = new UBlockPin(source);

                if (!sourceIOPin.IsConnectable)
                {
                    return SinamicsResult.OperationNotSupported;
                }

                if (sourceIOPin.IsPublished)
                {
                    return SinamicsResult.OperationNotSupported; // published block pins cannot be external source or external sink
                }

                if (!IsChartInterfaceConnectable(sink, source))
                {
                    return SinamicsResult.OperationNotSupported;
                }

                if (sourceIOPin.Block.Chart == sinkChartInterface.Chart) // local declaration
                {
                    if (sourceIOPin.IsInput != sinkChartInterface.IsInput)
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
                else // external declaration
                {
                    if (sourceIOPin.IsInput == sinkChartInterface.IsInput)
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
            }
            else if (sink.IsTypeOf(DomainObjectIds.IOVariable.Type) && source.IsTypeOf(DomainObjectIds.ExternalVariable.Type))
            {
                // Chart interfaces never connect to external variables, in either direction.
                return SinamicsResult.OperationNotSupported;
            }
            else if (sink.IsTypeOf(DomainObjectIds.ExternalVariable.Type) && source.IsTypeOf(DomainObjectIds.IOVariable.Type))
            {
                return SinamicsResult.OperationNotSupported;
            }
            else if (sink.GetObjectType().Id == DomainObjectIds.ExternalVariable.Type)
            {
                var externalBlockIO = new UExternalVariable(sink);
                // The source is wrapped as a block pin without any check of its type.
                var sourceBlockPin = new UBlockPin(source);

                if (!sourceBlockPin.IsConnectable)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_PinIsNotConnectable);
                }

                // In a ContractsTest with a list of rewired connections, the external variable's
                // single existing sink assignment must be in that list, and the source must be a
                // bico pin compatible with a non-textual external variable. Otherwise, an external
                // variable accepts a source only if it is an input that has no sink assignment
                // yet.
                if (callContext == HookCallContext.ContractsTest && rewiredConnections != null)
                {
                    if(externalBlockIO.ConnectedSinkAssignments.TryGetOnlyElement(out IDomainObject witness) && rewiredConnections.Contains(witness))
                    {
                        // During rewiring operations we might accidentally connect a textual bico connection. Hence, we want to accept such connections here.
                        // However, we might only connect a single textual bico connection and exactly one BICO compatible source.
                        // Otherwise relink isn't able to recalculate these connections correctly.
                        if(!sourceBlockPin.IsBico || !BicoHandler.CheckBicoCompatibility(new UBlockPin(source), externalBlockIO) || externalBlockIO.IsTextualReference)
                        {
                            return SinamicsResult.OperationNotSupported;
                        }
                    }
                    else
                    {
                        return SinamicsResult.OperationNotSupported;
                    }
                }
                else if (externalBlockIO.ConnectedSinkAssignments.Any() || !externalBlockIO.IsInput)
                {
                    return SinamicsResult.OperationNotSupported;
                }
            }
            else if (sink.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
            {
                // Block pin sink with the source taken as an external variable: the pin must be
                // connectable and published or publishable, and the external variable must have no
                // sink assignment, be non-textual and be bico compatible with the pin.
                var blockIOPin = new UBlockPin(sink);

                if (!blockIOPin.IsConnectable)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_PinIsNotConnectable);
                }

                var externalBlockPin = new UExternalVariable(source);

                // calling CheckBicoCompatibility() only makes sense if blockIOPin and externalBlockPin can be connected (if the external block pin is textual bico => check fails)
                if (!(blockIOPin.IsPublished || blockIOPin.CanBePublished) || externalBlockPin.ConnectedSinkAssignments.Any() || externalBlockPin.IsTextualReference || !BicoHandler.CheckBicoCompatibility(blockIOPin, externalBlockPin))
                {
                    return SinamicsResult.OperationNotSupported;
                }
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// True selects SourceExpression and false selects SinkExpression.
        /// </summary>
        internal IDomainObject GetExpressionByDirection(bool getSourceExpression)
        {
            return getSourceExpression ? SourceExpression : SinkExpression;
        }

        /// <summary>
        /// Only input assignments can yield a sink pin; for an output assignment this returns null
        /// even if a pin is linked as sink.
        /// </summary>
        internal UBlockPin GetSinkPin()
        {
            if (m_DomainObject.IsTypeOf(DomainObjectIds.InputAssignment.Type))
            {
                IDomainObject sinkExpression = SinkExpression;
                if (sinkExpression != null)
                {
                    if (sinkExpression.IsTypeOf(DomainObjectIds.VariableMember.Type))
                    {
                        return new UBlockPin(sinkExpression);
                    }
                }
            }
            return null;
        }

        internal UBlockPin GetSourcePin()
        {
            IDomainObject sourceExpression = SourceExpression;
            if (sourceExpression != null)
            {
                if (sourceExpression.IsTypeOf(DomainObjectIds.VariableMember.Type))
                {
                    return new UBlockPin(sourceExpression);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the sink pin first (input assignments only), otherwise the source block pin, and
        /// null if neither end is a block pin.
        /// </summary>
        internal UBlockPin GetSinkOrSourcePin()
        {
            var block = GetSinkPin();
            if (block == null)
            {
                IDomainObject sourceExpression = SourceExpression;
                if (sourceExpression != null)
                {
                    if (sourceExpression.IsTypeOf(DomainObjectIds.VariableMember.Type))
                    {
                        block = new UBlockPin(sourceExpression);
                    }
                }
            }
            return block;
        }

        /// <summary>
        /// Finds the other half of a bico connection. It takes the external variable end (the
        /// source for input assignments, otherwise the sink) and the pin at the other end. It then
        /// asks the pin referenced by the external variable for its external assignment that
        /// matches the internal pin's parameter id and drive object id. It returns null if the
        /// external end is not a UExternalVariable or references no pin.
        /// </summary>
        internal UConnection GetExternalContinuation()
        {
            // BICO connections have always an external part => return if null was returned

            UExternalVariable? externalVariablePin;
            IPin internalPin;

            if (IsInputAssignment)
            {
                // The as-casts to the nullable struct give null whenever the decorated end is not
                // a UExternalVariable.
                externalVariablePin = Source as UExternalVariable?;
                internalPin = Sink as IPin;
            }
            else
            {
                externalVariablePin = Sink as UExternalVariable?;
                internalPin = Source as IPin;
            }

            if (externalVariablePin == null)
            {
                return null;
            }

            UBlockPin referencedInternalPin = externalVariablePin.Value.GetBicoReferencedPin();
            if (referencedInternalPin == null)
            {
                return null;
            }

            var paramId = ParameterHandler.GetParameterIdentifier(internalPin).Value;
            var driveObjectId = internalPin.GetDriveObject().DriveObjectId;
            
            return referencedInternalPin.GetExternalAssignmentOn(paramId, driveObjectId);
        }

        #region Private Helpers
        /// <summary>
        /// Check if the source fits to the sink.
        /// </summary>
        /// <param name="sink">
        /// IODomainObject object.
        /// </param>
        /// <param name="source">
        /// IODomainObject object.
        /// </param>
        /// <returns>
        /// True if both data types are supported on chart interfaces and the source data type can be assigned to the sink.
        /// </returns>
        private static bool IsChartInterfaceConnectable(IDomainObject sink, IDomainObject source)
        {
            // The data type attribute id differs between chart interfaces and pins, so each end
            // resolves its own; an IOVariable sink and a VariableMember source read two different
            // attributes.
            int attributeId = GetAttributeIdOfDataType(sink);
            int attributeIdSource = GetAttributeIdOfDataType(source);

            var sinkType = (IecDataType)sink.GetAttribute(attributeId);
            var sourceType = (IecDataType)source.GetAttribute(attributeIdSource);

            if (!Drives.Dcc.Common.DataType.DataTypeHelper.IsIecDataTypeSupportedOnChartInterface(sinkType) ||
                !Drives.Dcc.Common.DataType.DataTypeHelper.IsIecDataTypeSupportedOnChartInterface(sourceType))
            {
                return false;
            }

            return Drives.Dcc.Common.DataType.DataTypeHelper.CanAssign(sourceType, sinkType);
        }

        /// <summary>
        /// If one chart's subprograms contain the other chart's program, only a same-direction pair
        /// passes; otherwise only an input paired with an output passes.
        /// </summary>
        private static bool IsChartIntarfaceConnectableToChartInterface(UChartInterface sinkChartInterface, UChartInterface sourceChartInterface)
        {
            var sinkChart = new UChart(sinkChartInterface.Chart);
            var sourceChart = new UChart(sourceChartInterface.Chart);
            if (sinkChart.SubPrograms.Contains(sourceChart.Program) || sourceChart.SubPrograms.Contains(sinkChart.Program))
            {
                // if the block is used as subprogram, an input can't be connected to an input and an output can't be connected to an output
                if (sinkChartInterface.IsInput == sourceChartInterface.IsInput)
                {
                    return true;
                }
            }
            else
            {
                // allow to connect everything else (and fix this afterwards) because otherwise
                // a lot of tests would fail (which expect that back to backs are possible)
                if (sinkChartInterface.IsInput != sourceChartInterface.IsInput)
                {
                    return true;
                }
            }
            return false;
        }

        private static int GetAttributeIdOfDataType(IDomainObject chartInterfaceOrPin)
        {
            return chartInterfaceOrPin.IsTypeOf(DomainObjectIds.IOVariable.Type) ? DomainObjectIds.IOVariable.Attributes.DataType : DomainObjectIds.VariableMember.Attributes.DataType;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any IConnection that is not a
        /// CfcConnection.
        /// </summary>
        private static IDomainObject HackAssignmentFromBLConnection(IConnection cfcConnection)
        {
            // hack, because ICfcConnetion doesn't provide access to the underlaying domainobject
            return ((CfcConnection)cfcConnection).DomainObject;
        }

        /// <summary>
        /// The spare value handler is created by the boundary component factory responsible for the
        /// drive object, which is resolved through ESAdapterUtility on every call.
        /// </summary>
        private ISpareValueHandler GetSpareValueHandler(IWorkingContext workingContext, ICoreObject driveObjectCoreObject)
        {
            return GetResponsibleDlc(workingContext, driveObjectCoreObject).CreateSpareValueHandler(workingContext, driveObjectCoreObject);
        }

        private IBoundaryComponentFactory GetResponsibleDlc(IWorkingContext workingContext, ICoreObject driveObject)
        {
            return ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObject);
        }
        #endregion

    }
}

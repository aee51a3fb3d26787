using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using DccSinamicsResultCode = Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResultCode;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class UBlockPin :
        IPin ,
        IConnectablePartner ,
        IDccObject ,
        ILayeredLogic<IPin> ,
        IConnectableObject
    {
        private const int IecSectionAttributeId = 11;
        private const int ValueAttributeId = 12;
        private const int DisplayDataTypeChangeAttributeId = 13;
        private const int VariableFlagsAttributeId = 20;
        private const int DisplayDataTypeAttributeId = 22;
        private const int AssignmentTargetsRelationId = 15501;
        private const int AssignmentSourcesRelationId = 15502;
        private const int InputPartnerRelationId = 30503;
        private const int OutputPartnerRelationId = 30504;
        private const int VariableTypeRelationId = 27501;
        private const int ExternalVariableTypeId = 21;
        private const int ChartInterfaceTypeId = 23;
        private const int PinTypeId = 27;
        private const int DccPinAttributeSetId = 701;

        private readonly IPin m_DecoratedPin;
        private IDccObjectBLFactory m_ObjectFactory;

        /// <summary>
        /// This instance contains all "plain" data belonging to the pin
        /// </summary>
        private readonly IDomainObject m_VariableMember;

        private readonly IWorkingContext m_WorkingContext;

        private IPinDataTypeProvider m_PinDataTypeProvider;
        private IParameterStateModifier m_ParameterStateModifier;

        public UBlockPin(IPin decoratedPin, IDccObjectBLFactory objectFactory)
        {
            m_DecoratedPin = decoratedPin;
            m_ObjectFactory = objectFactory;
            // The decorated pin must have a CfcPin somewhere in its layers, because the domain
            // object is taken from it.
            m_VariableMember = HackVariableMemberFromBLPin(decoratedPin);
            m_WorkingContext = m_VariableMember.GetWorkingContext();
            m_PinDataTypeProvider = null;
        }

        public IParameter Parameter
        {
            get
            {
                // Unpublished pins have no parameter. Callers must check for null or check
                // IsPublished first.
                if (IsPublished == false)
                {
                    return null;
                }

                return m_ObjectFactory.DecorateParameter(m_DecoratedPin.Parameter);
            }
        }

        public object MaxValue
        {
            get
            {
                // While published, the limits come from the drive parameter rather than the pin,
                // converted so that a Bool pin still yields a bool.
                if (IsPublished)
                {
                    var parameterValue = Parameter.MaxValue;
                    return ParameterValueToPinValue(parameterValue);
                }

                return m_DecoratedPin.MaxValue;
            }
        }

        public object MinValue
        {
            get
            {
                if (IsPublished)
                {
                    var parameterValue = Parameter.MinValue;
                    return ParameterValueToPinValue(parameterValue);
                }

                return m_DecoratedPin.MinValue;
            }
        }

        /// <summary>
        /// The block to which the pin belongs
        /// </summary>
        IBlock IPin.Block => m_ObjectFactory.DecorateBlock(m_DecoratedPin.Block);

        /// <summary>
        /// Unresolved. When this is an (output) pin, this specifies which input pins are connected to this pin.
        /// When this is an input pin, this specifies which (output) pins are connected to it.
        /// When this is a chartinterface, this specifies the connection partner of this chartinterface.
        /// </summary>
        public IEnumerable<IConnectablePartner> ConnectedPartners =>
            m_DecoratedPin.ConnectedPartners.Select
                (partner => (IConnectablePartner)m_ObjectFactory.DecorateObject((IDccObject)partner));

        public IEnumerable<IConnection> Connections => m_DecoratedPin.Connections.Select
            (connection => m_ObjectFactory.DecorateConnection(connection));

        /// <summary>
        /// The type of this value.
        /// </summary>
        public IPinType PinType => m_ObjectFactory.DecoratePinType(m_DecoratedPin.PinType);

        /// <summary>
        /// Each BL Object must be an adapter. To get to the relevant business object in this case the BLPin, use this method.
        /// </summary>
        public TSoughtImplementation PeelAs<TSoughtImplementation>()
            where TSoughtImplementation : class, IPin
        {
            // Returns this layer when it matches; otherwise the request is passed down the
            // decorated chain.
            if (this is TSoughtImplementation candidate)
            {
                return candidate;
            }

            return m_DecoratedPin.PeelAs<TSoughtImplementation>();
        }

        /// <summary>
        /// The default value of the pin. This value is taken when no other value is assigned to the pin
        /// either statically by the engineer or dynamically by connection to another pin.
        /// </summary>
        public object DefaultValue => m_DecoratedPin.DefaultValue;

        /// <summary>
        /// True when this is an input pin
        /// </summary>
        public bool IsInput => m_DecoratedPin.IsInput;

        /// <summary>
        /// The name of this value.
        /// </summary>
        public string Name => m_DecoratedPin.Name;

        /// <summary>
        /// Freely editable comment for the pin and its value. Not dependent on the hosting block etc.
        /// </summary>
        public string Comment
        {
            get => m_DecoratedPin.Comment;
            set => m_DecoratedPin.Comment = value;
        }

        /// <summary>
        /// The datatype of this value. This is important to the engineering system's interpretation
        /// of the representation of the value.
        /// </summary>
        public DccDataType DataType => m_DecoratedPin.DataType;

        /// <summary>
        /// The unit of measure of the pin in human readable form (e.g.: mV, mA, rpm, Nm).
        /// </summary>
        public string Unit
        {
            get => m_DecoratedPin.Unit;
            set => m_DecoratedPin.Unit = value;
        }

        /// <summary>
        /// true when this pin has been set as invisible explicitly by a user interaction
        /// </summary>
        public bool IsInvisible
        {
            get => m_DecoratedPin.IsInvisible;
            set => m_DecoratedPin.IsInvisible = value;
        }

        /// <summary>
        /// specifies if the pin is for test or not, only valid for the publishable pins
        /// </summary>
        public bool IsForTest
        {
            get => m_DecoratedPin.IsForTest;
            set => m_DecoratedPin.IsForTest = value;
        }

        /// <summary>
        /// True when a drive parameter is assigned to this pin
        /// </summary>
        public bool IsPublished => m_DecoratedPin.IsPublished;

        /// <summary>
        /// it returns true for FP type - BicoInput, PinBiCoInput, PinBiCoInputOutput
        /// and CP type - BiCoInput and BiCoInputOutput
        /// </summary>
        public bool IsBico => m_DecoratedPin.IsBico;

        public override string ToString()
        {
            return ToDebugString();
        }

        private string ToDebugString()
        {
            return "a UBlockPin decorating " + m_DecoratedPin;
        }

        public UBlockPin(IDomainObject pin)
            : this( pin, true )
        {
        }

        private UBlockPin( IDomainObject variableMember, bool checkType )
        {
            // The public constructor rejects non-pins. CreateObject checks first and passes false,
            // so the type is not checked twice.
            if ( checkType && !IsPin( variableMember ) )
            {
                throw new ArgumentException( "Pin is required as VariableMember IDomainObject!" );
            }

            m_VariableMember = variableMember;
            m_WorkingContext = m_VariableMember.GetWorkingContext();
            m_PinDataTypeProvider = null;

            // The service provider is resolved from the drive object of the given domain object.
            IBusinessLogicServiceProviderQuarantine serviceProvider = TargetSystemResolver.HackInBLServiceProvider
                .Invoke( m_WorkingContext, () => variableMember.GetDriveObject() );

            IESObjectWrapperFactory wrapperFactory = serviceProvider.GetService<IESObjectWrapperFactory>();
            m_DecoratedPin = wrapperFactory.CreatePin(variableMember);

            m_ObjectFactory = serviceProvider.GetService<IDccObjectBLFactory>();
        }

        /// <summary>
        /// Returns null for a null or non-pin object instead of throwing.
        /// </summary>
        public static UBlockPin CreateObject( IDomainObject pin )
        {
            if ( !IsPin( pin ) )
            {
                return null;
            }

            return new UBlockPin( pin, false );
        }

        private IPinDataTypeProvider PinDataTypeProvider
        {
            get
            {
                // Created on first use and then reused for the lifetime of this instance. Creation
                // needs Block and DriveObject to be resolvable.
                if ( m_PinDataTypeProvider == null )
                {
                    IWorkingContext workingContext = m_VariableMember.GetWorkingContext();
                    IBusinessLogicServiceProviderQuarantine serviceProvider = TargetSystemResolver
                        .HackInBLServiceProvider.Invoke
                            ( workingContext, () => DriveObject.CoreObject );
                    m_PinDataTypeProvider = serviceProvider.CreatePinDataTypeProvider( this );
                }

                return m_PinDataTypeProvider;
            }
        }

        private IParameterStateModifier ParameterStateModifier
        {
            get
            {
                // Resolved once on first use and cached like the data type provider.
                if ( m_ParameterStateModifier is null )
                {
                    IWorkingContext workingContext = m_VariableMember.GetWorkingContext();
                    IBusinessLogicServiceProviderQuarantine serviceProvider = TargetSystemResolver
                        .HackInBLServiceProvider.Invoke
                            ( workingContext, () => DriveObject.CoreObject );
                    m_ParameterStateModifier = serviceProvider.GetService<IParameterStateModifier>();
                }

                return m_ParameterStateModifier;
            }
        }

        public string ActualValue
        {
            get => m_VariableMember.GetAttribute( ValueAttributeId ) as string;
            set => m_VariableMember.SetAttribute( ValueAttributeId, value );
        }

        internal bool IsTracable
        {
            get
            {
                DccDataType variableDataType = VariableDataType;
                // Lreal and Ascii pins cannot be traced.
                if ( variableDataType == DccDataType.Lreal || variableDataType == DccDataType.Ascii )
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsSimpleInputParameter => IsPublished && IsInput && IsBico == false;

        public bool IsConnected => GetIOAssignments().Any();

        /// <summary>
        /// True when something is connected to this pin
        /// </summary>
        public bool IsConnectedToSink =>
            m_VariableMember.GetLinkedObjectCount( AssignmentTargetsRelationId ) > 0;

        public bool IsConnectedToSubChartInterface => GetConnectedPartners( ChartInterfaceTypeId )
            .Any();

        public bool IsConntectedToExternal
        {
            get
            {
                int neededType = ExternalVariableTypeId;
                int relation = InputPartnerRelationId;
                if( IsOutput )
                {
                    relation = OutputPartnerRelationId;
                }

                IEnumerable<IDomainObject> assignments = GetIOAssignments();
                foreach( IDomainObject assignment in assignments )
                {
                    if( assignment.GetLinkedObject( relation ).GetObjectType().Id == neededType )
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsDeleted => m_VariableMember.IsDeleted;

        /// <summary>
        /// Returns true when the connectable partner can be published as a parameter. 
        /// No parameters number will be regulated, nor will it be published as bico-interconnectable.
        /// It just means, the engineers shall be able to publish the partner in the chart.
        /// </summary>
        public bool CanBePublished
        {
            get
            {
                // Checks run in order: Ascii type, connectability, a free parameter number, then
                // the pin's connections. A free number of 0 means none is left.
                if (ParameterDataType == DccDataType.Ascii)
                {
                    // Ascii cannot be published (dcb requirement)
                    return false;
                }

                if (!IsConnectable)
                {
                    return false;
                }

                ParameterManager pm =
                    new ParameterManager( m_VariableMember.GetWorkingContext(), Block.UChart.DriveObject.CoreObject );

                if ( pm.GetNextFreeParameterNumber() == 0 )
                {
                    return false;
                }

                // An input may not be fed by a source or a sub-chart interface. An output may only
                // not feed a sub-chart interface.
                if (IsInput)
                {
                    return IsConnectedToSource == false &&
                           IsConnectedToSubChartInterface == false;
                }
                else if (IsOutput)
                {
                    return IsConnectedToSubChartInterface == false;
                }

                // A pin that is neither input nor output cannot be judged and throws.
                throw new InvalidOperationException();
            }
        }

        public BicoConnectionType? PossibleBicoConnectionType
        {
            get
            {
                // Bool maps to a binector, Ascii to no bico connection, and every other type to a
                // connector.
                switch (VariableDataType)
                {
                    case DccDataType.Bool:
                        return BicoConnectionType.BINNECTION;
                    case DccDataType.Ascii:
                        return null;
                    default:
                        return BicoConnectionType.CICONNECTION;
                }
            }
        }

        public string ParameterTypeName
        {
            get
            {
                ITextProvider labelTextProvider = DriveObject.Device.GetTextProvider();
                if( IsPublished == false )
                {
                    return null;
                }

                // Non-bico inputs are adjustable parameters, non-bico outputs are display
                // parameters, and bico pins take their label from the device's text provider.
                if( IsBico == false && IsInput )
                {
                    return Resources.ParameterType_Adjustable;
                }
                else if( IsBico == false && IsOutput )
                {
                    return Resources.ParameterType_Display;
                }
                else if( IsBico )
                {
                    return labelTextProvider["ParameterType_Bico"];
                }

                return null;
            }
        }

        /// <summary>
        ///     The datatype of the actual type of the pin as a string using. Can be null if the pin is not published.
        /// </summary>
        /// <value>The type of the parameter.</value>
        public string DisplayDataType
        {
            get => m_VariableMember.GetAttribute( DisplayDataTypeAttributeId ) as
                string;
            set => m_VariableMember.SetAttribute
                ( DisplayDataTypeAttributeId, value );
        }

        /// <summary>
        /// A internal property which references to the dcc pin
        /// </summary>
        public uint PinId
        {
            // The id lives in the DCC custom attribute set and is read with the invariant culture.
            // Only the library update writes it.
            get => Convert.ToUInt32
                ( m_VariableMember.GetCustomAttributeSet( DccPinAttributeSetId )
                    .GetAttribute( "DccPinId" ),
                    CultureInfo.InvariantCulture );

            private set => m_VariableMember.GetCustomAttributeSet( DccPinAttributeSetId )
                .SetAttribute( "DccPinId", value );
        }

        /// <summary>
        /// The datatype of this value as it is transferred to the
        /// drive. When there is no parameter assigned to this pin,
        /// the variables datatype is returned in this property.
        /// </summary>
        public DccDataType ParameterDataType
        {
            get
            {
                if ( IsPublished == false )
                {
                    return DataType;
                }

                // While published, the parameter's data type wins over the pin's data type.
                return Parameter.DataType;
            }
        }

        public string VariableDataTypeName
        {
            get
            {
                IDomainObject variableType = m_VariableMember.GetLinkedObject( VariableTypeRelationId );
                return Convert.ToString
                    ( variableType.GetCustomAttributeSet( DccPinAttributeSetId )
                        .GetAttribute( "DccPinDataType" ),
                        CultureInfo.InvariantCulture );
            }
        }

        public IIecTypeInfo PinIecTypeInfo => ( (IIecTypeMemberInfo)m_VariableMember ).GetTypeInfo();

        public SectionType SectionType =>
            (SectionType)m_VariableMember.GetAttribute( IecSectionAttributeId );

        /// <summary>
        /// The lowest value that is assigned to a parameter on which the pin is published.
        /// When this value is initialized, the minimum of the drive parameter is overwritten in the engineering system.
        /// When this value is not initialized, the minimum of the drive parameter is taken.
        /// </summary>
        public object MinimumValueOfAssignedParameter
        {
            get => GetTargetAttribute( "ParamMinValue" );
            set => SetTargetAttribute( "ParamMinValue", value );
        }

        /// <summary>
        /// The highest value that is assigned to a parameter on which the pin is published.
        /// When this value is initialized, the maximum of the drive parameter is overwritten in the engineering system.
        /// When this value is not initialized, the maximum of the drive parameter is taken.
        /// </summary>
        public object MaximumValueOfAssignedParameter
        {
            get => GetTargetAttribute( "ParamMaxValue" );
            set => SetTargetAttribute( "ParamMaxValue", value );
        }

        public UBlock Block => ( (IPin)this ).Block.PeelAs<UBlock>();

        /// <summary>
        /// The parameter of a published pin as a BICO source names it; null when not published.
        /// </summary>
        public DccParameterIdentifier? ParameterIdentifier => ParameterNumber.HasValue
            ? new DccParameterIdentifier(ParameterNumber.Value, DccParameterIdentifier.HeaderType.ParameterNumberfileIndex)
            : (DccParameterIdentifier?)null;

        /// <summary>
        /// Get the parameter number that has been assigned to this pin. When this pin is not published, null will be returned.
        /// </summary>
        public ushort? ParameterNumber
        {
            get
            {
                if (!IsPublished)
                {
                    return null;
                }
                // A published pin without a stored ParameterNumber attribute also yields null.
                object attribute = m_VariableMember.GetCustomAttributeSet
                        (DccPinAttributeSetId)
                    .GetAttribute("ParameterNumber");

                if (attribute != null)
                {
                    return Convert.ToUInt16(attribute, CultureInfo.InvariantCulture);
                }

                return null;
            }
        }

        public string ParameterText
        {
            get => GetTargetAttribute( "ParameterText" ) as string;
            set => SetTargetAttribute( "ParameterText", value );
        }

        public IDomainObject VariableMember => m_VariableMember;

        public IDomainObject IOVariableType =>
            m_VariableMember.GetLinkedObject( VariableTypeRelationId );

        public UDriveObject DriveObject => Block.DriveObject;

        public UChart URootChart => Block.URootChart;

        public ushort DriveObjectId => UChart.DriveObject.DriveObjectId;

        private IDataTypeTools TypeConversionTool => m_WorkingContext.LoadCfcDataTypeTools();

        /// <summary>
        /// Implements the IPinTraceDataProvider
        /// </summary>
        public DccTraceData GetTraceData( IWorkingContext workingContext )
        {
            return new DccTraceData
            {
                Name = Name,
                Icon = null,
                Payload = m_VariableMember,
                IsSignalLevel = false,
                Address = GetAddress(),
                DataType = GetTraceDataType(),
                BitEnumerated = DataTypeHelper.IsBitEnumerated( VariableDataType )
            };
        }

        // should eventually be made identical to the normal watch acx datatype
        // however - Metratrends does not support the arraybit type traces that
        // may get assigned when pins are published, so this one remains here for now
        public acxdatatype GetTraceDataType()
        {
            // convert to U16 to be able to glue it onto Bool[16]
            if( VariableDataType == DccDataType.Bool )
            {
                return acxdatatype.u16;
            }

            return DataTypeHelper.GetAcxDataType( VariableDataType, false );
        }

        // as above - the one for watches can be trusted though
        public acxdatatype GetWatchDataType()
        {
            return DataTypeHelper.GetAcxDataType( VariableDataType, true );
        }

        /// <summary>
        /// Returns the DriveAmpInternalAddress for the function trace
        /// </summary>
        private DccPinAddressData GetAddress()
        {
            // The trace address is formed from drive object id, root chart id, block id and pin
            // id.
            UChart chart = Block.UChart;
            ushort driveObjectId = chart.DriveObject.DriveObjectId;
            byte rootChartId = chart.URootChart.RootChartId;
            ushort blockId = Block.BlockId;
            uint pinId = PinId;

            return new DccPinAddressData( driveObjectId, rootChartId, blockId, pinId );
        }

        public string SavedValue
        {
            get => (string)GetTargetAttribute( "SavedValue" );
            set => SetTargetAttribute( "SavedValue", value );
        }

        public string PinTypeComment =>
            Block.UChart.UChartContainer.DcbTypeCatalog.GetDcbLibType( Block.UBlockType.Name )?.GetPinType
                ( IOVariableType.Name )?.Comment?.ToString();

        public UChart UChart => Block.UChart;
        public IExpression IExpression => (IExpression)m_VariableMember;
        public IDomainObject DomainObject => m_VariableMember;

        /// <summary>
        /// Taken from the variable type's DccPinDataType attribute, not from the decorated pin's
        /// DataType.
        /// </summary>
        public DccDataType VariableDataType => DataTypeHelper.ConvertToDcc( VariableDataTypeName );

        public bool IsOutput =>
            ( (VariableFlags)m_VariableMember.GetAttribute( VariableFlagsAttributeId ) &
              VariableFlags.io_output ) != 0;

        public IEnumerable<UExternalVariable> ConnectedExternalVariables
        {
            get
            {
                // Lazily enumerated. Every enumeration creates new wrappers, which still compare
                // equal through the shared domain object.
                foreach ( IDomainObject currentVar in GetExternalVariables() )
                {
                    yield return new UExternalVariable( currentVar );
                }
            }
        }

        public IEnumerable<UBlockPin> ConnectedPins
        {
            get
            {
                foreach ( IDomainObject currentPin in GetConnectedPins() )
                {
                    yield return new UBlockPin( currentPin );
                }
            }
        }

        public IEnumerable<UChartInterface> ConnectedChartInterfaces
        {
            get
            {
                foreach ( IDomainObject currentInterface in GetConnectedChartInterfaces() )
                {
                    yield return new UChartInterface( currentInterface );
                }
            }
        }

        public List<string> Path
        {
            get
            {
                List<string> path = Block.Path;
                path.Add( Name );

                return path;
            }
        }

        public bool IsConnectable => true;

        /// <summary>
        /// True when there is a connection to the source of this variable
        /// </summary>
        public bool IsConnectedToSource =>
            m_VariableMember.GetLinkedObjectCount( AssignmentSourcesRelationId ) > 0;

        /// <summary>
        /// True while the value is within the allowed range
        /// </summary>
        public bool IsValid
        {
            // A missing or non-bool attribute reads as false.
            get => ( GetTargetAttribute( "IsValidParameter" ) as bool? ).GetValueOrDefault();
            set => SetTargetAttribute( "IsValidParameter", value );
        }

        public int AssignmentCount => GetIOAssignments().Count();

        /// <summary>
        /// Inputs follow the source relation and outputs the target relation, so the result depends
        /// on the pin's direction.
        /// </summary>
        public IEnumerable<IDomainObject> GetIOAssignments()
        {
            if( IsInput == true )
            {
                return DomainObjectTools.EnumerateLinkedObjects
                    ( m_VariableMember, AssignmentSourcesRelationId );
            }
            else
            {
                return DomainObjectTools.EnumerateLinkedObjects
                    ( m_VariableMember, AssignmentTargetsRelationId );
            }
        }

        internal IDomainObject GetIOAssignment()
        {
            // Only inputs return an assignment, and only the first one. Outputs always get null.
            if ( IsInput )
            {
                return DomainObjectTools.EnumerateLinkedObjects
                        ( m_VariableMember, AssignmentSourcesRelationId )
                    .FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Get the value that is used as default-value. This method indirect a parameter type and fetches
        /// the default value. When the target system value is not available the pindefaultvalue will be returned.
        /// </summary>
        /// <param name="isPinValueNeeded">set this flag to true when no parameter is assigned, in this case don't fetch any drive data.</param>
        public object GetActualTypeDefaultValue( bool isPinValueNeeded )
        {
            // With true, the pin default is returned without touching drive data. With false, the
            // parameter default is returned, or null when unpublished.
            if( isPinValueNeeded )
            {
                return DefaultValue;
            }

            return Parameter?.DefaultValue;
        }

        /// <summary>
        /// Get the value that is the current assigned value on the drive. When not assigned, null is returned.
        /// </summary>
        public object GetParameterSinamicsValue()
        {
            return Parameter?.Value;
        }

        /// <summary>
        /// Gets the value of this pin (this will run a conversion to the datatype of the pin in the engineering system). 
        /// If the flag "bico" is enabled and a new bico connection is created, the value is still null. 
        /// This behavior is the special bico handling of this logic level.
        /// </summary>
        /// <param name="getSavedValue"></param>
        /// <returns>returns the set value or null.</returns>        
        public object GetValue( bool getSavedValue = false )
        {
            // Resolution order when the decorated pin has no value: first the saved value of a
            // bico input (only with getSavedValue), then the chain of sub-chart interfaces, and
            // last the pin's own DefaultValue.
            object value = m_DecoratedPin.Value;
            if( value == null )
            {
                // is a bico pin without any chartinterface input at the parents cfc
                if( IsInput && IsBico && getSavedValue && SavedValue != null )
                {
                    return TypeConversionTool.ValueToObject( PinIecTypeInfo, SavedValue ).ReturnValue;
                    // check special handling for chartinterfaces
                }
                else if( IsInput && IsConnectedToSubChartInterface )
                {
                    IDomainObject foundTarget =
                        GetIOAssignment().GetLinkedObject( InputPartnerRelationId );
                    UChartInterface chartInterface = new UChartInterface( foundTarget );

                    // The walk follows input interfaces that are themselves fed by another
                    // interface. Example: pin <- interface A <- interface B, where B is an input
                    // with no source. The loop stops at B and B's text value is converted to the
                    // pin's IEC type. If the chain ends at a non-input interface, the pin default
                    // is used.
                    while( chartInterface.IsInput && chartInterface.IsSourcedFromChartInterface )
                    {
                        foundTarget =
                            chartInterface.GetIOAssignment()
                                .GetLinkedObject( InputPartnerRelationId );
                        chartInterface = new UChartInterface( foundTarget );
                    }

                    if( chartInterface.IsInput )
                    {
                        string chartInterfaceValue = chartInterface.Value;

                        return TypeConversionTool.ValueToObject( PinIecTypeInfo, chartInterfaceValue ).ReturnValue;
                    }
                    else
                    {
                        // "Driver value"
                        return GetActualTypeDefaultValue( true );
                    }
                }
                else
                {
                    // "Interconnection defaultvalue"
                    return GetActualTypeDefaultValue( true );
                }
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the value of this pin (this will run a conversion to the datatype of the pin in the engineering system). 
        /// If the flag "bico" is enabled and a new bico connection is created, the value is still null. 
        /// This behavior is the special bico handling of this logic level.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return GetValue();
            }

            set
            {
                // Check if Bico for assigning value health state in the view widget
                if (IsBico == false)
                {
                    IEsResult validationResult = ValidateValue(value);
                    if (validationResult.IsOK == false)
                    {
                        throw new FailedResultException(validationResult);
                    }
                }

                m_DecoratedPin.Value = value;
            }
        }

        public void SetValueWithoutHook( string value )
        {
            // The AddChange flag in the target system data lets OnChangeAttribute recognise this
            // write. It then does not validate the value again or push it to the parameter.
            IDictionary<int, Object> attributes = new Dictionary<int, Object>
                { { ValueAttributeId, value } };
            IDictionary<int, Object> targetSystemData = new Dictionary<int, Object>
                { { ( int )TargetSystemData.AddChange, true } };

            m_VariableMember.SetAttributes( attributes, targetSystemData );
        }

        /// <summary>
        /// Set the attribute "MinimumValueOfAssignedParameter", so that always the highest value
        /// (entered value or parameter minimum) is used as the minimum of the displayed datatype.
        /// This can only be made if the value is within the allowed range. 
        /// This computing can only be made when the pin is published - pin published means, the parameter number is there. 
        /// The MinValue of the drive object will never be changed. This is done automatically in the engineering system. 
        /// The "Ovveridden" flag for the MinValue will not be changed.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="value">The value.</param>
        public bool SetAssignedParamMinValue( IWorkingContext workingContext, object value )
        {
            ArgumentForSQ.VerifyNotNull( value, nameof(value) );

            object objectValue = value;
            string minMaxInfo = value as string;

            // Only a non-empty string is converted with the pin's IEC type info. Any other value
            // is compared as it is. A failed conversion returns false and changes nothing.
            if( string.IsNullOrEmpty( minMaxInfo ) == false )
            {
                IEsResult convertResult =
                    ValueConverter.ConvertFromString( workingContext, PinIecTypeInfo, minMaxInfo, out objectValue );
                if( convertResult.IsOK == false )
                {
                    return false;
                }
            }

            // A value equal to the current minimum is accepted with no change. Otherwise the value
            // is compared with the minimum of the actual type. Below it, the value is rejected.
            // Above it, the value is stored as an override. Equal to it, any override is removed.
            // Example: if the type minimum is 0 and MinValue is 10, entering 10 does nothing, 5
            // stores 5 as the minimum, and 0 clears the override.
            if( CompareToMinimum( objectValue ) == 0 )
            {
                return true;
            }

            int compareResult = PinDataTypeProvider.NormalizedCompareToActualTypeMin( objectValue );
            if( compareResult < 0 )
            {
                return false;
            }

            if( compareResult > 0 )
            {
                // The override is stored before the parameter definition is read, so
                // ModifyParameter receives the definition with the new minimum. It must run before
                // DisplayDataType is rebuilt from the new range.
                MinimumValueOfAssignedParameter = objectValue;
                ParameterHandler parameterHandler = ParameterHandler.GetInstance
                    ( workingContext, DriveObject.CoreObject );

                // Parameter value may need to be updated to be inside new range
                parameterHandler.ModifyParameter
                    ( workingContext,
                         this,
                         parameterHandler.GetParameterDefinition( this, workingContext ).Value,
                         true );

                DisplayDataType = PinDataTypeProvider.BuildDisplayDataType( objectValue, MaxValue );
                return true;
            }

            if( compareResult == 0 )
            {
                UnsetAssignedParamMinValue( workingContext, false );
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unset the attribute "MinimumValueOfAssignedParameter" when the minimum, which is maintained by the user,
        /// is equal or less than the actual value of the drive parameter. This reset should be used when a 
        /// parameter is unpublished from a pin.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="onUnpublish">indicates if its called because of an unpublish</param>
        public void UnsetAssignedParamMinValue( IWorkingContext workingContext, bool onUnpublish )
        {
            ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );
            // The definition is captured before the override is cleared, so ModifyParameter
            // receives the state as it was before the reset.
            ParameterDefinition newValue =
                parameterHandler.GetParameterDefinition( this, workingContext ).Value;
            MinimumValueOfAssignedParameter = null;
            // During an unpublish the parameter is not modified; only the override attribute and
            // the display type are reset.
            if( onUnpublish == false )
            {
                parameterHandler.ModifyParameter( workingContext, this, newValue, true );
            }

            // DisplayDataType is cleared only when neither override is left. While the opposite
            // override remains, it is rebuilt from the current MinValue and MaxValue.
            if( MaximumValueOfAssignedParameter == null )
            {
                DisplayDataType = null;
            }
            else
            {
                DisplayDataType = PinDataTypeProvider.BuildDisplayDataType( MinValue, MaxValue );
            }
        }

        /// <summary>
        /// Compare the specified value with the minimum value of the pin.
        /// </summary>
        /// <param name="value">The value.</param>
        public int CompareToMinimum( object value )
        {
            // The cast requires value to implement IComparable. For the built-in numeric types,
            // CompareTo throws ArgumentException when value is not of the same runtime type as
            // MinValue, so a string must be converted before it reaches this method.
            return ( (IComparable)value ).CompareTo( MinValue );
        }

        /// <summary>
        /// Set the attribute "MaximumValueOfAssignedParameter", so that always the lowest value (entered 
        /// value or parameter maximum) is used as the maximum of the displayed datatype (fixed or not fixed,
        /// therefore the highest value must be lowered by at least one bit (fixed) or one unit (not fixed).
        /// This can only be made if the value is within the allowed range.
        /// This computing can only be made when the pin is published - pin published means, the parameter number is there.
        /// The MinValue of the drive object will never be changed. This is done automatically in the engineering system.
        /// The "Ovveridden" flag for the MinValue will not be changed.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="value">The value.</param>
        public bool SetAssignedParamMaxValue( IWorkingContext workingContext, object value )
        {
            object objectValue = value;
            string minMaxInfo = value as string;

            if ( string.IsNullOrEmpty ( minMaxInfo ) == false )
            {
                IEsResult convertResult =
                    ValueConverter.ConvertFromString( workingContext, PinIecTypeInfo, minMaxInfo, out objectValue );
                if ( convertResult.IsOK == false )
                {
                    return false;
                }
            }

            // This mirrors the minimum: the same value is a no-op, above the type maximum is
            // rejected, below it is stored as an override, and equal to it clears the override.
            if( CompareToMaximum( objectValue ) == 0 )
            {
                return true;
            }

            int compareResult = PinDataTypeProvider.NormalizedCompareToActualTypeMax( objectValue );
            if( compareResult > 0 )
            {
                return false;
            }

            if( compareResult < 0 )
            {
                MaximumValueOfAssignedParameter = objectValue;
                ParameterHandler parameterHandler = ParameterHandler.GetInstance
                    ( workingContext, DriveObject.CoreObject );

                // Parameter value may need to be updated to be inside new range
                parameterHandler.ModifyParameter
                    ( workingContext,
                        this,
                        parameterHandler.GetParameterDefinition( this, workingContext ).Value,
                        true );
                // Only the maximum side takes the new value. The minimum side uses the current
                // MinValue.
                DisplayDataType = PinDataTypeProvider.BuildDisplayDataType( MinValue, objectValue );

                return true;
            }

            if( compareResult == 0 )
            {
                UnsetAssignedParamMaxValue( workingContext, false );
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unset the attribute "MaximumValueOfAssignedParameter" when the maximum, which is maintained by the user,
        /// is equal or bigger than the actual value of the drive parameter. This reset should be used when a 
        /// parameter is unpublished from a pin.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        public void UnsetAssignedParamMaxValue( IWorkingContext workingContext, bool onUnpublish )
        {
            ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );
            ParameterDefinition newValue =
                parameterHandler.GetParameterDefinition( this, workingContext ).Value;
            MaximumValueOfAssignedParameter = null;
            if ( onUnpublish == false )
            {
                parameterHandler.ModifyParameter( workingContext, this, newValue, true );
            }

            // Same rule as for the minimum: clear the display type only when no minimum override
            // remains.
            if ( MinimumValueOfAssignedParameter == null )
            {
                DisplayDataType = null;
            }
            else
            {
                DisplayDataType = PinDataTypeProvider.BuildDisplayDataType( MinValue, MaxValue );
            }
        }

        public void UnsetParameterText( IWorkingContext workingContext )
        {
            ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );
            // The definition is read before the text is reset. The text goes back to the default
            // text, not to null.
            ParameterDefinition newValue =
                parameterHandler.GetParameterDefinition( this, workingContext ).Value;

            SetTargetAttribute( "ParameterText", Resources.DefaultParameterText );
            parameterHandler.ModifyParameter( workingContext, this, newValue, true );
        }

        /// <summary>
        /// Compare the specified value with the maximum value of the pin.
        /// </summary>
        /// <param name="value">The value.</param>
        public int CompareToMaximum( object value )
        {
            return ( (IComparable)value ).CompareTo( MaxValue );
        }

        public IEsResult ValidateValue( IWorkingContext workingContext, string value )
        {
            IEsResult result = ValueConverter.ConvertFromString( workingContext, PinIecTypeInfo, value, out object newValue );
            if ( result.IsOK == false )
            {
                // A conversion failure reported as BL_InvalidValue is turned into an out-of-range
                // result that names the minimum and maximum. Other conversion failures are
                // returned unchanged.
                if ( result.Code == ( int ) DccSinamicsResultCode.BL_InvalidValue )
                {
                    result = new SinamicsResult ( DccSinamicsResultCode.Pin_Value_Outside_Range_Min_Max, ValueConverter.ConvertToString ( ParameterDataType, MinValue, PinIecTypeInfo, workingContext ), ValueConverter.ConvertToString ( ParameterDataType, MaxValue, PinIecTypeInfo, workingContext ) );
                }
                return result;
            }

            return ValidateValue( newValue );
        }

        public object GetMaximumValue()
        {
            return MaxValue;
        }

        public object GetMinimumValue()
        {
            return MinValue;
        }

        public static bool IsPin( IDomainObject pin )
        {
            // A null object is never a pin.
            return pin != null && pin.GetObjectType().Id == PinTypeId;
        }

        /// <summary>
        /// Handle this hook when a hierarchic template will be created, so that it have to be created also
        /// when the parent block was created. Publish predefined parameters.
        /// </summary>
        /// <param name="workingContext">A working context</param>
        /// <param name="objectParams">The targetsystemdata of each block</param>
        public IEsResult OnCreate(IWorkingContext workingContext, ObjectParams objectParams)
        {
            IEsResult result;
            PinTypeCommentHandler pinCommentHandler = new PinTypeCommentHandler((UBlockPinType)PinType);
            // The token covers only the library update. It is released before any automatic
            // publishing starts.
            using(HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewOnlineChange))
            {
                result = UpdatePinBasedOnLibraryInfo( workingContext );
                if( result.IsOK == false )
                {
                    return result;
                }
            }

            // Target system data of any other type does not suppress automatic publishing.
            var dccTargetSystemData = objectParams.TargetSystemData as DccTargetSystemData;
            if (dccTargetSystemData != null)
            {
                // Automatic publishing is skipped when this pin's predefined parameter number is
                // in the skip list, or when all automatic publishing is turned off. The OK result
                // of the library update is then returned.
                if (pinCommentHandler.IsParameterDefined &&
                    dccTargetSystemData.SkipAutomaticPublishParameters.Contains(
                        pinCommentHandler.ParameterNumber))
                {
                    return result;
                }

                if (dccTargetSystemData.EschewAutomaticPublishing)
                {
                    return result;
                }
            }

            // Only pins whose pin type comment defines a parameter are published on creation.
            if (pinCommentHandler.IsParameterDefined)
            {
                // When this parameter is going to be added because the pin does not support dynamic parameters,
                // then regulate a free parameter number.
                // Parameter number will be guaranteed to be in DCC (dyn) range
                result = ParameterHandler
                    .GetInstance (workingContext, DriveObject.CoreObject)
                    .PublishPredefinedParameter (workingContext, this, pinCommentHandler );
            }

            return result;
        }

        public IEsResult OnCreateCheck( IWorkingContext workingContext )
        {
            PinTypeCommentHandler pinCommentHandler = new PinTypeCommentHandler( (UBlockPinType)PinType );
            return pinCommentHandler.CheckIfPredefinedParameterPublishable(workingContext);
        }

        /// <summary>
        /// Updates the pin id from library information.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="dcbLibrary">The DCB Library containing the definition of the BlockType that was previously retrieved and is now passed to avoid double execution</param>
        public SinamicsResult UpdatePinBasedOnLibraryInfo
            ( IWorkingContext workingContext, DcbLibrary dcbLibrary = null )
        {
            if ( dcbLibrary == null )
            {
                dcbLibrary = Block.UBlockType.GetDcbLibrary();
                if ( dcbLibrary == null )
                {
                    return new SinamicsResult
                        ( DccSinamicsResultCode.Error_BlockTypeCreation, Block.TypeObject.Name );
                }
            }

            // The pin is looked up in the library by the domain object's name and the block type's
            // name. PinId is written only when the lookup succeeds.
            bool found = LibraryHelpers.GetPinInformation
                ( m_VariableMember.Name, Block.TypeObject.Name, dcbLibrary,
                    out DccDataType pinDataType, out string iecDataType,
                    out uint pinId );

            if ( found == false )
            {
                return new SinamicsResult
                    ( DccSinamicsResultCode.Error_BlockTypeCreation, Block.TypeObject.Name );
            }

            PinId = pinId;
            // Ascii pins get their display data type built without checking the original range.
            if ( pinDataType == DccDataType.Ascii )
            {
                DisplayDataType = BuildDisplayDataTypeFromMinMaxValue ( false );
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Usually called by an OnDelete hook. If the pin is published, it will be unpublished.
        /// </summary>
        /// <param name="workingContext">A working context</param>
        public IEsResult OnDelete(IWorkingContext workingContext, ParameterChangeNotifier paramChangeNotifier)
        {
            SinamicsResult deleteResult = SinamicsResult.Ok;

            // Public pins must be unpublished to delete the associated parameter
            if (IsPublished)
            {
                // after deleting a parameter, its guid needs to be regenerated, so that the on change hook will be fired correctly when re-adding
                Block.UChart.UpdateParameterGuid();

                ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );

                // Delete the parameter and restore physical bico links
                parameterHandler.Unpublish(workingContext, this, true, true, null );

                // Signify that parameterefs have changed significantly in the UChart
                paramChangeNotifier?.ParametersHaveBeenChangedSilently();
            }

            // Always returns Ok; failures inside Unpublish are not reported through this result.
            return deleteResult;
        }

        public IEsResult OnChangeAttribute ( OnChangeAttributeHookParameter changeInfo, IDictionary<int, object> targetSystemData, IWorkingContext workingContext )
        {
            IEsResult result = SinamicsResult.Ok;
            // A value written through SetValueWithoutHook carries TargetSystemData.AddChange set
            // to true, and IsChangeBySdrDccSync then returns true. Such a change skips validation
            // and parameter sync here. Because ValueAttributeId differs from
            // DisplayDataTypeChangeAttributeId, it also skips the second branch and returns Ok.
            if ( IsChangeBySdrDccSync( targetSystemData ) == false && changeInfo.AttributeId == ValueAttributeId )
            {
                // A value change on a bico input is turned into a fixed bico parameter and returns
                // Ok right away, without range validation or UpdateParameterValue.
                if( IsBico && IsInput )
                {
                    ICoreObject dobj = workingContext.GetDevice( changeInfo.CfcObject );
                    BicoHandler handler = BicoHandler.GetHandler( workingContext, dobj );
                    handler.ChangeToFixedBicoParameter( this, true, ( ValueType )Value );
                    return SinamicsResult.Ok;
                }

                result = ValidateValue( workingContext, ActualValue );
                if( result.IsOK == false )
                {
                    return result;
                }

                if (ParameterHandler.UpdateParameterValue( workingContext, this ) == false )
                {
                    return new SinamicsResult( DccSinamicsResultCode.OnlineEngineering_Error_ESIssue );
                }

                return SinamicsResult.Ok;
            }
            else if ( changeInfo.AttributeId == DisplayDataTypeChangeAttributeId )
            {
                ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );
                ParameterDefinition? parameterDefinitionHandle = parameterHandler.GetParameterDefinition( this, workingContext );
                if (parameterDefinitionHandle != null)
                {
                    parameterHandler.ModifyParameter( workingContext, this, parameterDefinitionHandle.Value, true, true );
                }
            }

            return result;
        }

        public bool Publish( IWorkingContext workingContext, bool skipException = false )
        {
            return Publish( workingContext, null, null, skipException );
        }

        private bool Publish( IWorkingContext workingContext, ushort? parameterNumber, string parameterText = null,
            bool skipException = false )
        {
            // A pin that is already published is left untouched and reports false, so an existing
            // parameter keeps its number and text.
            if( IsPublished )
            {
                return false;
            }

            UChart uChart = new UChart( Block.Chart );

            // Regulating parameter number
            if( parameterNumber == null )
            {
                ParameterManager parameterManager = new ParameterManager( workingContext, uChart.DriveObject.CoreObject );
                parameterNumber = parameterManager.GetNextFreeParameterNumber();
                // The cast to int? makes a missing number and the number 0 both mean that no free
                // parameter number is left.
                if( ( ( int? )parameterNumber ?? 0 ) == 0 )
                {
                    if( skipException == false )
                    {
                        throw new InvalidOperationException( "Invalid parameternumber." );
                    }

                    return false;
                }
            }

            // A number outside the DCC dynamic range returns false before any attribute is
            // written. This applies to a number passed in by the caller as well as to a freshly
            // allocated one.
            if( ParameterHandler.IsDccParameterNumber( parameterNumber.Value ) == false )
            {
                return false;
            }

            if( parameterText == null )
            {
                parameterText = Resources.DefaultParameterText;
            }

            // Published flag, number and text are written before the parameter is created.
            // CreateDccParameter reads the parameter definition from this pin at the time of the
            // call.
            SetTargetAttribute( "Published", true );
            SetTargetAttribute( "ParameterNumber", parameterNumber );
            SetTargetAttribute( "ParameterText", parameterText );

            if( CreateDccParameter( workingContext, uChart.DriveObject.CoreObject ).CommandResult.ReturnCode !=
                CommandReturnCodes.Success )
            {
                throw new ArgumentException( "Cannot perform the command" );
            }

            // after publishing a parameter, its guid needs to be regenerated, so that the on change hook will be fired correctly
            Block.UChart.UpdateParameterGuid();

            // True only when the parameter was created and the guid was regenerated.
            return true;
        }

        public void UnsetBico ( IWorkingContext workingContext, bool silentSyncToSdr = false )
        {
            ParameterStateModifier.UnsetBico( this, silentSyncToSdr );
        }

        public void ModifyParameter (
            IWorkingContext workingContext,
            string          propertyName,
            object          value,
            bool            silentSyncToSdr = false )
        {
            // Unpublished pins ignore this call entirely; the attribute is not written.
            if ( IsPublished && GetTargetAttribute( propertyName ) != value )
            {
                // Store the old parameter props
                ParameterHandler parameterHandler =
                    ParameterHandler.GetInstance ( workingContext, DriveObject.CoreObject );
                ParameterDefinition oldParameter =
                    parameterHandler.GetParameterDefinition ( this, workingContext ).Value;

                // Set the new value to the new parameter to see the difference at uchart on change
                SetTargetAttribute ( propertyName, value );

                // Changes to Target.DefaultValue are applied to the parameter without syncing to
                // the SDR.
                bool syncToSdr = propertyName.Equals("Target.DefaultValue") == false;
                // A text change only updates the parameter description, silently. It returns
                // before the generic ModifyParameter call.
                if (propertyName.Equals ("ParameterText"))
                {
                    ParameterManager parameterManager =
                        new ParameterManager( workingContext, DriveObject.CoreObject );
                    ParameterDefinition parameterDefinition =
                        parameterHandler.GetParameterDefinition( this, workingContext ).Value;
                    parameterManager.ModifyDccParameterDescription( URootChart.Name, parameterDefinition, NotificationMode.Silent);
                    return;
                }
                
                parameterHandler.ModifyParameter ( workingContext, this, oldParameter, syncToSdr, silentSyncToSdr );
            }
        }

        /// <summary>
        /// Gets the value from the targetattributeset of the ipin
        /// </summary>
        /// <param name="name">The name.</param>
        public object GetTargetAttribute( string name )
        {
            return GetTargetAttribute( m_VariableMember, name );
        }

        /// <summary>
        /// Gets the type converter (to support the change from Int to Uint and the change from a Float to Double).
        /// </summary>
        public TypeConverter GetTypeConverter()
        {
            // Dint, Uint and Usint parameters accept hexadecimal input, and Real and Lreal
            // parameters accept tolerant float input. Other types return null, meaning no special
            // converter.
            switch ( ParameterDataType )
            {
                case DccDataType.Dint:
                case DccDataType.Uint:
                case DccDataType.Usint:
                    return new HexadecimalConverter( ParameterDataType );
                case DccDataType.Real:
                case DccDataType.Lreal:
                    return new TolerantFloatConverter();
            }

            return null;
        }

        public DccBicoAddress GetBicoAddress( ushort? relativeDriveObjectId = null )
        {
            DccBicoAddress bicoAddress = null;
            if ( IsBico )
            {
                ushort currentDriveObjectId = Block.UChart.DriveObject.DriveObjectId;
                // When the caller's drive object is this pin's drive object, or is already DoSelf,
                // the address is made relative with DoSelf. Example: relativeDriveObjectId 3 on
                // drive object 3 gives DoSelf instead of 3.
                if ( ( relativeDriveObjectId != null ) && ( ( currentDriveObjectId == relativeDriveObjectId.Value ) || ( relativeDriveObjectId.Value == ( ushort )DccBicoAddress.DoSelf ) ) )
                {
                    currentDriveObjectId = ( ushort )DccBicoAddress.DoSelf;
                }

                // Requires the pin to be published. ParameterNumber is null otherwise, and .Value
                // then throws InvalidOperationException.
                bicoAddress = new DccBicoAddress( currentDriveObjectId, ParameterNumber.Value );
            }

            return bicoAddress;
        }

        public void DeleteTextualConnection(BicoParameterReference bicoParameterReference)
        {
            foreach (UExternalVariable externalVariable in ConnectedExternalVariables)
            {
                if (externalVariable.IsTextualReference)
                {
                    if (externalVariable.ReferencedParameter.CalculateAbsoluteBicoAddress()
                        .Equals(bicoParameterReference.CalculateAbsoluteBicoAddress()))
                    {
                        externalVariable.GetConnectedAssignment(this).Delete();
                    }
                }
            }
        }

        public void TriggerDomainObjectChange( ValueType spareValue )
        {
            SetTargetAttribute( "ParameterSpareValue", spareValue );
        }

        internal static object GetTargetAttribute( IDomainObject domainObject, string name )
        {
            ICustomAttributeSet attributeSet = GetTargetAttributeSet( domainObject );
            // Without an attribute set, reads return null and writes are silently ignored.
            if ( attributeSet == null )
            {
                return null;
            }

            return attributeSet.GetAttribute( name );
        }

        /// <summary>
        /// Sets the value on the targetattributeset of the ipin
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        internal void SetTargetAttribute( string name, object value )
        {
            SetTargetAttribute( m_VariableMember, name, value );
        }

        public override int GetHashCode()
        {
            return m_VariableMember.GetHashCode();
        }

        /// <summary>
        /// Equality and hash code both come from the wrapped domain object, so two wrappers of one
        /// pin are equal and hash alike.
        /// </summary>
        public override bool Equals( object obj )
        {
            if ( ( obj is UBlockPin other ) == false )
            {
                return false;
            }

            return m_VariableMember.Equals( other.VariableMember );
        }

        internal static IEsResult DeleteBicoConnections( IPin pin )
        {
            IEsResult result;
            // Only connections whose sink is a bico pin are deleted. The first failed delete is
            // returned, and deletions already done stay done. A connection that is not IDeletable
            // returns OperationNotSupported.
            foreach ( IConnection connection in pin.Connections.Where( connection => connection.Sink.IsBico ) )
            {
                if ( connection is IDeletable deletable )
                {
                    result = ( IEsResult )deletable.Delete ();
                    if ( result.IsOK )
                    {
                        continue;
                    }

                    return result;
                }

                return SinamicsResult.OperationNotSupported;
            }

            return SinamicsResult.Ok;
        }

        private void SetTargetAttribute( IDomainObject domainObject, string name, object value )
        {
            ICustomAttributeSet attributeSet = GetTargetAttributeSet( domainObject );
            if ( attributeSet == null )
            {
                return;
            }

            attributeSet.SetAttribute( name, value );
        }

        private static ICustomAttributeSet GetTargetAttributeSet( IDomainObject domainObject )
        {
            int ocId = domainObject.GetObjectType().Id;

            //// Decide if the attributeset should be gathered at the declaration level or at the pin level
            return ocId == ChartInterfaceTypeId
                ? domainObject.GetCustomAttributeSet( DccPinAttributeSetId )
                : domainObject.GetCustomAttributeSet( DccPinAttributeSetId );
        }

        internal void ClearTargetAttributeSet()
        {
            GetTargetAttributeSet( m_VariableMember ).Clear();
        }

        private IEsResult ValidateValue( object value )
        {
            IEsResult result = SinamicsResult.Ok;
            // Ascii pins are validated by StructAlarmIdHandler instead of the min/max range.
            if ( DataType == DccDataType.Ascii )
            {
                // structalarmid parameter values can be more than the max value, that is handled by StructAlarmIdHandler
                // in a specialized validation
                result = StructAlarmIdHandler.ValidateStructAlarmId (PinType, value as string);
            }
		    else if ( CompareToMinimum ( value ) < 0 || CompareToMaximum( value ) > 0 )
            {
                result = new SinamicsResult ( DccSinamicsResultCode.Pin_Value_Outside_Range_Min_Max, ValueConverter.ConvertToString ( ParameterDataType, MinValue, PinIecTypeInfo, m_WorkingContext ), ValueConverter.ConvertToString ( ParameterDataType, MaxValue, PinIecTypeInfo, m_WorkingContext ) );
            }

            return result;
        }

        /// <summary>
        ///     This method must be called when a list of pins must be deleted. When they are published, they will be unpublished.
        ///     NOTE: Please avoid navigation within foreach over pins, so that this clean up operation is faster!
        /// </summary>
        /// <param name="workingContext">A <see cref="T:Siemens.Automation.Basics.IWorkingContext" /></param>
        /// <param name="bicoPins">A list of different blockpins</param>
        /// <param name="unpublishPins">if set to <c>true</c> [unpublish pins].</param>
        internal static void CleanupBicoConnectionForDeletion
            ( IWorkingContext workingContext, List<UBlockPin> bicoPins, bool unpublishPins )
        {
            //// delete external connections
            if ( bicoPins.Count <= 0 )
            {
                return;
            }

            // The bico handler is taken from the first pin's device and used for every pin, so all
            // pins in the list are expected to belong to that device.
            UBlock onlineBlock = bicoPins[ 0 ].Block;
            ICoreObject driveObject = onlineBlock.UChart.DriveObject.Device;
            BicoHandler handler = BicoHandler.GetHandler( workingContext, driveObject );
            foreach ( UBlockPin currentPin in bicoPins )
            {
                // Inputs remove the external output bico connection that feeds them. Outputs only
                // notify their outgoing connections.
                if ( currentPin.IsInput )
                {
                    ParameterDefinition? parameterDefinitionHandle = ParameterHandler
                        .GetInstance( workingContext, currentPin.DriveObject.CoreObject )
                        .GetParameterDefinition( currentPin, workingContext );
                    handler.DeleteExternalDccOutputBicoConnection
                        ( workingContext, currentPin, parameterDefinitionHandle.Value );
                }
                else
                {
                    handler.NotifyOutgoingConnectionsOfDeletedChart( currentPin );
                }
                // Unpublishing, when requested, runs after the bico connections of the pin have
                // been handled.
                if(unpublishPins)
                    ParameterHandler
                        .GetInstance( workingContext, currentPin.DriveObject.CoreObject )
                        .Unpublish( workingContext, currentPin, true, false, null );
            }
        }
        
        internal bool IsAlreadyConnectedTo( BicoParameterReference partnerParam )
        {
            foreach ( UExternalVariable currentBicoExternalVariable in ConnectedExternalVariables )
            {
                // Connections with a different parameter are skipped. A textual reference to the
                // same parameter does not count as connected.
                if( !currentBicoExternalVariable.ReferencedParameter.Equals( partnerParam ) )
                {
                    continue;
                }

                //// Only if it is not a textual bico connection: Return true
                if (currentBicoExternalVariable.IsTextualReference == false)
                {
                    return true;
                }
            }

            return false;
        }

        internal UConnection GetExternalAssignmentOn( DccParameterIdentifier parameterIdentifier, ushort doId )
        {
            foreach ( IDomainObject currentAssignment in GetIOAssignments() )
            {
                int getRelation = InputPartnerRelationId;
                if( IsOutput ) //checks if the pin is an Output or not
                {
                    getRelation = OutputPartnerRelationId;
                }

                // The first assignment whose external variable matches both the parameter
                // identifier and the drive object id is returned. Without a match the result is
                // null.
                IDomainObject foundTarget = currentAssignment.GetLinkedObject( getRelation );

                if( ( foundTarget.GetObjectType().Id == ExternalVariableTypeId ) )
                //checks if the pin is connected to an External Variable
                {
                    UExternalVariable eVar = new UExternalVariable( foundTarget );

                    if( eVar.ReferencedParameter.ParameterIdentifier.Equals( parameterIdentifier )
                    ) //verifies if the parameter identifiers match and are the same
                    {
                        if( eVar.ReferencedParameter.DriveObjectId == doId ) //verifies if the DriveObjectIds match
                        {
                            return new UConnection( currentAssignment );
                        }
                    }
                }
            }

            return null;
        }

        private ICommand CreateDccParameter ( IWorkingContext workingContext, ICoreObject driveObject )
        {
            // The parameter definition is read from this pin at the time of the call.
            UChart uChart = new UChart( Block.Chart );
            ParameterHandler parameterHandler = ParameterHandler.GetInstance( workingContext, DriveObject.CoreObject );
            return CreateDccParameterExecutor.CreateParameter( workingContext, driveObject,
                parameterHandler.GetParameterDefinition( this, workingContext ).Value, uChart.Name, this );
        }

        private IEnumerable<IDomainObject> GetConnectedPartners( int typeFilter )
        {
            int connectionPartnerRelation = InputPartnerRelationId;
            if( IsOutput )
            {
                connectionPartnerRelation = OutputPartnerRelationId;
            }

            // Assignments whose partner is missing, or of another object type, are skipped.
            foreach( IDomainObject current in GetIOAssignments() )
            {
                IDomainObject foundTarget = current.GetLinkedObject( connectionPartnerRelation );

                if( foundTarget != null && foundTarget.GetObjectType().Id == typeFilter )
                {
                    yield return foundTarget;
                }
            }
        }

        private IEnumerable<IDomainObject> GetExternalVariables()
        {
            return GetConnectedPartners( ExternalVariableTypeId );
        }

        private IEnumerable<IDomainObject> GetConnectedPins()
        {
            return GetConnectedPartners( PinTypeId );
        }

        private IEnumerable<IDomainObject> GetConnectedChartInterfaces()
        {
            return GetConnectedPartners( ChartInterfaceTypeId );
        }

        /// <summary>
        /// True only when the AddChange entry is present and set to true.
        /// </summary>
        private static bool IsChangeBySdrDccSync( IDictionary<int, object> targetSystemData )
        {
            // we handover with TargetSystemData.AddChange: true
            if( targetSystemData != null && targetSystemData[ ( int )TargetSystemData.AddChange ] != null &&
                ( bool )targetSystemData[ ( int )TargetSystemData.AddChange ] )
            {
                return true;
            }

            return false;
        }

        // This has to be here, because exactly here the notification to the Userinterface is going on.
        /// <summary>
        ///     This is a helping method. It computes the MinimumValueOfAssignedParameter and the MaximumValueOfAssignedParameter
        ///     to a DataType string.
        /// </summary>
        private string BuildDisplayDataTypeFromMinMaxValue(bool checkOriginalRange = true)
        {
            return PinDataTypeProvider.BuildDisplayDataType(MinValue, MaxValue, checkOriginalRange);
        }

        /// <summary>
        ///     Converts the parameter value into a pin value.
        /// </summary>
        /// <param name="value">The value.</param>
        private object ParameterValueToPinValue( object value )
        {
            return ParameterValueToPinValue( value, DataType );
        }

        /// <summary>
        ///     Converts the parameter value into a pin value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="pinDataType">The type of data for this pin.</param>
        internal static object ParameterValueToPinValue( object value, DccDataType pinDataType )
        {
            // Convert.ToBoolean maps any non-zero number to true and null to false. Example: a
            // parameter maximum of 1 becomes true.
            if( pinDataType == DccDataType.Bool )
            {
                return Convert.ToBoolean( value );
            }

            //// be aware: A pin with the datatype Ascii is expected to return a Value of type String
            return value;
        }

        private static IDomainObject HackVariableMemberFromBLPin( IPin cfcPin )
        {
            var esAdapterPin = ( CfcObject )cfcPin.PeelAs<CfcPin>();
            return esAdapterPin.DomainObject;
        }
    }
}

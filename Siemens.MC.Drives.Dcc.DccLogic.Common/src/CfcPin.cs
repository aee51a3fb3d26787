using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Adapter implementing IPin to access conveniently read/write attributes of the underlying ES domain object (of Variable Member).
    /// </summary>
    public class CfcPin : CfcObject, IPin
    {
        private readonly IESObjectWrapperFactory m_ObjectFactory;
        private readonly ValueConverter m_ValueConverter;

        /// <summary>
        /// Convenience constructor, that creates a ValueConverter on behalf of the caller.
        /// </summary>
        /// <param name="variableMember">wrapped object</param>
        /// <param name="objectFactory">lower local object adapter factory (see <see cref="IESObjectWrapperFactory"/>)</param>
        /// <param name="suppressTargetSystemHooks"> whether to suppress target system hooks</param>
        public CfcPin(IDomainObject variableMember, IESObjectWrapperFactory objectFactory, bool suppressTargetSystemHooks = true)
            : this(variableMember, new ValueConverter(Utilities.GetWorkingContext(variableMember)), objectFactory, suppressTargetSystemHooks)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="variableMember">wrapped object</param>
        /// <param name="valueConverter">value converter</param>
        /// <param name="objectFactory">factory</param>
        /// <param name="suppressTargetSystemHooks">whether to suppress target system hooks</param>
        public CfcPin(IDomainObject variableMember, ValueConverter valueConverter, IESObjectWrapperFactory objectFactory, bool suppressTargetSystemHooks = true)
            : base(variableMember, suppressTargetSystemHooks)
        {
            // The convenience constructor builds a converter bound to the pin's working context;
            // this constructor lets callers share one converter across several pins.
            m_ValueConverter = valueConverter;
            m_ObjectFactory = objectFactory;
        }

        #region IDccObject Members

        /// <summary>
        /// True, if Pin is Published
        /// </summary>
        public bool IsPublished
        {
            // A missing attribute set, a missing attribute or a non-bool value all count as not
            // published.
            get { return GetTargetAttribute(SinamicsTargetAttributes.s_Published) as bool? ?? false; }
        }

        #endregion

        #region ICfcPin members

        /// <summary>
        /// Checks the VariableFlags to know whether the pin is an input
        /// </summary>
        public bool IsInput
        {
            get
            {
                // Pins with bit 0 of the variable flags set count as inputs and all others as
                // outputs. This choice also decides which relations ConnectedPartners and
                // GetIOAssignments follow.
                return ((int)(VariableFlags)this.m_DomainObject.GetAttribute(20) & 1) != 0;
            }
        }

        /// <summary>
        /// Getting the Dcc data type.
        /// Setting is not supported currently, but could be done if needed.
        /// </summary>
        public DccDataType DataType
        {
            get
            {
                // Goes through IecTypeInfo, so the wrapped object must implement
                // IIecTypeMemberInfo.
                return DataTypeHelper.ConvertToDcc(IecTypeInfo.DataType);
            }
        }

        /// <summary>
        /// Get value adapted specially for float. Value retrived as string, then converted to object with knowing type info
        /// </summary>
        /// <returns> Object value of the pin</returns>
        public object Value
        {
            get
            {
                // The value is stored as text. Anything that is not a string, including a missing
                // value, reads as null.
                var unconvertedValue = m_DomainObject.GetAttribute(12) as string;
                if (unconvertedValue == null)
                {
                    return null;
                }

                // Parsed with the pin's own IEC type info, so the returned object has the pin's
                // CLR type rather than being the stored string.
                m_ValueConverter.ConvertFromString(IecTypeInfo, unconvertedValue, out var convertedValue);
                return convertedValue;
            }

            set
            {
                // Written in the CFC string storage format, which the getter parses back. A
                // rejected write throws FailedResultException.
                var cfcValue = DataTypeHelper.GetCFCStringStorageFormat(value);
                var convertedValue = SetAttribute(12, cfcValue);
                if (!convertedValue.IsOK)
                {
                    throw new FailedResultException(convertedValue);
                }
            }
        }

        /// <summary>
        /// Minimum value for pin
        /// </summary>
        public object MinValue
        {
            // Min, max and default values come from the linked pin type, which is wrapped again on
            // each access.
            get { return PinType.MinValue; }
        }

        /// <summary>
        /// Maximum value of the pin
        /// </summary>
        public object MaxValue
        {
            get { return PinType.MaxValue; }
        }

        /// <summary>
        /// The default value of the pin
        /// </summary>
        public object DefaultValue
        {
            get { return PinType.DefaultValue; }
        }

        /// <summary>
        /// Get connected partners via the I/O assignments
        /// </summary>
        public IEnumerable<IConnectablePartner> ConnectedPartners
        {
            get
            {
                // The partner is the other end of each assignment. Inputs follow relation 30503
                // and outputs follow 30504, the same ids that CfcConnection uses for Source and
                // Sink.
                var connectionPartnerRelation = IsInput ? 30503 : 30504;
                foreach (var ioAssignment in GetIOAssignments())
                {
                    var potentialPartner = ioAssignment.GetLinkedObject(connectionPartnerRelation);
                    // Linked objects that the factory cannot wrap as a connectable partner are
                    // skipped. The enumeration is lazy and reads the assignments again each time
                    // it runs.
                    if (m_ObjectFactory.CreateDccObject(potentialPartner) is IConnectablePartner partner)
                    {
                        yield return partner;
                    }
                }
            }
        }

        /// <summary>
        /// Get Enumeritaion of <see cref="IConnection"/>s connected to the pin.
        /// </summary>
        public IEnumerable<IConnection> Connections
        {
            get
            {
                // Yields one connection per I/O assignment, evaluated lazily when enumerated.
                return this.GetIOAssignments()
                           .Select(assignment => m_ObjectFactory.CreateConnection(assignment));
            }
        }

        /// <summary>
        /// Get The Block that contains the pin.
        /// </summary>
        public IBlock Block
        {
            get
            {
                // The pin's parent is the variable root that CfcBlock wraps.
                IDomainObject variableRoot = this.m_DomainObject.GetParent();
                return this.m_ObjectFactory.CreateBlock(variableRoot);
            }
        }

        /// <summary>
        /// Parameter connected with the pin
        /// </summary>
        public IParameter Parameter
        {
            get
            {
                // Unpublished pins have no parameter, so null is returned without asking the
                // factory.
                if (!IsPublished)
                {
                    return null;
                }

                // The factory receives this CfcPin itself, because CreateParameter takes a CfcPin
                // rather than any decorator around it.
                return this.m_ObjectFactory.CreateParameter(this);
            }
        }

        /// <summary>
        /// Return the implementation, if it matches the specified type. Otherwise return null.
        /// </summary>
        /// <typeparam name="TSoughtImplementation">The implementation type sought</typeparam>
        /// <returns>Same object or null</returns>
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IPin
        {
            return this as TSoughtImplementation;
        }

        /// <summary>
        /// Get Pin type
        /// </summary>
        public IPinType PinType
        {
            get
            {
                var potentialPinType = m_DomainObject.GetLinkedObject(27501);
                return m_ObjectFactory.CreatePinType(potentialPinType);
            }
        }

        #endregion

        #region Added additional properties usable from CSharp

        /// <summary>
        /// get/set Comment for the pin
        /// </summary>
        public string Comment
        {
            get { return Convert.ToString(GetAttribute(2)); }
            set
            {
                var result = SetAttribute(2, value);
                if (!result.IsOK)
                {
                    throw new FailedResultException(result);
                }
            }
        }

        /// <summary>
        /// get/set unit of the pin
        /// </summary>
        public string Unit
        {
            get { return Convert.ToString(GetAttribute(13)); }
            set { SetAttribute(13, value); }
        }

        /// <summary>
        /// The pin is showned (false), or not (true)
        /// </summary>
        public bool IsInvisible
        {
            get { return Convert.ToBoolean(GetAttribute(14)); }
            set { SetAttribute(14, value); }
        }

        /// <summary>
        /// Test flag of the pin
        /// </summary>
        public bool IsForTest
        {
            get { return Convert.ToBoolean(GetAttribute(15)); }
            set { SetAttribute(15, value); }
        }

        /// <summary>
        /// True, if it is a BICO pin
        /// </summary>
        public bool IsBico
        {
            get { return GetTargetAttribute(SinamicsTargetAttributes.s_IsBico) as bool? ?? false; }
        }

        #endregion

        /// <summary>
        /// Just for debugging help
        /// </summary>
        /// <returns>debugging info</returns>
        public override string ToString()
        {
            return ToDebugString();
        }

        /// <summary>
        /// Just for debugging help
        /// </summary>
        /// <returns>debugging info</returns>
        private String ToDebugString()
        {
            // Shows whether hooks are suppressed, since that changes how writes through this pin
            // behave.
            return "a" + (m_TargetSystemHookSuppression != null ? " target-system-hook-disabling " : " ") + "CfcPin wrapping " + m_DomainObject.ToString();
        }

        internal IIecTypeInfo IecTypeInfo
        {
            get
            {
                // The cast throws InvalidCastException if the wrapped object does not implement
                // IIecTypeMemberInfo.
                return ((IIecTypeMemberInfo)this.m_DomainObject).GetTypeInfo();
            }
        }

        internal void SetDisplayDataType(String value)
        {
            SetAttribute(22, value);
        }

        /// <summary>
        /// Get the I/O assignments of the pin.
        /// </summary>
        /// <returns>Assignment domain objects</returns>
        private IEnumerable<IDomainObject> GetIOAssignments()
        {
            // Inputs and outputs keep their assignments under different relation ids, so IsInput
            // must be correct for Connections and ConnectedPartners to find anything.
            return IsInput ? DomainObjectTools.EnumerateLinkedObjects(this.m_DomainObject, 15502)
                           : DomainObjectTools.EnumerateLinkedObjects(this.m_DomainObject, 15501);
        }
    }
}

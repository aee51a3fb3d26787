/*
 * Wraps a chart-interface IOVariable domain object as an IConnectableObject, reading and writing
 * its flags, unit, comment, default value and data type straight from the underlying object on
 * every access. Connections are IOAssignment objects linked to the variable either as source or as
 * sink, and the input/output flag decides which of the two relations faces outside the chart and
 * which faces inside. Partner lookups follow those assignments, filter by the partner's type id,
 * and recurse through further chart interfaces until block pins (VariableMember objects) are
 * reached. The only cached state is the data type subrange, loaded lazily; as this is a value
 * type, the cache lives in whichever copy did the read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal struct UChartInterface : IConnectableObject
    {
        /// <summary>
        /// The wrapped IOVariable; every attribute and link is read through it, and its parent and
        /// grandparent give the declaration and the chart.
        /// </summary>
        private readonly IDomainObject m_IOVariable;
        /// <summary>
        /// Null means the subrange has not been read yet; see DataTypeSubrange.
        /// </summary>
        private CoreArrayString m_DataTypeSubrange;

        public bool IsConnectedToSink
        {
            // True when at least one assignment uses this variable as its source, i.e. the value
            // flows on to a sink.
            get { return m_IOVariable.GetLinkedObjectCount(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSource) > 0; }
        }

        public bool ForTest
        {
            get { return Convert.ToBoolean(m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.ForTest)); }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.ForTest, value); }
        }

        public bool IsInvisible
        {
            get { return Convert.ToBoolean(m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.Invisible)); }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.Invisible, value); }
        }

        public string Unit
        {
            get { return Convert.ToString(m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.Unit)); }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.Unit, value); }
        }

        public bool IsParameterizable
        {
            get { return Convert.ToBoolean(m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.Parameterizable)); }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.Parameterizable, value); }
        }
        
        public string Comment
        {
            get { return Convert.ToString(m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.Comment)); }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.Comment, value); }
        }

        public IDomainObject IOVariable
        {
            get { return m_IOVariable; }
        }

        public IDomainObject IOVarDeclaration
        {
            get { return IOVariable.GetParent(); }
        }

        public IDomainObject Chart
        {
            get { return IOVarDeclaration.GetParent(); }
        }

        public IecDataType IecDataType
        {
            get
            {
                // Direct unboxing cast, so the attribute must hold an IecDataType value.
                return (IecDataType)m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.DataType);
            }
        }

        /// <summary>
        /// Default value of chartinterface
        /// </summary>
        public string Value
        {
            get { return m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.Value) as string; }
            set { m_IOVariable.SetAttribute(DomainObjectIds.IOVariable.Attributes.Value, value); }
        }

        public bool IsSourcedFromChartInterface
        {
            get
            {
                // Only the first incoming assignment is considered; a null partner means nothing
                // feeds this variable.
                var sourcePartner = GetSourcePartner();
                if (sourcePartner == null)
                {
                    return false;
                }

                var chartObjectType = sourcePartner.GetObjectType().Id;
                if (chartObjectType != DomainObjectIds.IOVariable.Type)
                {
                    return false;
                }

                return true;
            }
        }
              
        /// <summary>
        /// Always validates with IsChartInterface, so wrapping any other object throws
        /// ArgumentException.
        /// </summary>
        public UChartInterface(IDomainObject chartInterface)
            : this(chartInterface, true)
        {
        }

        /// <summary>
        /// checkType false skips validation; isValid only seeds the IsValid property.
        /// </summary>
        private UChartInterface(IDomainObject chartInterface, bool checkType, bool isValid = true)
        {
            if (checkType && !IsChartInterface(chartInterface))
            {
                throw new ArgumentException("Chart interface is required as IOVariable IDomainObject!");
            }

            m_IOVariable = chartInterface;
            IsValid = isValid;

            // A struct constructor must assign every field before returning; null marks the
            // subrange as not loaded.
            m_DataTypeSubrange = null;
        }

        /// <summary>
        /// Maps a partner to its wrapper by type id; any other type yields null, so callers can
        /// receive null entries.
        /// </summary>
        private static IConnectableObject GetConnectableObject(IDomainObject domainObject)
        {
            int type = domainObject.GetObjectType().Id;

            switch (type)
            {
                case DomainObjectIds.IOVariable.Type:
                    // This goes through the validating constructor, so an IOVariable outside a
                    // declaration under an organization unit throws here.
                    return new UChartInterface(domainObject);

                case DomainObjectIds.VariableMember.Type:
                    return new UBlockPin(domainObject);
            }
            return null;
        }

        /// <summary>
        /// Checks three levels: the object is an IOVariable, its parent an IOVarDeclaration, and
        /// that parent's parent an OrganizationUnit.
        /// </summary>
        public static bool IsChartInterface(IDomainObject chartInterface)
        {
            if (chartInterface == null)
                return false;

            if (!chartInterface.IsTypeOf(DomainObjectIds.IOVariable.Type))
                return false;

            var varDecl = chartInterface.GetParent();
            if (!varDecl.IsTypeOf(DomainObjectIds.IOVarDeclaration.Type))
                return false;

            if (!varDecl.GetParent().IsTypeOf(DomainObjectIds.OrganizationUnit.Type))
                return false;

            return true;
        }

        public IEsResult OnCreate()
        {
            return OnCreateCheck();
        }

        /// <summary>
        /// The result is Ok unless the data type is absent from the list of types allowed for chart
        /// interfaces.
        /// </summary>
        public IEsResult OnCreateCheck()
        {
            var diagnostics = SinamicsResult.Ok;

            var supportedTypes = DataTypeHelper.GetIecDataTypeForChartInterface();
            if (!supportedTypes.Contains(IecDataType))
            {
                return SinamicsResult.OperationNotSupported;
            }
            return diagnostics;
        }

        /// <summary>
        /// Walks backwards along first incoming assignments. Example: pin P feeds interface A,
        /// which feeds interface B; B's call finds A, wraps it and recurses, and A's call returns
        /// P. A source that is neither pin nor chart interface makes the constructor throw.
        /// </summary>
        public IDomainObject GetTerminatingSourcePin()
        {
            var sourcePartner = GetSourcePartner();
            if (sourcePartner == null)
            {
                return null;
            }

            var chartObjectType = sourcePartner.GetObjectType().Id;
            if (chartObjectType == DomainObjectIds.VariableMember.Type)
            {
                return sourcePartner;
            }

            var chartInterface = new UChartInterface(sourcePartner);
            return chartInterface.GetTerminatingSourcePin();
        }

        public string Name { get { return m_IOVariable.Name; } }

        public UChart UChart
        {
            get { return new UChart(Chart); }
        }

        public IExpression IExpression
        {
            // Direct cast; the domain object has to implement IExpression or this throws
            // InvalidCastException.
            get { return (IExpression)m_IOVariable; }
        }

        public IDomainObject DomainObject
        {
            get { return m_IOVariable; }
        }

        public DccDataType VariableDataType
        {
            get { return DataTypeHelper.ConvertToDcc(IecDataType); }
        }

        public bool IsInput
        {
            get
            {
                // Tested as bit flags, so IsInput and IsOutput are evaluated independently of each
                // other.
                var flags = (VariableFlags)m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableFlags);
                return (flags & VariableFlags.Input) != 0;
            }
        }

        public bool IsOutput
        {
            get
            {
                var flags = (VariableFlags)m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableFlags);
                return (flags & VariableFlags.Output) != 0;
            }
        }

        public ushort DriveObjectId
        {
            // Builds a new UChart wrapper on each access and reads the id from its drive object.
            get { return UChart.DriveObject.DriveObjectId; }
        }

        public IEnumerable<UExternalVariable> ConnectedExternalVariables
        {
            get
            {
                return from externalVariable in GetExternalVariables()
                    select new UExternalVariable(externalVariable);
            }
        }

        public IEnumerable<UBlockPin> ConnectedPins
        {
            get
            {
                return from connectedPin in GetConnectedPins()
                    select new UBlockPin(connectedPin);
            }
        }

        public List<string> Path
        {
            get
            {
                // The chart's path with this interface's name appended as the last element.
                var path = UChart.Path;
                path.Add(Name);
                return path;
            }
        }

        public bool IsConnectable
        {
            get { return true; }
        }

        public bool IsPublished
        {
            get { return false; }
        }

        public bool IsConnectedToSource
        {
            get { return m_IOVariable.GetLinkedObjectCount(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSink) > 0; }
        }

        public bool IsValid { get; set; }

        /// <summary>
        /// Returns the outside assignments: for an input, those where the variable is the sink
        /// (data enters the chart); otherwise those where it is the source (data leaves the chart).
        /// </summary>
        public IEnumerable<IDomainObject> GetIOAssignments()
        {
            return IsInput
                ? m_IOVariable.EnumerateLinkedObjects(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSink)
                : m_IOVariable.EnumerateLinkedObjects(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSource);
        }

        /// <summary>
        /// The first assignment on the outside of the chart (see GetIOAssignments), or null.
        /// </summary>
        public IDomainObject GetIOAssignment()
        {
            return GetIOAssignments().FirstOrDefault();
        }

        /// <summary>
        /// The inner side is the opposite relation: an input's assignments as source lead to sink
        /// expressions inside the chart, an output's assignments as sink lead to source
        /// expressions; partners of unrecognized types come back as null.
        /// </summary>
        public IEnumerable<IConnectableObject> GetConnectedPartnersInner()
        {
            if (IsInput)
            {
                return from connection in m_IOVariable.EnumerateLinkedObjects(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSource)
                    select GetConnectableObject(new UConnection(connection).SinkExpression);
            }

            return from connection in m_IOVariable.EnumerateLinkedObjects(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSink)
                select GetConnectableObject(new UConnection(connection).SourceExpression);
        }

        /// <summary>
        /// Lazy depth-first walk: pins are yielded directly, chart interfaces are expanded
        /// recursively, and anything else, including null entries, is skipped.
        /// </summary>
        public IEnumerable<UBlockPin> GetTerminatingPins()
        {
            foreach (var connectedPartner in GetConnectedPartnersInner())
            {
                var pin = connectedPartner as UBlockPin;
                if (pin != null)
                {
                    yield return pin;
                    continue;
                }

                if (!(connectedPartner is UChartInterface))
                {
                    continue;
                }

                var chartInterface = (UChartInterface) connectedPartner;
                foreach (var chartInterfacePin in chartInterface.GetTerminatingPins())
                {
                    yield return chartInterfacePin;
                }
            }
        }

        public string Min
        {
            get
            {
                var dataTypeSubrange = DataTypeSubrange;
                // The subrange's first element is taken as the minimum; null when no subrange is
                // stored.
                return dataTypeSubrange == null ? null : dataTypeSubrange.First();
            }
        }

        public string Max
        {
            get
            {
                var dataTypeSubrange = DataTypeSubrange;
                // The last element is taken as the maximum.
                return dataTypeSubrange == null ? null : dataTypeSubrange.Last();
            }
        }

        public bool HasOutboundConnection
        {
            get
            {
                // Checks the same outside relation GetIOAssignments uses: as source for an output,
                // as sink otherwise.
                if (IsOutput)
                {
                    return IsConnectedToSink;
                }

                return IsConnectedToSource;
            }
        }

        /// <summary>
        /// Enumerates the whole assignment sequence on every call.
        /// </summary>
        public int AssignmentCount { get { return GetIOAssignments().Count(); } }

        public IEnumerable<UChartInterface> ConnectedChartInterfaces
        {
            get
            {
                return from connectedChartInterface in GetConnectedChartInterfaces()
                       select new UChartInterface(connectedChartInterface);
            }
        }

        private CoreArrayString DataTypeSubrange
        {
            get
            {
                // A stored null keeps the cache empty, so the attribute is read again on the next
                // access.
                if (m_DataTypeSubrange == null)
                {
                    var attribute = m_IOVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.DataTypeSubrange);
                    // Direct cast; a non-null attribute of another type throws
                    // InvalidCastException.
                    m_DataTypeSubrange = (CoreArrayString)attribute;
                }
                return m_DataTypeSubrange;
            }
        }

        private IEnumerable<IDomainObject> GetExternalVariables()
        {
            return GetConnectedPartners(DomainObjectIds.ExternalVariable.Type);
        }

        private IEnumerable<IDomainObject> GetConnectedPins()
        {
            return GetConnectedPartners(DomainObjectIds.VariableMember.Type);
        }

        private IEnumerable<IDomainObject> GetConnectedChartInterfaces()
        {
            return GetConnectedPartners(DomainObjectIds.IOVariable.Type);
        }

        /// <summary>
        /// Picks the far end of each outside assignment: its source expression for an input, its
        /// sink expression for an output. Example: an input driven by an external variable has one
        /// assignment as sink whose source expression is the ExternalVariable, so
        /// GetExternalVariables yields it and GetConnectedPins yields nothing.
        /// </summary>
        private IEnumerable<IDomainObject> GetConnectedPartners(int typeFilter)
        {
            var expressionAttribute = DomainObjectIds.IOAssignment.Relations.SourceExpression;
            if (IsOutput)
            {
                expressionAttribute = DomainObjectIds.IOAssignment.Relations.SinkExpression;
            }

            foreach (var connection in GetIOAssignments())
            {
                var expression = connection.GetLinkedObject(expressionAttribute);
                // Missing expressions and any type other than the exact filter id are dropped.
                if (expression == null || expression.GetObjectType().Id != typeFilter)
                {
                    continue;
                }

                yield return expression;
            }
        }

        private IDomainObject GetSourcePartner()
        {
            IDomainObject partner = null;
            // Only the first assignment where this variable is the sink is used; any others are
            // ignored.
            var connection = m_IOVariable.EnumerateLinkedObjects(DomainObjectIds.IOVariable.Relations.IOAssignmentsAsSink).FirstOrDefault();
            if (connection != null)
            {
                partner = connection.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
            }

            return partner;
        }
    }
}

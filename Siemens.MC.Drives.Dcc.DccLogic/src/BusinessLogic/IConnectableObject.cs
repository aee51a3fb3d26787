namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Provides a common interface for UPin and UExternalVariable.
    /// </summary>
    internal interface IConnectableObject
    {
        /// <summary>
        /// Gets the name of this connectable object.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the UChart containing this IConnectableObject.
        /// </summary>
        UChart UChart { get; }

        /// <summary>
        /// Gets the unconnected IExpression of this connectable object.
        /// </summary>
        IExpression IExpression { get; }

        /// <summary>
        /// Indicates whether this connectable object is an input.
        /// </summary>
        bool IsInput { get; }

        /// <summary>
        /// Indicates whether this connectable object is an output.
        /// </summary>
        bool IsOutput { get; }

        /// <summary>
        /// Gets the DomainObject from this connectable object.
        /// </summary>
        IDomainObject DomainObject { get; }

        /// <summary>
        /// Gets the DccDataType from this connectable object.
        /// </summary>
        DccDataType VariableDataType { get; }

        /// <summary>
        /// Gets all actually connected external variables.
        /// </summary>
        /// <remarks>
        /// If this connectable object is an input or unconnected output this collection
        /// contains exactly 1 external variable. However, a connected output can
        /// have more than 1 connected external variables. In this case this collection
        /// contains all external variables which are connected to this output.
        /// </remarks>
        IEnumerable<UExternalVariable> ConnectedExternalVariables { get; }

        /// <summary>
        /// Gets all actually connected pins.
        /// </summary>
        IEnumerable<UBlockPin> ConnectedPins { get; }

        /// <summary>
        /// Gets all actually connected chart interfaces.
        /// </summary>
        IEnumerable<UChartInterface> ConnectedChartInterfaces { get; }

        /// <summary>
        /// Gets the Path of this IConnectableObject within the Chart.
        /// If this is a UPin the path will be a combination of Block plus Pin name,
        /// e.g. ["Add", "IN1"]. Otherwise the path contains 1 element which is the variable name.
        /// </summary>
        List<string> Path { get; }

        /// <summary>
        /// Gets a value indicating whether this is connectable object is connectable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is  connectable; otherwise, <c>false</c>.
        /// </value>
        bool IsConnectable { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is published.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is published; otherwise, <c>false</c>.
        /// </value>
        bool IsPublished { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is connected to a source.
        /// Note: A Connected Chart Output is also considered as a source for this API.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected to a source; otherwise, <c>false</c>.
        /// </value>
        bool IsConnectedToSource { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is connected to a sink.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected to a sink; otherwise, <c>false</c>.
        /// </value>
        bool IsConnectedToSink { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        bool IsValid { get; set; }

        /// <summary>
        /// Gets the Drive Object ID
        /// </summary>
        ushort DriveObjectId { get; }

        /// <summary>
        /// Gets the number of assignments to this object.
        /// </summary>
        int AssignmentCount { get; }

        /// <summary>
        /// Gets the ES Assignments
        /// </summary>
        IEnumerable<IDomainObject> GetIOAssignments();
    }
}

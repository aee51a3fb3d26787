using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities.Definitions;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>
    /// A class containing information related to a chart interface.
    /// </summary>
    internal class ChartInterface : ConnectablePartner
    {
        /// <summary>
        /// Indicates whether the chart interface is to be an input. If set to false, the chart interface is a output.
        /// </summary>
        internal bool IsInput { get; set; }

        /// <summary>1858 Standard property for avoiding usage after this is implemented in the VA-wrapper</summary>
        internal override Chart Chart { get; set; }

        /// <summary>
        /// 2586 The iec datatype of the chart interface
        /// </summary>
        internal IecDataType DataType { get; set; }

        /// <summary>
        /// The value of the chart interface.
        /// </summary>
        internal object Value { get; set; }

        /// <summary>
        /// Indicates whether the chart interface is to be a "ForTest" interface.
        /// </summary>
        internal bool ForTest { get; set; }

        /// <summary>
        /// Indicates whether the chart interface is invisible.
        /// </summary>
        internal bool IsInvisible { get; set; }

        /// <summary>
        /// The string representation of the unit of the chart interface.
        /// </summary>
        internal string Unit { get; set; }

        /// <summary>
        /// The string representation of the comment added to the chart interface.
        /// </summary>
        internal string Comment { get; set; }

        /// <summary>
        /// Indicates whether the chart interface should be parameterizable.
        /// </summary>
        internal bool IsParameterizable { get; set; }

        /// <summary>
        /// Returns the connection string of the chart interface.
        /// </summary>
        internal override string ConnectionString
        {
            get
            {
                // Chart must be set, or reading this throws. A chart string "X" with Name "In1"
                // gives "X.In1".
                return Chart.TiaConnectionString + "." + Name;
            }
        }

        /// <summary>
        /// Gets or sets the min.
        /// </summary>
        /// <value>The min.</value>
        public string Min { get; set; }

        /// <summary>
        /// Gets or sets the max.
        /// </summary>
        /// <value>The max.</value>
        public string Max { get; set; }

        /// <summary>1546 Gets the drive object's id.</summary>
        /// <value>The drive object's id.</value>
        internal override ushort DriveObjectId
        {
            // Chart, its ChartContainer and that container's DriveObject must all be set.
            get { return Chart.ChartContainer.DriveObject.DriveObjectId; }
        }

        /// <summary>Gets an object that identifies the chart interface depending on the chart container ID, chart id's and name.</summary>
        public ChartInterfaceIdentifier ChartInterfaceIdentifier
        {
            get { return InternalModelUtilities.GetChartInterfaceIdentifier(this); }
        } 

        /// <summary>
        /// Creates an object containing the information of a chart interface in the form of an <see cref="ObjectParams"/> object.
        /// </summary>
        /// <returns>Returns an object containing the information of a chart interface in the form of an <see cref="ObjectParams"/> object.</returns>
        internal ObjectParams GetObjectParams()
        {
            var actualChartInterfaceData = new ObjectParams(DomainObjectIds.IOVariable.Type);
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Name] = Name;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.DataType] = DataType;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Value] = Value;
            // Min and Max go in as a two-element string array in that order.
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.DataTypeSubrange] = new CoreArrayString(new[] { Min, Max });
            // There is no in/out case: any interface that is not an input is written to the output
            // section.
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.SectionType] = IsInput ? SectionType.INTERFACE_INPUT_SECTION : SectionType.INTERFACE_OUTPUT_SECTION;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.ForTest] = ForTest;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Invisible] = IsInvisible;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Unit] = Unit;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Parameterizable] = IsParameterizable;
            actualChartInterfaceData[DomainObjectIds.IOVariable.Attributes.Comment] = Comment;
            return actualChartInterfaceData;
        }

        /// <summary>
        /// Override of the equality.
        /// </summary>
        /// <param name="obj">
        /// Object to compare
        /// </param>
        /// <returns>
        /// True if objects are equal, false otherwise.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The argument is checked.")]
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            ChartInterface otherChartInterface = obj as ChartInterface;
            if (otherChartInterface != null)
            {
                // The argument is a ChartInterface, so the ConnectablePartner overload below is
                // chosen, not this method again.
                return Equals(otherChartInterface);
            }

            ConnectablePartner otherConnectablePartner = obj as ConnectablePartner;
            // The override below returns false for any partner that is not a ChartInterface, so
            // this branch never yields true.
            return otherConnectablePartner != null && Equals(otherConnectablePartner);
        }

        /// <summary>
        /// Simply overrides <see cref="System.Object.GetHashCode"/>.
        /// </summary>
        /// <returns>
        /// The result of the computation.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "This method is not expected to throw exceptions.")]
        public override int GetHashCode()
        {
            // Min and Max take no part in the hash. ConnectionString is evaluated here, so hashing
            // also requires Chart to be set.
            return HashCodeHelper.GetXor(
                new List<object>
                    {
                        ConnectionString,
                        DataType,
                        IsInput,
                        Value,
                        ForTest,
                        IsInvisible,
                        Unit,
                        IsParameterizable,
                        Comment
                    });
        }

        /// <summary>
        /// Determines whether the specified <see cref="ConnectablePartner"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public override bool Equals(ConnectablePartner other)
        {
            if (other == null)
            {
                return false;
            }

            // An interface equals itself even when Chart is not set, because ConnectionString is
            // never reached.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            ChartInterface otherChartInterface = other as ChartInterface;
            if (otherChartInterface == null)
            {
                return false;
            }

            // With two arguments this is the static object.Equals. Values are boxed, and for Unit
            // and Comment two nulls are equal while null and empty differ.
            if (!Equals(IsInput, otherChartInterface.IsInput))
            {
                return false;
            }

            if (!Equals(DataType, otherChartInterface.DataType))
            {
                return false;
            }

            if (!Equals(Value, otherChartInterface.Value))
            {
                return false;
            }

            if (!Equals(ForTest, otherChartInterface.ForTest))
            {
                return false;
            }

            if (!Equals(IsInvisible, otherChartInterface.IsInvisible))
            {
                return false;
            }

            if (!Equals(Unit, otherChartInterface.Unit))
            {
                return false;
            }

            if (!Equals(IsParameterizable, otherChartInterface.IsParameterizable))
            {
                return false;
            }

            if (!Equals(Comment, otherChartInterface.Comment))
            {
                return false;
            }

            // The string is built for both sides, so both Charts must be set. This check runs only
            // after all flags and texts have matched.
            if (!Equals(ConnectionString, other.ConnectionString))
            {
                return false;
            }

            return true;
        }
    }
}

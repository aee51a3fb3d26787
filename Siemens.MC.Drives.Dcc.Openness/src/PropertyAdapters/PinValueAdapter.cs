using System;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "Value".
    /// </summary>
    internal class PinValueAdapter : PinRolePropertyAdapter<object>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public new const string s_PropertyName = "Value";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinValueAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The pin instance whose property is accessed.
        /// </param>
        public PinValueAdapter(Roles.DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        ///  Gets or sets the value of the pin.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                // An input pin with at least one connected partner reports null instead of its
                // stored value.
                if (ShouldSuppressValue()) { return null; }
                return DccObject.Value;
            }
            set
            {
                // The value is checked and converted before anything is written, so a rejected
                // value leaves the pin unchanged.
                IEsResult result = this.TryInterpretValue(value, out object valueToSet);
                if (!result.IsOK)
                {
                    throw new FailedResultException(result);
                }
                DccObject.Value = valueToSet;
            }
        }

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinValueAdapter.s_PropertyName;

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <summary>
        /// Checks if an input pin's value is blocked.
        /// </summary>
        private bool ShouldSuppressValue()
        {
            return DccObject.IsInput && DccObject.ConnectedPartners.Any();
        }

        /// <summary>
        /// Derive an applicable value for the target pin from supplied user value.
        /// </summary>
        private IEsResult TryInterpretValue(object userValue, out object applicableValue)
        {
            applicableValue = null;
            if (userValue == null)
            {
                // Null is refused for every pin data type.
                return SinamicsResult.OperationNotSupported;
            }
            Type pinDataType = DataTypeHelper.GetUnderlyingType(DccObject.DataType);
            Type userDataType = userValue.GetType();
            // An exact type match is stored as given, with no conversion.
            if (userDataType.Equals(pinDataType))
            {
                applicableValue = userValue;
                return SinamicsResult.Ok;
            }
            // Integers of another width or sign are converted to the pin's type. A value outside
            // the pin's range surfaces as OverflowException and is reported with the pin's
            // MinValue and MaxValue.
            if (DataTypeHelper.IsIntegerType(pinDataType) && DataTypeHelper.IsIntegerType(userDataType))
            {
                try
                {
                    applicableValue = DataTypeHelper.GetComparableValue(DccObject.DataType, userValue);
                }
                catch (OverflowException)
                {
                    return new SinamicsResult(SinamicsResultCode._4201, new object[] { DccObject.MinValue, DccObject.MaxValue });
                }
                return SinamicsResult.Ok;
            }

            // Every other mismatch is rejected with both type names, e.g. a string or a double for
            // an integer pin.
            return new OpennessResult(OpennessResultCode._1000, userDataType, pinDataType);
        }
    }
}

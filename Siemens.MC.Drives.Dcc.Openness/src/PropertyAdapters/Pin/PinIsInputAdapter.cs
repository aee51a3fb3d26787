using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters.Pin
{
    /// <summary>
    /// Adapter to set property "IsInput".
    /// </summary>
    internal class PinIsInputAdapter : PinRolePropertyAdapter<bool>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "IsInput";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinIsInputAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The pin instance whose property is accessed.
        /// </param>
        public PinIsInputAdapter(Roles.DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets whether the pin is an input.
        /// </summary>
        public override bool PropertyValue
        {
            // ReadOnly is not overridden here, so it stays true from the base class.
            get => base.DccObject.IsInput;
            // Assigned values go to EmptyReadOnlySetter, and the pin's direction stays as it is.
            set => DummyFunctionForSQ.EmptyReadOnlySetter(value);
        }

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinIsInputAdapter.s_PropertyName;
    }
}

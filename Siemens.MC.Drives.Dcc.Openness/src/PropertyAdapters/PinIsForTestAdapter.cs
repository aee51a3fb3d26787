namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "ForTest".
    /// </summary>
    internal class PinIsForTestAdapter : PinRolePropertyAdapter<bool>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "ForTest";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinIsForTestAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The pin instance whose property is accessed.
        /// </param>
        public PinIsForTestAdapter(Roles.DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets or sets whether a pin is for test or not.
        /// </summary>
        public override bool PropertyValue
        {
            // IsForTest is read and written directly on the pin. Any bool is accepted; there is no
            // validation and no working context involved.
            get => base.DccObject.IsForTest;
            set => base.DccObject.IsForTest = value;
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinIsForTestAdapter.s_PropertyName;
    }
}

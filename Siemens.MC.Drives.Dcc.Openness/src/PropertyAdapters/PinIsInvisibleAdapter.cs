namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "Invisible".
    /// </summary>
    internal class PinIsInvisibleAdapter : PinRolePropertyAdapter<bool>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "Invisible";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinIsInvisibleAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The pin instance whose property is accessed.
        /// </param>
        public PinIsInvisibleAdapter(Roles.DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets or sets whether a pin is invisible or not.
        /// </summary>
        public override bool PropertyValue
        {
            // Visibility is written directly to the pin, without validation or a working context.
            // Both true and false are accepted for every pin.
            get => base.DccObject.IsInvisible;
            set => base.DccObject.IsInvisible = value;
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinIsInvisibleAdapter.s_PropertyName;
    }
}

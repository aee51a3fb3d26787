namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "Unit".
    /// </summary>
    internal class PinUnitAdapter : PinRolePropertyAdapter<string>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "Unit";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinUnitAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The pin instance whose property is accessed.
        /// </param>
        public PinUnitAdapter(Roles.DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets the Unit property. The unit of a pin. Only for pins supporting a unit.
        /// </summary>
        public override string PropertyValue
        {
            // Any string, including null or empty, is handed straight to the pin's Unit property;
            // this adapter makes no check.
            get => base.DccObject.Unit;
            set => base.DccObject.Unit = value;
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinUnitAdapter.s_PropertyName;
    }
}

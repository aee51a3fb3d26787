namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "IsSignal".
    /// </summary>
    internal class ParameterIsSignalPropertyAdapter : ParameterRolePropertyAdapter<bool>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "IsSignal";

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterIsSignalPropertyAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The Param instance whose property is accessed.
        /// </param>
        public ParameterIsSignalPropertyAdapter(Roles.DccParameterRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets or sets whether an param is BICO or not.
        /// </summary>
        public override bool PropertyValue
        {
            // The exposed name is IsSignal, but the value read and written is the parameter's
            // IsBico flag. Unlike ParameterNumber and ParameterText, writes go straight to the
            // parameter with no validation and no working context.
            get => base.DccObject.IsBico;
            set => base.DccObject.IsBico = value;
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => ParameterIsSignalPropertyAdapter.s_PropertyName;
    }
}

using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to set property "IsSink".
    /// </summary>
    internal class ParameterIsSinkPropertyAdapter : ParameterRolePropertyAdapter<bool>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "IsSink";

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterIsSinkPropertyAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The Param instance whose property is accessed.
        /// </param>
        public ParameterIsSinkPropertyAdapter(Roles.DccParameterRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        /// Gets whether the param is an input.
        /// </summary>
        public override bool PropertyValue
        {
            // IsSink reports the parameter's IsInput flag, so a sink here is an input parameter.
            get => base.DccObject.IsInput;
            // ReadOnly is true, so writes are not expected. A value that does arrive goes to
            // EmptyReadOnlySetter, and IsInput stays unchanged.
            set => DummyFunctionForSQ.EmptyReadOnlySetter(value);
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => true;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => ParameterIsSinkPropertyAdapter.s_PropertyName;
    }
}

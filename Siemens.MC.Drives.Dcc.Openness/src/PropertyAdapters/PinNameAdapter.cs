using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters 
{
    /// <summary>
    /// Adapter to set DCC property "Name".
    /// </summary>
    internal class PinNameAdapter : PinRolePropertyAdapter<string>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "Name";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinNameAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">The DccPinRole instance whose property is accessed.</param>
        public PinNameAdapter(DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <summary>
        ///  Gets the (descriptive) name of this pin.
        /// </summary>
        public override string PropertyValue
        {
            // Name is read-only here. ReadOnly is not overridden, and an assigned value goes to
            // EmptyReadOnlySetter, so the pin keeps its name.
            get => DccObject.Name;
            set => DummyFunctionForSQ.EmptyReadOnlySetter(value);
        }

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinNameAdapter.s_PropertyName;
    }
}

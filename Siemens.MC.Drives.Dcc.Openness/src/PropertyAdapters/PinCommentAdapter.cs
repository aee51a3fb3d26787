using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters 
{
    /// <summary>
    /// Adapter to set DCC property "Comment".
    /// </summary>
    internal class PinCommentAdapter : PinRolePropertyAdapter<string>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "Comment";

        /// <summary>
        /// Initializes a new instance of the <see cref="PinCommentAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">
        /// The DccPinRole instance whose property is accessed.
        /// </param>
        public PinCommentAdapter(DccPinRole propertyOwner)
          : base(propertyOwner)
        {
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <summary>
        /// Gets or sets the pin's comment.
        /// </summary>
        public override string PropertyValue
        {
            // The comment is passed through unchanged in both directions. This adapter does no
            // validation, so null or empty strings reach the pin as given.
            get => DccObject.Comment;
            set => DccObject.Comment = value;
        }

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => PinCommentAdapter.s_PropertyName;
    }
}

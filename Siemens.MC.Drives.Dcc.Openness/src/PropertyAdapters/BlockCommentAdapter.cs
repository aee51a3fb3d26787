/*
 * Exposes a block's comment as the writable Openness property "Comment". Both accessors go
 * straight to the block object held by the owning role, so each read sees the current comment and
 * each write changes it with no check in between.
 */
using Siemens.Automation.Openness.ObjectModel;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class BlockCommentAdapter : BlockRolePropertyAdapter<string>
    {
        public const string s_PropertyName = "Comment";

        public BlockCommentAdapter(DccBlockRole propertyOwner)
            : base(propertyOwner) { }

        public override string PropertyValue
        {
            get
            {
                return DccObject.Comment;
            }

            set
            {
                DccObject.Comment = value;
            }
        }

        public override bool ReadOnly => false;

        public override string PropertyName => s_PropertyName;
    }
}

/*
 * Exposes a block's name as the writable property "Name". Each access reads or writes the block
 * object directly.
 */
using System;
using System.Collections;
using Siemens.Automation.Openness.ObjectModel;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class BlockNameAdapter : BlockRolePropertyAdapter<string>
    {
        public const string s_PropertyName = "Name";

        public BlockNameAdapter(DccBlockRole propertyOwner)
            : base(propertyOwner) { }

        public override string PropertyValue
        {
            get
            {
                return DccObject.Name;
            }
            set
            {
                DccObject.Name = value;
            }
        }

        /// <summary>
        /// Compares names without regard to case under DccCultureInfo. RoleBase.Find uses this
        /// comparer, so a Name constraint matches a block whose name differs only in letter case. A
        /// new comparer is built on every read.
        /// </summary>
        public override IEqualityComparer EqualityComparer => StringComparer.Create(DccConstants.DccCultureInfo, true);

        public override bool ReadOnly => false;

        public override string PropertyName => s_PropertyName;
    }
}

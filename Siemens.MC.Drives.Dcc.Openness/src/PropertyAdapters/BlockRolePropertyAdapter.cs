/*
 * Base for block property adapters: it fixes the object type to IBlock and accepts only a
 * DccBlockRole as owner, so DccObject yields the block.
 */
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.MC.Drives.Dcc.DccLogic.Common;


namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal abstract class BlockRolePropertyAdapter<TPropertyType> : OpennessDccObjectPropertyAdapter<IBlock, TPropertyType>
    {
        protected BlockRolePropertyAdapter(DccBlockRole propertyOwner)
            : base(propertyOwner) { }
    }
}

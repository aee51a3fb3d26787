/*
 * Exposes a block's generic pin count as the writable property "GenericInputsNumber", and refuses
 * any reduction that would drop a published input pin.
 */
using System.Linq;
using Siemens.Automation.Openness.ObjectModel;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class BlockGenericPinCountAdapter: BlockRolePropertyAdapter<ushort>
    {
        public const string s_PropertyName = "GenericInputsNumber";

        public BlockGenericPinCountAdapter(DccBlockRole propertyOwner)
            : base(propertyOwner) { }

        public override ushort PropertyValue
        {
            get
            {
                return DccObject.GenericPinCount;
            }

            set
            {
                // Only a decrease is checked. Example: with a count of 5 set to 3, the first three
                // pins are skipped; if any later pin is a published input, FailedResultException
                // with OperationNotSupported is thrown and the count stays at 5.
                if(value < DccObject.GenericPinCount && WouldLeadToUnpublishing(value))
                {
                    throw new FailedResultException(SinamicsResult.OperationNotSupported);
                }
                DccObject.GenericPinCount = value;
            }
        }

        public override bool ReadOnly => false;

        public override string PropertyName => s_PropertyName;

        private bool WouldLeadToUnpublishing(ushort numberOfKeptPins)
        {
            // Skip runs over the whole Pins sequence in its given order, so the pins treated as
            // removed are those at position numberOfKeptPins and above.
            var pinsToRemove = DccObject.Pins.Skip(numberOfKeptPins);
            var publishedPinsToRemove = pinsToRemove.Where(pin => pin.IsInput);
            return publishedPinsToRemove.Any(pin => pin.IsPublished);
        }
    }
}

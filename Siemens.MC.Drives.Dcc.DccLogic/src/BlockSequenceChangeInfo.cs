/*
 * Describes a request to give one block a new sequence id. It hands itself to the processor or
 * adapter it is given, so that code can turn it into a command or apply it to the model. Both the
 * drive object id and the affected chart come from the block identifier.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    internal class BlockSequenceChangeInfo : ChangeInfo
    {
        public BlockIdentifier BlockIdentifier { get; }
        public int NewSequenceId { get; }
        public bool IsSequenceIdLocal { get; }
        public override ushort DriveObjectId => BlockIdentifier.GetDriveObjectId();

        public BlockSequenceChangeInfo(BlockIdentifier blockIdentifier, int newSequenceId, bool isSequenceIdLocal = true)
        {
            BlockIdentifier = blockIdentifier;
            NewSequenceId = newSequenceId;
            IsSequenceIdLocal = isSequenceIdLocal;
        }

        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            // Only the block's root chart is reported as affected, and the model context provider
            // is not consulted.
            return new[] { BlockIdentifier.RootChartIdentifier };
        }

        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor translator)
        {
            return translator.ConvertToRaw(this);
        }

        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            changeApplier.ApplyChange(this);
        }
    }
}

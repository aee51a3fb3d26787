/*
 * Raw command that sets a block's generic pin count, passing a fixed command code to its base. Its
 * drive object is taken from the block identifier. Conversion to a change description and to bytes
 * is delegated by handing this instance to the processor or binarizer, whose overload for this
 * type does the work.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class BlockGenericPinCommand : ChangeCommand
    {
        public BlockGenericPinCommand(BlockIdentifier blockIdentifier, ushort value)
            : base(368)
        {
            BlockIdentifier = blockIdentifier;
            GenericPinCount = value;
        }

        public BlockIdentifier BlockIdentifier { get; }

        public ushort GenericPinCount { get; }

        public override ushort DriveObjectId
        {
            get { return BlockIdentifier.GetDriveObjectId(); }
        }

        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor changeProcessor)
        {
            return changeProcessor.ConvertFromRaw(this);
        }

        public override Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}

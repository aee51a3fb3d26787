/*
 * Model-level counterpart of BlockGenericPinCommand. It records a block's new generic pin count
 * and reports the block's chart as the only affected chart. It passes itself to the processor to
 * become a command, or to the model adapter to be applied. The count is held as uint here, while
 * the command form holds ushort.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
	internal class BlockGenericPinInfo : ChangeInfo
	{
		public BlockGenericPinInfo(BlockIdentifier blockIdentifier, uint value)
		{
			BlockIdentifier = blockIdentifier;
			GenericPinCount = value;
		}

		public BlockIdentifier BlockIdentifier
		{
			get;
		}

		public uint GenericPinCount { get; }

		public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
		{
			return new[] { BlockIdentifier.GetChartIdentifier() };
		}

		public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor changeProcessor)
		{
			return changeProcessor.ConvertToRaw(this);
		}

		public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
		{
			changeApplier.ApplyChange(this);
		}

		public override ushort DriveObjectId
		{
			get
			{
				return BlockIdentifier.GetDriveObjectId();
			}
		}
	}
}

/*
 * Model-level description of creating a text block, paired with TextblockCreationCommand through
 * the processor's ConvertToRaw and ConvertFromRaw. Unlike block changes, the affected chart is the
 * root chart of the identifier rather than a chart derived from it. It is applied by passing
 * itself to the model adapter.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
	internal class TextblockCreationInfo : CreationChangeInfo
	{
		public TextblockCreationInfo(TextblockIdentifier textblockIdentifier, string textblockInstancePath)
		{
			TextblockIdentifier = textblockIdentifier;
			TextblockInstancePath = textblockInstancePath;
		}

		public TextblockIdentifier TextblockIdentifier { get; }

		public string TextblockInstancePath { get; }

		public int Width { get; }

		public int Height { get; }

		public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
		{
			return new[] { TextblockIdentifier.RootChartIdentifier };
		}

		public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor serializer)
		{
			return serializer.ConvertToRaw(this);
		}

		public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
		{
			changeApplier.ApplyChange(this);
		}

		public override ushort DriveObjectId
		{
			get
			{
				return TextblockIdentifier.GetDriveObjectId();
			}
		}
	}
}

/*
 * Raw command that creates a text block at an instance path under a fixed command code. It gets
 * its drive object from the text block identifier and, like the other commands, passes itself to
 * the deserializer or binarizer for conversion.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
	internal class TextblockCreationCommand : ChangeCommand
	{
		public TextblockCreationCommand(TextblockIdentifier textblockIdentifier, string textblockInstancePath)
			: base(0x1050)
		{
			TextblockIdentifier = textblockIdentifier;
			TextblockInstancePath = textblockInstancePath;
		}

		public TextblockIdentifier TextblockIdentifier { get; }

		public string TextblockInstancePath { get; }

		public override ushort DriveObjectId
		{
			get
			{
				return TextblockIdentifier.GetDriveObjectId();
			}
		}

		public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor deserializer)
		{
			return deserializer.ConvertFromRaw(this);
		}

		public override Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
		{
			return commandBinarizer.GetHeaderlessBytes(this);
		}
	}
}

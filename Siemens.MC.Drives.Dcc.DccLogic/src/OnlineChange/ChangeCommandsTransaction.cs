/*
 * Groups change commands that are sent together and derives a transaction status from the status
 * flags of each command added through Add.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
	internal class ChangeCommandsTransaction : IOnlineChangeTransaction
	{
		public IList<ChangeCommand> Commands
		{
			get;
			private set;
		}

		public TransactionStatus Status
		{
			get;
			protected set;
		}

		public ushort DriveObjectId
		{
			// Requires at least one command; the drive object id is taken from the first one.
			get { return Commands[0].DriveObjectId; }
		}

		public ChangeCommandsTransaction(ChangeCommand firstCommand)
		{
			Commands = new List<ChangeCommand>();
			Add(firstCommand);
		}

		private ChangeCommandsTransaction(IEnumerable<ChangeCommand> commands)
		{
			Commands = commands.ToList();
		}

		/// <summary>
		/// Marks the first command Begin and the last End, so a single command gets both flags. An
		/// empty sequence makes First throw InvalidOperationException. Status is not derived from
		/// these commands.
		/// </summary>
		public static ChangeCommandsTransaction FromTrustedList(IEnumerable<ChangeCommand> commands)
		{
			var result = new ChangeCommandsTransaction(commands);
			result.Commands.First().ControlFlags |= ControlFlags.Begin;
			result.Commands.Last().ControlFlags |= ControlFlags.End;

			return result;
		}

		public void Add(ChangeCommand command)
		{
			Commands.Add(command);
			UpdateStatus(command);
		}

		/// <summary>
		/// Unknown and ErrorNoRollback are final. Otherwise the dirty flags take precedence over
		/// the no-rollback flags, and those over the rollback flags. Example: a status of
		/// ErrorRollback followed by a command with SystemDirty2 becomes Unknown, and later
		/// rollback flags leave it unchanged.
		/// </summary>
		private void UpdateStatus(ChangeCommand addedCommand)
		{
			if (Status == TransactionStatus.ErrorNoRollback ||
				Status == TransactionStatus.Unknown)
			{
				return;
			}

			if (addedCommand.StatusFlags.HasFlag(StatusFlags.SystemDirty1) ||
				addedCommand.StatusFlags.HasFlag(StatusFlags.SystemDirty2))
			{
				Status = TransactionStatus.Unknown;
				return;
			}

			if (addedCommand.StatusFlags.HasFlag(StatusFlags.CommandErrorNoRollback) ||
				addedCommand.StatusFlags.HasFlag(StatusFlags.TransactionErrorNoRollback))
			{
				Status = TransactionStatus.ErrorNoRollback;
				return;
			}

			if (addedCommand.StatusFlags.HasFlag(StatusFlags.CommandErrorRollback) ||
				addedCommand.StatusFlags.HasFlag(StatusFlags.TransactionErrorRollback))
			{
				Status = TransactionStatus.ErrorRollback;
				return;
			}
		}
	}
}

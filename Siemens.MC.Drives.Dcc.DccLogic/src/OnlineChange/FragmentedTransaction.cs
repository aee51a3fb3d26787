/*
 * Stands in for one drive object's transaction whose status is always Unknown and whose Commands
 * getter builds a new empty list on each read, so any additions are lost.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Collections.Generic;
    using System.Linq;

    class FragmentedTransaction : IOnlineChangeTransaction
    {
        public TransactionStatus Status => TransactionStatus.Unknown;

        public IList<ChangeCommand> Commands => Enumerable.Empty<ChangeCommand>().ToList();

        public ushort DriveObjectId { get; private set; }

        public FragmentedTransaction(ushort driveObjectId)
        {
            this.DriveObjectId = driveObjectId;
        }
    }
}

/*
 * Base for commands exchanged with the device during an online change: a fixed opcode, control and
 * status flags that can be changed, and an abstract drive object id. Subclasses convert back to a
 * ChangeInfo through a processor and serialize their body, without header, through a binarizer.
 */
using System.IO;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal abstract class ChangeCommand
    {
        public ushort Opcode { get; }
        public ControlFlags ControlFlags { get; set; }
        public StatusFlags StatusFlags { get; set; }

        public abstract ushort DriveObjectId { get; }

        protected ChangeCommand(ushort opcode)
        {
            Opcode = opcode;
        }

        /// <summary>
        /// Lets subclasses pass a DeltaChangeOpcode; it is stored as its ushort value.
        /// </summary>
        protected ChangeCommand(DeltaChangeOpcode opcode) : this((ushort)opcode)
        {
        }

        public abstract ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor);

        public abstract Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer);
    }
}

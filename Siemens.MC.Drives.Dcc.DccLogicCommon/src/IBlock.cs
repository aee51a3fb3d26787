/*
 * Contract for a chart block with name, comment, pins and a settable generic pin count.
 */
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IBlock : IDccStatement, ILayeredLogic<IBlock>
    {
        string Comment { get; set; }
        string Name { get; set; }
        IEnumerable<IPin> Pins { get; }

        ushort GenericPinCount { get; set; }
    }
}

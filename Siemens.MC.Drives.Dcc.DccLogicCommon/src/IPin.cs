/*
 * Contract for a block pin: value and limits, type, publication and visibility flags, its
 * parameter and owning block.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IPin : IConnectablePartner, ILayeredLogic<IPin>
    {
        bool IsPublished { get; }
        IParameter Parameter { get; }
        bool IsInput { get; }
        object Value { get; set; }
        object MinValue { get; }
        object MaxValue { get; }
        object DefaultValue { get; }
        DccDataType DataType { get; }
        IPinType PinType { get; }
        string Unit { get; set; }
        bool IsInvisible { get; set; }
        bool IsForTest { get; set; }
        /// <summary>
        /// Both the linked partners and the connection objects are exposed, so callers can reach
        /// the other end or delete the link itself.
        /// </summary>
        IEnumerable<IConnectablePartner> ConnectedPartners { get; }
        IEnumerable<IConnection> Connections { get; }
        string Name { get; }
        string Comment { get; set; }
        IBlock Block { get; }
    }
}

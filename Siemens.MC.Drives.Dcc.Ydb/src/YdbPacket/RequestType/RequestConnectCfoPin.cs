/*
 * Holds a request that connects a source pin to a destination pin, each as a GlobalPinId. A
 * connection's OutPin becomes the source and its InPin the destination; parsing and GetBytes both
 * keep source before destination.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestConnectCfoPin
	{
		private readonly GlobalPinId m_DstAddress;
		private readonly GlobalPinId m_SrcAddress;

        public GlobalPinId DstAddress
        {
            get { return m_DstAddress; }
        }

        public GlobalPinId SrcAddress
        {
            get { return m_SrcAddress; }
        }

		public RequestConnectCfoPin(Connection cfoConn)
		{
			m_SrcAddress = new GlobalPinId(cfoConn.OutPin);
			m_DstAddress = new GlobalPinId(cfoConn.InPin);
		}

		public RequestConnectCfoPin(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			// Each GlobalPinId consumes its own bytes from the stream, so the source must be read
			// before the destination.
			m_SrcAddress = new GlobalPinId(stream);
			m_DstAddress = new GlobalPinId(stream);
		}

		public RequestConnectCfoPin(GlobalPinId srcAddress, GlobalPinId dstAddress)
		{
			m_SrcAddress = srcAddress;
			m_DstAddress = dstAddress;
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(m_SrcAddress.GetBytes());
			stream.Write(m_DstAddress.GetBytes());
			return (stream.GetBytes());
		}
	}
}

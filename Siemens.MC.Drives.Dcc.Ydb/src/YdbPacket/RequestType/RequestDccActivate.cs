/*
 * Carries a single 16-bit activation value, read from or written to the start of the payload with
 * no other fields.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestDccActivate
	{
		private readonly ushort m_Data;

		public RequestDccActivate(ushort data)
		{
			m_Data = data;
		}

		public RequestDccActivate(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			stream.GetBytes(out m_Data);
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(m_Data);
			return (stream.GetBytes());
		}
	}
}

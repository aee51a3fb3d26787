/*
 * Wraps one service request in a packet: a 32-bit handle, a 16-bit request type, a 32-bit length
 * and that many request bytes.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
	internal class YdbServiceRequest
	{
		private uint m_Length;
		private readonly byte[] m_Request;
		private readonly ServiceRequestType m_RequestType;
		private readonly uint m_ServiceHandle;
		
        public uint Length
		{
			get { return m_Length; }
		}

		public YdbServiceRequest(uint jobHandle, ServiceRequestType requestType, byte[] request)
		{
			m_ServiceHandle = jobHandle;
			m_RequestType = requestType;
			m_Request = request;
		}

		public YdbServiceRequest(YdbStream stream)
		{
			stream.GetBytes(out m_ServiceHandle);
			ushort requestType;
			stream.GetBytes(out requestType);
			m_RequestType = YdbTools.ConvertToEnum<ServiceRequestType>(requestType.ToString());
			stream.GetBytes(out m_Length);
			// Example: if stream.GetBytes() holds 30 bytes and Position is 18 after the length, a
			// length of 16 exceeds the 12 remaining bytes and throws. The int.MaxValue bound keeps
			// the later cast to int from going negative.
			if (m_Length > int.MaxValue || m_Length > stream.GetBytes().Length - stream.Position)
			{
				throw new InvalidDataException("Service request length exceeds the remaining packet data");
			}
			stream.GetBytes(out m_Request, (int)m_Length);
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the stored request bytes.
		/// </summary>
		public byte[] GetRequest()
		{
			return (byte[])m_Request.Clone();
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.WriteLittleEndian(m_ServiceHandle);
			stream.WriteLittleEndian((ushort)m_RequestType);
			// Length is refreshed from the request array here; a request built in code reports
			// Length 0 until GetBytes has run.
			m_Length = (uint)m_Request.Length;
			stream.WriteLittleEndian(m_Length);
			stream.Write(m_Request);
			return (stream.GetBytes());
		}
	}
}

using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestAnnounceRootChart
	{
		private readonly byte m_ChartId;
		private readonly byte m_DoId;

		/// <summary>
		/// Returns the combined 2 byte value for transmitting to YDB
		/// </summary>
		public ushort ChartIdDoId
		{
			get
			{
				ushort val = 0;
				val |= (ushort)(m_ChartId << 8);
				val |= m_DoId;
				return val;
			}
		}

		/// <summary>
		/// The DO ID of the calling driveObject
		/// </summary>
		public byte DoId { get { return m_DoId; } }

		/// <summary>
		/// The chart ID to use.
		/// </summary>
		public byte ChartId { get { return m_ChartId; } }

		public RequestAnnounceRootChart(byte doId, byte chartId)
		{
			m_DoId = doId;
			m_ChartId = chartId;
		}

		public RequestAnnounceRootChart(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			stream.GetBytes(out m_DoId);
			stream.GetBytes(out m_ChartId);
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.WriteLittleEndian(ChartIdDoId);
			return (stream.GetBytes());
		}
	}
}

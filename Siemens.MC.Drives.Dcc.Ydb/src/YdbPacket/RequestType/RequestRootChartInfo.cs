/*
 * Holds a root chart's name and Guid. The payload is the name as a 32-bit length plus ASCII bytes,
 * followed by the Guid; the parsing constructor reads them back in that order.
 */
using System;
using System.IO;
using System.Text;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestRootChartInfo
	{
		private Guid m_ChartGuid;
		private readonly string m_ChartName;

        public Guid ChartGuid
        {
            get { return m_ChartGuid; }
        }

        public string ChartName
        {
            get { return m_ChartName; }
        }

		public RequestRootChartInfo(string chartName, Guid chartGuid)
		{
			m_ChartName = chartName;
			m_ChartGuid = chartGuid;
		}

		public RequestRootChartInfo(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			stream.GetBytes(out m_ChartName);
			stream.GetBytes(out m_ChartGuid);
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			// ASCIIEncoding yields one byte per character, so the character count written next
			// equals the byte count; for example, "Main" gives length 4 and four bytes.
			var chartNameBytes = new ASCIIEncoding().GetBytes(m_ChartName);
			stream.WriteLittleEndian((uint)m_ChartName.Length);
			stream.Write(chartNameBytes);
			stream.Write(m_ChartGuid);
			return (stream.GetBytes());
		}
	}
}

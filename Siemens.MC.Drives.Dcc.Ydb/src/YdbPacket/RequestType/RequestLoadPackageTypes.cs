/*
 * Holds the package-type version stamps sent to load package types. The payload is a 32-bit count
 * followed by that many UmcVersionStamp records, each of which parses itself from the stream.
 */
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestLoadPackageTypes
	{
		private readonly uint m_NumberOfTypes;
		private readonly IList<UmcVersionStamp> m_PackageTypes = new List<UmcVersionStamp>();

        public uint NumberOfTypes
        {
            get { return m_NumberOfTypes; }
        }

        public IList<UmcVersionStamp> PackageTypes
        {
            get { return m_PackageTypes; }
        }

		public RequestLoadPackageTypes(IList<UmcVersionStamp> packages)
		{
			m_PackageTypes = packages;
			m_NumberOfTypes = (uint)packages.Count;
		}

		public RequestLoadPackageTypes(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			stream.GetBytes(out m_NumberOfTypes);
			// Stamps are read in sequence, each advancing the stream; a count of zero leaves the
			// list empty.
			for (int i = 0; i < m_NumberOfTypes; i++)
			{
				var packageType = new UmcVersionStamp(stream);
				m_PackageTypes.Add(packageType);
			}
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			// The stored count is written first, then every stamp in list order.
			stream.WriteLittleEndian(m_NumberOfTypes);
			for (int i = 0; i < m_PackageTypes.Count; i++)
			{
				stream.Write(m_PackageTypes[i].GetBytes());
			}
			return (stream.GetBytes());
		}
	}
}

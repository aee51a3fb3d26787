/*
 * Wraps a DependencyInfo as the packet's system header; reading and writing are delegated entirely
 * to DependencyInfo.
 */
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
	internal class YdbSysHeader
	{
		private readonly DependencyInfo m_DependencyInfo;

        public DependencyInfo DependencyInfo
        {
            get { return m_DependencyInfo; }
        }

		public YdbSysHeader(DependencyInfo dependencyInfo)
		{
			m_DependencyInfo = dependencyInfo;
		}

		public YdbSysHeader(YdbStream stream)
		{
			m_DependencyInfo = new DependencyInfo(stream);
		}

		public void Write(YdbStream stream)
		{
			stream.Write(m_DependencyInfo.GetBytes());
		}
	}
}

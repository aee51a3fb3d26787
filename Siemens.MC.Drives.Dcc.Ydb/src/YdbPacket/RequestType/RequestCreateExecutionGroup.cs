/*
 * Holds a create-runtime-group request; reading and writing are both delegated to RuntimeGroup,
 * which parses itself from the stream and supplies its own bytes.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestCreateExecutionGroup
	{
		private readonly RuntimeGroup m_RuntimeGroup;

        public RuntimeGroup RuntimeGroup
        {
            get { return m_RuntimeGroup; }
        }

		public RequestCreateExecutionGroup(RuntimeGroup runtimeGroup)
		{
			m_RuntimeGroup = runtimeGroup;
		}

        public RequestCreateExecutionGroup(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			m_RuntimeGroup = new RuntimeGroup(stream);
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			// The group's bytes are copied into a fresh stream and returned unchanged.
			stream.Write(m_RuntimeGroup.GetBytes());
			return (stream.GetBytes());
		}
	}
}

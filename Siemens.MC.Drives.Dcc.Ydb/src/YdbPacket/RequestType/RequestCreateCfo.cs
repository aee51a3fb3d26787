/*
 * Holds a create-block request as a Block. Parsing reads the package type index (16-bit), instance
 * type index (32-bit), instance id (16-bit) and name, then builds the Block; GetBytes hands
 * serialization to Block.GetBytesCreation.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestCreateCfo
	{
		private readonly Block m_Block;

        public Block Block
        {
            get { return m_Block; }
        }

		public RequestCreateCfo(Block block)
		{
			m_Block = block;
		}

		public RequestCreateCfo(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			ushort packageTypeIndex;
			stream.GetBytes(out packageTypeIndex);
			uint instanceTypeIndex;
			stream.GetBytes(out instanceTypeIndex);
			ushort instanceId;
			stream.GetBytes(out instanceId);

			string name;
			stream.GetBytes(out name);

			m_Block = new Block(instanceId, name, instanceTypeIndex, packageTypeIndex);
		}

		public byte[] GetBytes()
		{
			return (m_Block.GetBytesCreation());
		}
	}
}

/*
 * Reads and writes the reserved packet trailer: two bytes, then two 16-bit words.
 */
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
	internal class YdbTrailer
	{
		private readonly byte m_ByteReserved1;
		private readonly byte m_ByteReserved2;
		private readonly ushort m_WordReserved1;
		private readonly ushort m_WordReserved2;
        
		/// <summary>
		/// A trailer built here keeps all four reserved fields at zero, so Write emits zeros.
		/// </summary>
		public YdbTrailer()
		{
		}

		public YdbTrailer(YdbStream stream)
		{
			stream.GetBytes(out m_ByteReserved1);
			stream.GetBytes(out m_ByteReserved2);
			stream.GetBytes(out m_WordReserved1);
			stream.GetBytes(out m_WordReserved2);
		}

		public void Write(YdbStream stream)
		{
			stream.Write(m_ByteReserved1);
			stream.Write(m_ByteReserved2);
			stream.Write(m_WordReserved1);
			stream.Write(m_WordReserved2);
		}
	}
}

/*
 * Reads and writes the fixed header at the front of a YDB packet: start marker, endian and syntax
 * bytes, packet type, block type, number, length, source and destination. An outgoing header takes
 * its number, source and destination from its subtype. Length is the one field that can change
 * after construction, and it must be set before Write.
 */
using System.Diagnostics;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
	internal class YdbHeader
	{
		private readonly byte m_BlockType;
		private readonly YdbDestinationType m_Destination;
		private readonly byte m_Endian = 0x01;
		private readonly ushort m_Source;
		private readonly byte m_SyntaxId = 0x01;
		private readonly ushort m_Start = 0x7070;
		private uint m_Length;
		private readonly ushort m_YdbNumber;
		private readonly byte m_YdbType;

        public uint Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

		public YdbHeader(YdbSubType type)
		{
			m_YdbType = (byte)type;
			m_BlockType = 0xF0;

			// EsVersion headers get number 0, source 0x0001 and destination Nowhere; every other
			// subtype gets number 1, source 0x8001 and destination CompDcc.
			if (type == YdbSubType.EsVersion)
			{
				m_YdbNumber = 0;
				m_Source = 0x0001;
				m_Destination = YdbDestinationType.Nowhere;
			}
			else
			{
				m_YdbNumber = 0x0001;
				m_Source = 0x8001;
				m_Destination = YdbDestinationType.CompDcc;
			}
		}

		public YdbHeader(YdbStream stream)
		{
			stream.GetBytes(out m_Start);
			// A wrong start marker or syntax id is only traced; reading continues with the
			// following fields.
			if (m_Start != 0x7070)
			{
				Trace.WriteLine("YDBHandler: YDB exception: Incorrect YDB header");
			}
			stream.GetBytes(out m_Endian);
			stream.GetBytes(out m_SyntaxId);
			if (m_SyntaxId != 0x01)
			{
				Trace.WriteLine("YDBHandler: YDB exception: Unknown YDB syntax ID");
			}
			stream.GetBytes(out m_YdbType);
			stream.GetBytes(out m_BlockType);
			stream.GetBytes(out m_YdbNumber);
			stream.GetBytes(out m_Length);
			stream.GetBytes(out m_Source);
			ushort destination;
			stream.GetBytes(out destination);
			// The destination word is passed through its decimal text to become a
			// YdbDestinationType.
			m_Destination = YdbTools.ConvertToEnum<YdbDestinationType>(destination.ToString());
		}

		public void Write(YdbStream stream)
		{
			// These values are fixed
			stream.Write(m_Start);
			stream.Write((byte)0x01);
			stream.Write((byte)0x01);
			stream.Write(m_YdbType);
			stream.Write(m_BlockType);
			stream.Write(m_YdbNumber);
			stream.Write(m_Length);
			stream.Write(m_Source);
			stream.Write((ushort)m_Destination);
		}
	}
}

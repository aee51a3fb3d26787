/*
 * Reads and writes four 16-bit header-extension fields in this order: request reference, job id,
 * state/error class, error code.
 */
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
	internal class YdbHeaderExtension
	{
		private readonly ushort m_ErrCode;
		private readonly ushort m_JobId;
		private readonly ushort m_ReqRef;
		private readonly ushort m_StateErrClass;

		public YdbHeaderExtension(YdbStream stream)
		{
			stream.GetBytes(out m_ReqRef);
			stream.GetBytes(out m_JobId);
			stream.GetBytes(out m_StateErrClass);
			stream.GetBytes(out m_ErrCode);
		}

		public YdbHeaderExtension(YdbHeaderConnectionStateType state)
		{
			// An outgoing extension carries only the connection state; the other three fields are
			// zero.
			m_ReqRef = 0;
			m_JobId = 0;
			m_StateErrClass = (ushort)state;
			m_ErrCode = 0;
		}

		public void Write(YdbStream stream)
		{
			stream.Write(m_ReqRef);
			stream.Write(m_JobId);
			stream.Write(m_StateErrClass);
			stream.Write(m_ErrCode);
		}
	}
}

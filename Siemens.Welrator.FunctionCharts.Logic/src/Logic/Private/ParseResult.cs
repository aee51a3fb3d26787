/*
 * Pairs a ParseStatus with a value so parse routines return both. Failure paths pass only the
 * status, leaving default(TValue).
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Overall status and (possibly null) result of a value processing operation.
	/// </summary>
	internal struct ParseResult<TValue>
	{
		private readonly ParseStatus m_Status;
		private readonly TValue m_Value;

		public ParseResult(ParseStatus status, TValue value = default(TValue))
		{
			m_Status = status;
			m_Value = value;
		}

		public override bool Equals(object obj)
		{
			// Status and value must both match, and object.Equals treats two null values as equal.
			if(!(obj is ParseResult<TValue>)) return false;
			var other = (ParseResult<TValue>) obj;

			return m_Status == other.m_Status
				&& object.Equals(m_Value, other.m_Value);
		}

		public override int GetHashCode()
		{
			// A null value adds 0 to the hash.
			return m_Status.GetHashCode() ^ (m_Value != null ? m_Value.GetHashCode() : 0);
		}

		public ParseStatus Status { get { return m_Status; } }

		public TValue Value { get { return m_Value; } }
	}
}

using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.MicroFrame {
	/// <summary>
	/// Type-safe enumeration structure for local type IDs (used as MicroTypeId)
	/// </summary>
	/// <remarks >
	/// This IS a efficient, type-safe, plain old data struct that wraps an integer to
	/// reflect a type ID in a specific context (repository/workspace etc.).
	/// It DOESN'T implement <see cref="IMicroIdentifier"/> because you cannot design
	/// an API on you could properly interface this concept to .Net.
	/// </remarks>
	public readonly struct LocalTypeId : IEquatable<LocalTypeId>, IComparable<LocalTypeId> {
		/// <summary>
		/// The default value 0 is InvalidId.
		/// </summary>
		private readonly int m_Bits;

		internal LocalTypeId(int bits) {
			m_Bits = bits;
		}

		public override string ToString() {
			return m_Bits.ToString(CultureInfo.InvariantCulture);
		}

		// C# generics know 'obj is LocalId' will be optimized away themselves
		public override bool Equals(object obj) {
			return (obj is LocalTypeId) && (this == (LocalTypeId) obj);
		}

		public override int GetHashCode() {
			return m_Bits;
		}

		// C# doesn't allow zero-parameter constructor
		public static LocalTypeId InvalidId => default(LocalTypeId);

		internal int Bits {
			get { return m_Bits; }
		}

		public IComparable ToAttributeValue() {
			return m_Bits;
		}

		/// <summary>
		/// Null gives InvalidId. Only a boxed int unboxes here; a boxed long or short throws
		/// InvalidCastException, which becomes ArgumentException.
		/// </summary>
		public static LocalTypeId FromAttributeValue(object value) {
			try {
				return (value != null) ? new LocalTypeId((int) value) : default(LocalTypeId);
			}
			catch(InvalidCastException) {
				throw new ArgumentException("Invalid value type");
			}
		}

		public static bool operator ==(LocalTypeId left, LocalTypeId right) {
			return left.m_Bits == right.m_Bits;
		}

		public static bool operator !=(LocalTypeId left, LocalTypeId right) {
			return left.m_Bits != right.m_Bits;
		}

		public bool Equals(LocalTypeId other) {
			return this == other;
		}

		public int CompareTo(LocalTypeId other) {
			return m_Bits.CompareTo(other.m_Bits);
		}
	}

	/// <summary>
	/// Type-safe enumeration structure for local object IDs (used as MicroObjectId)
	/// </summary>
	/// <remarks >
	/// This IS a efficient, type-safe, plain old data struct that wraps an integer to
	/// reflect a object ID in a specific context (repository/workspace etc.).
	/// It DOESN'T implement <see cref="IMicroIdentifier"/> because you cannot design
	/// an API on you could properly interface this concept to .Net.
	/// </remarks>
	public readonly struct LocalObjectId : IEquatable<LocalObjectId>, IComparable<LocalObjectId> {
		/// <summary>
		/// Layout of the 32 bits: the upper 5 bits hold the type id and the lower 27 hold the
		/// instance id, so MaxInstanceId is 2^27 - 1. Example: type 3 with instance 5 gives (3
		/// &lt;&lt; 27) | 5 = 402653189.
		/// </summary>
		internal const int ByteSize = 4;
		internal const int MinTypeId = 1;
		internal const int MaxTypeId = 31;
		internal const int MinInstanceId = 1;
		internal const int MaxInstanceId = 134217727;

		private const int NumOfTypeBits = 5;
		private const int NumOfInstanceBits = 27;

		private const int TypeMask = 31;
		private const int InstanceMask = 134217727;  // 27 bits

		/// <summary>
		/// Type 0 with instance 1.
		/// </summary>
		private const int HostIdBits = 1;

		private static readonly Regex s_Regex = new Regex("^{([0-9]+):([0-9]+)}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

		private readonly int m_Bits;

		/// <summary>
		/// Create an ID by bits
		/// </summary>
		/// <param name="bits"></param>
		internal LocalObjectId(int bits) {
			m_Bits = bits;
		}

		/// <summary>
		/// Create an ID by type and instance ID
		/// </summary>
		/// <param name="typeId"></param>
		/// <param name="instanceId"></param>
		internal LocalObjectId(int typeId, int instanceId) {
			// careful: these ids might not only be used by triX, so no assert but argument exception makes more sense
			if(typeId < 0 || typeId > MaxTypeId) {
				throw new ArgumentOutOfRangeException("typeId");
			}
			if(instanceId < 0 || instanceId > MaxInstanceId) {
				throw new ArgumentOutOfRangeException("instanceId");
			}
			// The shift is done on uint, so type ids 16 to 31 set bit 31 and give negative Bits.
			// Example: type 31 with instance 0 is -134217728. CompareTo orders by this signed
			// value.
			m_Bits = (int) (((uint) typeId << NumOfInstanceBits) | (uint) instanceId);
		}

		/// <summary>
		/// Try create an ID by type and instance ID
		/// </summary>
		internal static LocalObjectId TryCreate(int typeId, int instanceId) {
			// Same packing as the constructor, but out-of-range input yields InvalidId instead of
			// throwing.
			if(typeId < 0 || typeId > MaxTypeId || instanceId < 0 || instanceId > MaxInstanceId) {
				return default(LocalObjectId);
			}
			int bits = (int) (((uint) typeId << NumOfInstanceBits) | (uint) instanceId);
			return new LocalObjectId(bits);
		}

		public override string ToString() {
			// Produces "{type:instance}", the form s_Regex accepts, so Parse round-trips it.
			return "{" + TypeId + ":" + InstanceId.ToString(CultureInfo.InvariantCulture) + "}";
		}

		// C# generics know 'obj is LocalId' will be optimized away themselves
		public override bool Equals(object obj) {
			return (obj is LocalObjectId) && (this == (LocalObjectId) obj);
		}

		public override int GetHashCode() {
			return m_Bits;
		}

		// C# doesn't allow zero-parameter constructor
		public static LocalObjectId InvalidId => default(LocalObjectId);

		/// <summary>
		/// The pattern allows digits only, so signed text never matches. Digits that overflow fail
		/// Int32.TryParse. Out-of-range ids throw ArgumentOutOfRangeException, a subclass of
		/// ArgumentException caught below. Every failure leaves id as InvalidId.
		/// </summary>
		public static bool TryParse(string text, out LocalObjectId id) {
			if(text != null) {
				try {
					int typeId, instanceId;
					Match match = s_Regex.Match(text);
					if(match.Success && Int32.TryParse(match.Groups[1].Value, out typeId) && Int32.TryParse(match.Groups[2].Value, out instanceId)) {
						id = new LocalObjectId(typeId, instanceId);
						return true;
					}
				}
				catch(ArgumentException) { }
			}
			id = default(LocalObjectId);
			return false;
		}

		public static LocalObjectId Parse(string text) {
			if(!TryParse(text, out LocalObjectId id)) {
				throw new FormatException("Invalid string format");
			}
			return id;
		}

		public byte[] ToByteArray() {
			byte[] bytes = new byte[ByteSize];
			WriteToArray(bytes, 0);
			return bytes;
		}

		public static bool TryParse(byte[] bytes, out LocalObjectId id) {
			// Only exactly ByteSize bytes are accepted. Any byte values form a valid id.
			if(bytes == null || bytes.Length != ByteSize) {
				id = default(LocalObjectId);
				return false;
			}
			id = ReadFromArray(bytes, 0);
			return true;
		}

		public static LocalObjectId Parse(byte[] bytes) {
			if(!TryParse(bytes, out LocalObjectId id)) {
				throw new FormatException("Invalid byte array");
			}
			return id;
		}

		public IComparable ToAttributeValue() {
			return m_Bits;
		}

		public static LocalObjectId FromAttributeValue(object value) {
			try {
				return (value != null) ? new LocalObjectId((int) value) : default(LocalObjectId);
			}
			catch(InvalidCastException) {
				throw new ArgumentException("Invalid value type");
			}
		}

		public void WriteToCommonObjectId(ICommonObjectIdWriter writer) {
			Tools.CheckNonNull(writer, "writer");
			writer.WriteInt32(m_Bits);
		}

		public static LocalObjectId ReadFromCommonObjectId(ICommonObjectIdReader reader) {
			Tools.CheckNonNull(reader, "reader");
			return new LocalObjectId(reader.ReadInt32());
		}

		internal int Bits {
			get { return m_Bits; }
		}

		/// <summary>
		/// &gt;&gt; binds tighter than &amp;. The arithmetic shift sign-extends negative Bits, so
		/// the mask is required. Example: -134217728 &gt;&gt; 27 = -1, and -1 &amp; 31 = 31.
		/// </summary>
		internal LocalTypeId TypeId => new LocalTypeId(m_Bits >> NumOfInstanceBits & TypeMask);

		internal int InstanceId => m_Bits & InstanceMask;

		internal bool IsHostId => m_Bits == HostIdBits;

		internal static LocalObjectId HostId => new LocalObjectId(HostIdBits);
		/// <summary>
		/// Writes little-endian no matter what the machine's byte order is. ReadFromArray reverses
		/// this.
		/// </summary>
		internal void WriteToArray(byte[] bytes, int index) {
			bytes[index]     = (byte) m_Bits;
			bytes[index + 1] = (byte) (m_Bits >> 8);
			bytes[index + 2] = (byte) (m_Bits >> 16);
			bytes[index + 3] = (byte) (m_Bits >> 24);
		}

		/// <summary>
		/// Each byte is promoted to int, and the last byte shifted by 24 restores bit 31.
		/// </summary>
		internal static LocalObjectId ReadFromArray(byte[] bytes, int index) {
			return new LocalObjectId(
				 bytes[index]          |
				(bytes[index + 1] << 8)  |
				(bytes[index + 2] << 16) |
				(bytes[index + 3] << 24)
			);
		}

		public static bool operator ==(LocalObjectId left, LocalObjectId right) {
			return left.m_Bits == right.m_Bits;
		}

		public static bool operator !=(LocalObjectId left, LocalObjectId right) {
			return left.m_Bits != right.m_Bits;
		}

		public bool Equals(LocalObjectId other) {
			return this == other;
		}

		public int CompareTo(LocalObjectId other) {
			return m_Bits.CompareTo(other.m_Bits);
		}
	}
}

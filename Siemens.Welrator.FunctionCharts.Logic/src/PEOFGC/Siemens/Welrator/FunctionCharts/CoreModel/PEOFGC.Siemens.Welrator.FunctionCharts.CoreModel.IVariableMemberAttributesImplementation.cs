/*
 * Gives typed access to six attributes of a variable member held in a fixed attribute set: two
 * TriState flags, a forcing switch, an I/O index, a number and an instance value. Bool and byte
 * slots use the base class's typed readers, while the enum, ushort and value slots are fetched raw
 * and pattern-matched. Every read runs under a read state, and every write goes through the
 * state-handling setter.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of IVariableMemberAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class IVariableMemberAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IVariableMemberAttributes
	{
		internal IVariableMemberAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public global::Siemens.Welrator.FunctionCharts.CoreModel.TriState ForTest
		{
			get
			{
				// A slot holding no TriState reads as default(TriState), the TriState value 0.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 0 ) is global::Siemens.Welrator.FunctionCharts.CoreModel.TriState value ? value : default( global::Siemens.Welrator.FunctionCharts.CoreModel.TriState );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public bool ForcingEnabled
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 1 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		public ushort IOIndex
		{
			get
			{
				// IOIndex goes through the untyped reader, so a stored int or any other non-ushort
				// value reads as 0 instead of being converted.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 2 ) is ushort value ? value : default( ushort );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		public global::Siemens.Welrator.FunctionCharts.CoreModel.TriState Invisible
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 3 ) is global::Siemens.Welrator.FunctionCharts.CoreModel.TriState value ? value : default( global::Siemens.Welrator.FunctionCharts.CoreModel.TriState );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		public byte Number
		{
			get
			{
				// Number uses the base byte reader, unlike IOIndex, so no pattern match happens
				// here.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 4 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		public global::Siemens.Welrator.FunctionCharts.CoreModel.InstanceValue Value
		{
			get
			{
				// Value falls back to default(InstanceValue) when the slot holds no InstanceValue,
				// so this getter does not throw on a mistyped slot.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 5 ) is global::Siemens.Welrator.FunctionCharts.CoreModel.InstanceValue value ? value : default( global::Siemens.Welrator.FunctionCharts.CoreModel.InstanceValue );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}
	}
}

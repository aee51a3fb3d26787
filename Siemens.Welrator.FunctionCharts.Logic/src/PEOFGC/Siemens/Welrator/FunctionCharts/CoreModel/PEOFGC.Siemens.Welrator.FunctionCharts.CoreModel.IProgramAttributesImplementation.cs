/*
 * Gives typed access to three attributes of a program core object through a fixed attribute set.
 * Each getter opens a read state, fetches its numbered slot with the typed base reader and leaves
 * the state when the using block ends. Each setter passes its slot, the new value and three true
 * flags to the base class's state-handling write.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of IProgramAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class IProgramAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IProgramAttributes
	{
		internal IProgramAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public bool Optimizable
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 0 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public int Phase
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 1 );
			}
			set
			{
				// The slot number is the only link between a property and its stored value:
				// passing 2 here would make Phase and Reduction share one attribute.
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		public int Reduction
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 2 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}
	}
}

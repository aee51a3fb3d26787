/*
 * Gives typed access to who last changed an object and when, kept in two slots of a fixed
 * attribute set. Values are read under a read state and written through the base class's
 * state-handling setter.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of ITimestampAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class ITimestampAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.ITimestampAttributes
	{
		internal ITimestampAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public string LastModifiedBy
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 0 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public global::System.DateTime ModifiedTime
		{
			get
			{
				// The time is pattern-matched from the raw value, so an unset or mistyped slot
				// reads as DateTime.MinValue rather than failing.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 1 ) is global::System.DateTime value ? value : default( global::System.DateTime );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}
	}
}

/*
 * Gives typed access to a resource core object's history list and target system text over a fixed
 * attribute set. Each slot is read under a read state and written through the base class's
 * state-handling setter.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of IResourceAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class IResourceAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IResourceAttributes
	{
		internal IResourceAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public global::Siemens.Automation.ObjectFrame.CoreArrayString History
		{
			get
			{
				// The history is read as an untyped object and pattern-matched, so a stored value
				// of any other type, or no value, returns default(CoreArrayString) instead of
				// throwing.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 0 ) is global::Siemens.Automation.ObjectFrame.CoreArrayString value ? value : default( global::Siemens.Automation.ObjectFrame.CoreArrayString );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public string TargetSystem
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 1 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}
	}
}

/*
 * Gives typed access to a task's two Boolean flags, stored in slots 0 and 1 of a fixed attribute
 * set. They are read under a read state and written through the base class's state-handling
 * setter.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of ITaskAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class ITaskAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.ITaskAttributes
	{
		internal ITaskAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public bool Interval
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

		public bool Permanent
		{
			get
			{
				// Permanent sorts after Interval, which is why it takes slot 1.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 1 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}
	}
}

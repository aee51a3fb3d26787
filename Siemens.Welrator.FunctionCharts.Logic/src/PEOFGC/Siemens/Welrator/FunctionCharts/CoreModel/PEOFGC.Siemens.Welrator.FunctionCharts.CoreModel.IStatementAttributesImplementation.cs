/*
 * Gives typed access to a statement's position, its size and two byte settings, all held in a
 * fixed attribute set of its core object. Getters read under a read state; setters go through the
 * base class's state-handling write with three true flags.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of IStatementAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class IStatementAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IStatementAttributes
	{
		internal IStatementAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public global::System.Drawing.Point Location
		{
			get
			{
				// Point has no typed base reader here, so the raw value is pattern-matched;
				// anything that is not a Point yields the default, the origin (0, 0).
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 0 ) is global::System.Drawing.Point value ? value : default( global::System.Drawing.Point );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public byte MainTaskMode
		{
			get
			{
				// Byte slots use the base byte reader directly, without the pattern match that
				// Location and Size need.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 1 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		public byte PartitionId
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 2 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		public global::System.Drawing.Size Size
		{
			get
			{
				// As with Location, a missing or mistyped value reads as an empty Size, with width
				// and height 0.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 3 ) is global::System.Drawing.Size value ? value : default( global::System.Drawing.Size );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}
	}
}

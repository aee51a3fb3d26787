/*
 * Exposes five attributes of one core object: a bool in slot 0, then System.Drawing.Point and Size
 * values alternating in slots 1 to 4. The bool uses a typed getter. The four geometry values are
 * read as object and unboxed. All setters hand the value to ProtectedSetAttributeWithStateHandling
 * with the same index.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IIOAssignmentAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IIOAssignmentAttributes
	{
		internal 	IIOAssignmentAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255178 )
		{
		}

		#region Attribute Negation

		public bool Negation 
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

		#endregion

		#region Attribute SinkLocation

		public System.Drawing.Point SinkLocation 
		{
			get 
			{
				// Because Point is a value type, unboxing throws InvalidCastException for a stored
				// object of another type and NullReferenceException for null.
				using( this.StateEnterForRead() )
					return (System.Drawing.Point)ProtectedGetAttribute( 1 );
			}
			set 
			{
				// Changing X or Y on a Point returned by the getter changes only that local copy,
				// so it must be assigned back through this setter to be stored.
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute SinkSize

		public System.Drawing.Size SinkSize 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return (System.Drawing.Size)ProtectedGetAttribute( 2 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute SourceLocation

		public System.Drawing.Point SourceLocation 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return (System.Drawing.Point)ProtectedGetAttribute( 3 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		#endregion

		#region Attribute SourceSize

		public System.Drawing.Size SourceSize 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return (System.Drawing.Size)ProtectedGetAttribute( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}
		#endregion
	}
}
